/*
 * Declares a single callback taking a PushMessage; the attribute names its Android and iOS proxy
 * classes and the Unity handler class.
 */
using EvsarixUnity;


namespace Evsarix.PushNotification
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.pushnotification.PushMessageCallbackProxy" , IosProxyClass = "EvsarixUnityPushMessageCallbackProxy" , UnityHandlerClass = "Evsarix.PushNotification.PushNotificationUnityMessageHandler" )]
	public interface IPushMessageCallback : IEvsarixCallback {
		void OnPushMessageReceive (PushMessage pushMessage);
	}
}
