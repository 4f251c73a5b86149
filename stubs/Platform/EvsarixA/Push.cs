// Stands in for the Evsarix SDK A's push bridge (pushnotification.PushNotificationBridge): a registration id made from this machine
using System.Collections;

namespace StandIns.EvsarixA
{
	/// <summary>
	/// The device is registered with the Google push service under an id made from this machine;
	/// each new listener of the registration hears it. There is no Apple push service on Android.
	/// </summary>
	public class PushNotificationBridge
	{
		const string RegistrationProxy = PlatformA.Bridge + "pushnotification.GooglePushNotificationCallbackProxy";

		readonly string registrationId = PlatformA.MachineId("push");

		public string getGooglePushNotificationRegistrationId()
		{
			return registrationId;
		}

		public string getApplePushNotificationDeviceToken()
		{
			return null;
		}

		internal void OnCallbackAdded(CallbackGroup group)
		{
			if (!group.Has(RegistrationProxy))
				return;
			PlatformA.Log("push: registered as " + registrationId);
			PlatformA.SendCallback(group, RegistrationProxy, "onGooglePushRegister", new Hashtable { { "registrationId", registrationId } });
			PlatformA.SendCallback(group, RegistrationProxy, "onPushRegister", new Hashtable { { "registrationId", registrationId } });
		}
	}
}
