/*
 * Results of Facebook.ExecuteApi and ExecuteUploadPhotoApi: the Graph answer as a table, or a
 * FacebookApiException, each with the cargo the call was given.
 */
using System.Collections;

namespace Evsarix.Facebook
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.facebook.FacebookApiCallbackProxy" , IosProxyClass = "EvsarixUnityFacebookApiCallbackProxy" , UnityHandlerClass = "Evsarix.Facebook.FacebookUnityMessageHandler" )]
	public interface IFacebookApiCallback : IEvsarixCallback {
		void OnFacebookApiResponse (Hashtable graphObject, Hashtable cargo);
		void OnFacebookApiFail (FacebookApiException e, Hashtable cargo);
	}
}
