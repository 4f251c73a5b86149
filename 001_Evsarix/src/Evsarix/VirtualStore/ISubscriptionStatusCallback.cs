/*
 * Declares the result callbacks of a subscription check: a list of ProductPackage on success, or a
 * VirtualStoreException on failure.
 */
using System.Collections.Generic;

using EvsarixUnity;


namespace Evsarix.VirtualStore
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.virtualstore.SubscriptionStatusCallbackProxy" , IosProxyClass = "EvsarixUnitySubscriptionStatusCallbackProxy" , UnityHandlerClass = "Evsarix.VirtualStore.VirtualStoreUnityMessageHandler" )]
	public interface ISubscriptionStatusCallback : IEvsarixCallback {
		void OnSubscriptionCheckComplete (List<ProductPackage> productPackages);
		/// <summary>
		/// This method name begins in lower case, so implementations must use
		/// onSubscriptionCheckFail exactly.
		/// </summary>
		void onSubscriptionCheckFail (VirtualStoreException e);
	}
}
