/*
 * Callback for incoming text messages; its messages are handled by the class named in
 * UnityHandlerClass.
 */
namespace Evsarix
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.core.TextMessageCallbackProxy" , IosProxyClass = "EvsarixUnityTextMessageCallbackProxy" , UnityHandlerClass = "Evsarix.MessageUnityMessageHandler" )]
	public interface ITextMessageCallback : IEvsarixCallback {
		void OnTextMessageReceive (TextMessage textMessage);
	}
}
