/*
 * Declares paired complete and fail callbacks for two store queries: one for product packages, one
 * for products.
 */
using System.Collections.Generic;

using EvsarixUnity;


namespace Evsarix.VirtualStore
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.virtualstore.VirtualStoreCallbackProxy" , IosProxyClass = "EvsarixUnityVirtualStoreCallbackProxy" , UnityHandlerClass = "Evsarix.VirtualStore.VirtualStoreUnityMessageHandler" )]
	public interface IVirtualStoreCallback : IEvsarixCallback {
		/// <summary>
		/// Success passes the results as a typed List; failure passes only the
		/// VirtualStoreException.
		/// </summary>
		void OnProductPackagesQueryComplete (List<ProductPackage> productPackages);
		void OnProductPackagesQueryFail (VirtualStoreException e);
		void OnProductsQueryComplete (List<Product> products);
		void OnProductsQueryFail (VirtualStoreException e);
	}
}
