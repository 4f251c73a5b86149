/*
 * Declares callbacks for push registration results (success, unregistration and failure), with
 * Google-specific variants beside the general pair.
 */
using EvsarixUnity;


namespace Evsarix.PushNotification
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.pushnotification.GooglePushNotificationCallbackProxy" , IosProxyClass = "EvsarixUnityPushNotificationCallbackProxy" , UnityHandlerClass = "Evsarix.PushNotification.PushNotificationUnityMessageHandler" )]
	public interface IPushNotificationCallback : IEvsarixCallback {
		/// <summary>
		/// Registration and unregistration pass the registration id as a string; failures pass a
		/// PushRegistrationException.
		/// </summary>
		void OnGooglePushRegister (string registrationId);
		void OnGooglePushUnregister (string registrationId);
		void OnGooglePushRegistrationFail (PushRegistrationException e);
		void OnPushRegister (string registrationId);
		void OnPushRegistrationFail (PushRegistrationException e);
	}
}
