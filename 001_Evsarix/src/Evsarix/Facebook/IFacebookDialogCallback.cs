/*
 * Declares the callbacks a Facebook dialog reports to: a response with a value table, a failure
 * with its exception, or a cancel.
 */
using System;
using System.Collections;

using EvsarixUnity;


namespace Evsarix.Facebook
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.facebook.FacebookDialogCallbackProxy" , IosProxyClass = "EvsarixUnityFacebookDialogCallbackProxy" , UnityHandlerClass = "Evsarix.Facebook.FacebookUnityMessageHandler" )]
	public interface IFacebookDialogCallback : IEvsarixCallback {
		void OnFacebookDialogDialogResponse (Hashtable value, Hashtable cargo);
		void OnFacebookDialogFail (Exception e, Hashtable cargo);
		/// <summary>
		/// All three methods take the same cargo table as their last argument.
		/// </summary>
		void OnFacebookDialogCancel (Hashtable cargo);
	}
}
