/*
 * Relays takeover lifecycle messages to an ITakeoverCallback: request start, load, dismiss,
 * failure and request end. Each handled message gets a TakeoverEvent, and a failure also gets an
 * EvsarixException holding the native message.
 */
using System.Collections;

namespace Evsarix.Takeover
{
	/// <summary>
	/// Params: takeoverEvent{event, provider, cargo}, and exception (a message) on onTakeoverFail.
	/// </summary>
	public class TakeoverUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
		{
			if (evsarixCallback is ITakeoverCallback) {
				ITakeoverCallback takeoverCallback = evsarixCallback as ITakeoverCallback;

				// The TakeoverEvent is built before the switch, so it is made even when the method
				// name matches no case.
				Hashtable takeoverEventTable = evsarixCallbackUnityMessage.Params.OptTable ("takeoverEvent");
				TakeoverEvent takeoverEvent = new TakeoverEvent (takeoverEventTable.OptString ("event"), takeoverEventTable.OptString ("provider"), takeoverEventTable.OptTable ("cargo"));
				switch (evsarixCallbackUnityMessage.Method) {
				case "onTakeoverRequestStart":
					takeoverCallback.OnTakeoverRequestStart (takeoverEvent);
					break;
				case "onTakeoverLoaded":
					takeoverCallback.OnTakeoverLoaded (takeoverEvent);
					break;
				case "onTakeoverDismiss":
					takeoverCallback.OnTakeoverDismiss (takeoverEvent);
					break;
				case "onTakeoverFail":
					takeoverCallback.OnTakeoverFail (takeoverEvent, new EvsarixException (evsarixCallbackUnityMessage.Params.OptString ("exception")));
					break;
				case "onTakeoverRequestEnd":
					// The message name onTakeoverRequestEnd maps to the callback method
					// OnTakeoveRequestEnd.
					takeoverCallback.OnTakeoveRequestEnd (takeoverEvent);
					break;
				}
			}
		}
	}
}
