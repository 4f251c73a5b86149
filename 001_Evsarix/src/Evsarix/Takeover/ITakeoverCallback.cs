/*
 * Declares callbacks for the stages of a takeover (request start, load, dismiss, failure and
 * request end), each passed the TakeoverEvent involved.
 */
using EvsarixUnity;


namespace Evsarix.Takeover
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.takeover.TakeoverCallbackProxy" , IosProxyClass = "EvsarixUnityTakeoverCallbackProxy" , UnityHandlerClass = "Evsarix.Takeover.TakeoverUnityMessageHandler" )]
	public interface ITakeoverCallback : IEvsarixCallback {
		void OnTakeoverRequestStart (TakeoverEvent takeoverEvent);
		void OnTakeoverLoaded (TakeoverEvent takeoverEvent);
		void OnTakeoverDismiss (TakeoverEvent takeoverEvent);
		/// <summary>
		/// Only failure also carries an EvsarixException alongside the event.
		/// </summary>
		void OnTakeoverFail (TakeoverEvent takeoverEvent, EvsarixException evsarixException);
		void OnTakeoveRequestEnd (TakeoverEvent takeoverEvent);
	}
}
