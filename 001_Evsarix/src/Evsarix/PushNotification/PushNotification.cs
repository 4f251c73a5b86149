namespace Evsarix.PushNotification
{
	/// <summary>
	/// The ids this device is registered with at the push services; null until registered.
	/// Registration results come back to IPushNotificationCallback.
	/// </summary>
	public class PushNotification
	{
		const string PushNotificationBridgeClass = "evsarix.unity.androidbridge.pushnotification.PushNotificationBridge";

		public static string GooglePushNotificationRegistrationId {
			get {
				return ReferenceManager.INSTANCE.GetAndroidJavaClass (PushNotificationBridgeClass).CallStatic<string> ("getGooglePushNotificationRegistrationId");
			}
		}

		public static string ApplePushNotificationDeviceToken {
			get {
				return ReferenceManager.INSTANCE.GetAndroidJavaClass (PushNotificationBridgeClass).CallStatic<string> ("getApplePushNotificationDeviceToken");
			}
		}
	}
}
