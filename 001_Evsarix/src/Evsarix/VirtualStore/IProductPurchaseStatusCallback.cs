/*
 * Declares callbacks for purchase outcomes per ProductPackage (complete, fail, cancel) and for
 * restore outcomes.
 */
using System.Collections;

using EvsarixUnity;


namespace Evsarix.VirtualStore
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.virtualstore.ProductPurchaseStatusCallbackCallbackProxy" , IosProxyClass = "EvsarixUnityProductPurchaseStatusCallbackProxy" , UnityHandlerClass = "Evsarix.VirtualStore.VirtualStoreUnityMessageHandler" )]
	public interface IProductPurchaseStatusCallback : IEvsarixCallback {
		void OnProductPurchaseComplete (ProductPackage productPackage);
		void OnProductPurchaseFail (ProductPackage productPackage, VirtualStoreException e);
		void OnProductPurchaseCancel (ProductPackage productPackage);
		/// <summary>
		/// Restore completion passes an untyped ArrayList of packages, unlike the generic lists in
		/// the other store callbacks; restore failure carries no package.
		/// </summary>
		void OnProductRestoreComplete (ArrayList productPackages);
		void OnProductRestoreFail (VirtualStoreException e);
	}
}
