/*
 * The service a device is registered with for push notifications; crosses the bridge as its int
 * value.
 */
namespace Evsarix.Pushnotification
{
    public enum PushNotificationServiceProvider
    {
        GoogleCloudMessaging
    }
}
