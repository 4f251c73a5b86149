/*
 * Declares the callbacks for Facebook session changes: login, logout, a cancelled login, and a
 * failure carrying its exception; none take data or cargo.
 */
using System;

using EvsarixUnity;


namespace Evsarix.Facebook
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.facebook.FacebookSessionCallbackProxy" , IosProxyClass = "EvsarixUnityFacebookSessionCallbackProxy" , UnityHandlerClass = "Evsarix.Facebook.FacebookUnityMessageHandler" )]
	public interface IFacebookSessionCallback : IEvsarixCallback	{
		void OnFacebookLogin ();
		void OnFacebookLogout ();
		void OnFacebookCancelLogin ();
		void OnFacebookSessionFail (Exception e);
	}
}
