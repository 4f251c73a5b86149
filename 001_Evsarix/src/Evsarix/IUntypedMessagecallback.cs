/*
 * Callback for incoming messages without a specific type, handled by the same
 * MessageUnityMessageHandler as text messages.
 */
namespace Evsarix
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.core.UntypedMessageCallbackProxy" , IosProxyClass = "EvsarixUnityUntypedMessageCallbackProxy" , UnityHandlerClass = "Evsarix.MessageUnityMessageHandler" )]
	public interface IUntypedMessagecallback : IEvsarixCallback {
		void OnUntypedMessageReceive (Message message);
	}
}
