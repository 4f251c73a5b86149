/*
 * Told the data of a push notification the player opened.
 */
namespace Evsarix.Pushnotification
{
    public interface IOpenPushNotificationCallback : ICallback
    {
        void onOpenPushNotification(JsonObject data);
    }
}
