/*
 * Turns Facebook callback messages into calls on the session, dialog and API callbacks. The three
 * interface checks are separate ifs, not else branches, so an object that implements several of
 * them is tested against each switch. No method name appears in two switches, so a message still
 * reaches at most one callback method. Unknown method names are dropped.
 */
using System.Collections;

namespace Evsarix.Facebook
{
	/// <summary>
	/// Params: cargo on the dialog and api methods; exception (a message) on the fail methods;
	/// value on onFacebookDialogDialogResponse; graphObject on onFacebookApiResponse. The session
	/// methods carry no other params.
	/// </summary>
	public class FacebookUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
		{
			Hashtable @params = evsarixCallbackUnityMessage.Params;
			if (evsarixCallback is IFacebookSessionCallback) {
				IFacebookSessionCallback sessionCallback = evsarixCallback as IFacebookSessionCallback;
				switch (evsarixCallbackUnityMessage.Method) {
				case "onFacebookLogin":
					sessionCallback.OnFacebookLogin ();
					break;
				case "onFacebookLogout":
					sessionCallback.OnFacebookLogout ();
					break;
				case "onFacebookCancelLogin":
					sessionCallback.OnFacebookCancelLogin ();
					break;
				case "onFacebookSessionFail":
					// Session and dialog failures get a plain EvsarixException; only API failures
					// use FacebookApiException, which OnFacebookApiFail requires.
					sessionCallback.OnFacebookSessionFail (new EvsarixException (@params.OptString ("exception")));
					break;
				}
			}
			if (evsarixCallback is IFacebookDialogCallback) {
				IFacebookDialogCallback dialogCallback = evsarixCallback as IFacebookDialogCallback;
				switch (evsarixCallbackUnityMessage.Method) {
				case "onFacebookDialogDialogResponse":
					// The value table holds the dialog's result; cargo is the table that was given
					// to Facebook.ShowDialog.
					dialogCallback.OnFacebookDialogDialogResponse (@params.OptTable ("value"), @params.OptTable ("cargo"));
					break;
				case "onFacebookDialogFail":
					dialogCallback.OnFacebookDialogFail (new EvsarixException (@params.OptString ("exception")), @params.OptTable ("cargo"));
					break;
				case "onFacebookDialogCancel":
					dialogCallback.OnFacebookDialogCancel (@params.OptTable ("cargo"));
					break;
				}
			}
			if (evsarixCallback is IFacebookApiCallback) {
				IFacebookApiCallback apiCallback = evsarixCallback as IFacebookApiCallback;
				switch (evsarixCallbackUnityMessage.Method) {
				case "onFacebookApiResponse":
					// The graphObject table carries the Graph API answer; cargo links it to the
					// ExecuteApi or ExecuteUploadPhotoApi call that asked for it.
					apiCallback.OnFacebookApiResponse (@params.OptTable ("graphObject"), @params.OptTable ("cargo"));
					break;
				case "onFacebookApiFail":
					apiCallback.OnFacebookApiFail (new FacebookApiException (@params.OptString ("exception")), @params.OptTable ("cargo"));
					break;
				}
			}
		}
	}
}
