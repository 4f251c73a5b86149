// Stands in for the Evsarix bridge's push notification registration on the Android side.
namespace StandIns.EvsarixB
{
	public class PushNotificationsBridge
	{
		public string registerDevice___RegisterDeviceRequest()
		{
			return PlatformB.Ref(new NativeObject("evsarix.android.pushnotification.RegisterDeviceRequest", "RegisterDeviceRequest"));
		}

		/// <summary>Forgets the registration and tells the unregister callback the id it had.</summary>
		public void unregisterDevice___void()
		{
			var former = Push.registrationId;
			Push.registrationId = null;
			PlatformB.Answer("evsarix.bridge.pushnotification.UnregisterPushNotificationCallbackProxy", "onUnregisterPushNotification", PlatformB.GlobalCallback, 0, PlatformB.Text(former), Push.Provider, "null");
		}

		public string getRegistrationId___String()
		{
			return Push.registrationId;
		}
	}

	public class RegisterDeviceRequestBridge
	{
		/// <summary>Registers with an id of this machine and tells the register callback.</summary>
		public void execute___void(int id)
		{
			Push.registrationId = "gcm-" + PlatformB.MachineId("push");
			PlatformB.Answer("evsarix.bridge.pushnotification.RegisterPushNotificationCallbackProxy", "onRegisterPushNotification", PlatformB.GlobalCallback, 0, PlatformB.Text(Push.registrationId), Push.Provider, "null");
		}
	}

	static class Push
	{
		/// <summary>GoogleCloudMessaging, as the SDK numbers the providers.</summary>
		internal const string Provider = "0";
		internal static string registrationId;
	}
}
