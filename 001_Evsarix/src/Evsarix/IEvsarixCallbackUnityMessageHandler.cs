namespace Evsarix
{
	/// <summary>
	/// Turns one callback message into a call on the registered callback; EvsarixCallbackCenter
	/// creates the class named in the message's "handler" and passes it the message.
	/// </summary>
	public interface IEvsarixCallbackUnityMessageHandler
	{
		void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback);
	}
}
