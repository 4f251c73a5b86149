/*
 * Told the former registration id and provider once the device is unregistered, or the error.
 */
namespace Evsarix.Pushnotification
{
    public interface IUnregisterPushNotificationCallback : ICallback
    {
        void onUnregisterPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception);
    }
}
