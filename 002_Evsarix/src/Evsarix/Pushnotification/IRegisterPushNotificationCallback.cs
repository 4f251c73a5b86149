/*
 * Told the registration id and provider once the device is registered, or the error.
 */
namespace Evsarix.Pushnotification
{
    public interface IRegisterPushNotificationCallback : ICallback
    {
        void onRegisterPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception);
    }
}
