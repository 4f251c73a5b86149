/*
 * Routes replies from the native store to game callbacks. HandleMessage tests the callback against
 * four callback interfaces in turn, and within each one the message's Method name picks a branch.
 * The tests are separate ifs rather than else-ifs, so a callback that implements several
 * interfaces is offered the message under each, and a method name no branch knows is ignored. The
 * message params are turned into typed objects with VirtualStoreUnityMessageHelper before the
 * callback is invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Evsarix.VirtualStore {
	public class VirtualStoreUnityMessageHandler : IEvsarixCallbackUnityMessageHandler {
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixUnityMessage, IEvsarixCallback evsarixCallback) {
			if (evsarixCallback is IProductPurchaseStatusCallback) {
				IProductPurchaseStatusCallback callback = evsarixCallback as IProductPurchaseStatusCallback;
				switch (evsarixUnityMessage.Method) {
				case "onProductPurchaseComplete":
					OnPurchaseComplete(evsarixUnityMessage, callback);
					break;
				case "onProductPurchaseFail":
					OnPurchaseFail(evsarixUnityMessage, callback);
					break;
				case "onProductPurchaseCancel":
					OnPurchaseCancel(evsarixUnityMessage, callback);
					break;
				case "onProductRestoreComplete":
					OnProductRestoreComplete(evsarixUnityMessage, callback);
					break;
				case "onProductRestoreFail":
					onProductRestoreFail(evsarixUnityMessage, callback);
					break;
				}
			}

			if (evsarixCallback is IProductMessageCallback) {
				IProductMessageCallback callback = evsarixCallback as IProductMessageCallback;
				switch(evsarixUnityMessage.Method) {
				case "onProductMessageReceive":
					Hashtable productMessage = evsarixUnityMessage.Params.OptTable("productMessage");
					string objectId = productMessage.OptString("objectId");
					// JSON numbers arrive boxed as double, so the value must be unboxed as double
					// before it is narrowed to int; unboxing straight to int would throw. For
					// example, 3.0 becomes 3, and a fraction such as 2.7 is truncated to 2. The
					// key must be present and numeric.
					int quantity = (int)((double)productMessage["quantity"]);
					String source = productMessage.OptString("source");
					Hashtable cargo = productMessage.OptTable("cargo");
					Hashtable attachmentTable = productMessage.OptTable("attachment");
					// ToProduct swallows its own errors and returns null, so the message may carry
					// a null Product rather than failing here.
					Product product = VirtualStoreUnityMessageHelper.ToProduct(productMessage["product"]);

					// The attachment is rebuilt from its own nested table, which has a separate
					// cargo from the message's cargo read above.
					Attachment attachment = new Attachment(attachmentTable.OptString("url"), attachmentTable.OptString("checksum"), attachmentTable.OptString("fileName"), attachmentTable.OptTable("cargo"));
					ProductMessage pm = new ProductMessage(objectId, source, cargo, attachment, product, quantity);
					callback.OnProductMessageReceive(pm);
					break;
				}
			}

			if (evsarixCallback is IVirtualStoreCallback) {
				IVirtualStoreCallback callback = evsarixCallback as IVirtualStoreCallback;
				switch (evsarixUnityMessage.Method) {
				case "onProductPackagesQueryComplete":
					List<ProductPackage> productPackageList = new List<ProductPackage>();
					ArrayList productPackages = evsarixUnityMessage.Params.OptArray("productPackages");
					// Each entry is converted on its own, so one bad entry is logged and skipped
					// instead of dropping the whole reply. ToProductPackage returns null rather
					// than throwing, so the list can still contain null entries.
					foreach (object o in productPackages) {
						try {
							productPackageList.Add(VirtualStoreUnityMessageHelper.ToProductPackage(o));
						} catch(Exception e) {
							Debug.LogError(e);
						}
					}
					// Called even when every entry failed, in which case the list is empty or
					// holds only nulls.
					callback.OnProductPackagesQueryComplete(productPackageList);
					break;
				case "onProductPackagesQueryFail":
					callback.OnProductPackagesQueryFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(evsarixUnityMessage));
					break;
				case "onProductsQueryComplete":
					List<Product> productList = new List<Product>();
					ArrayList products = evsarixUnityMessage.Params.OptArray("products");
					// Same per-item tolerance as the package query: ToProduct returns null on bad
					// input, so nulls may be added.
					foreach (object o in products) {
						try {
							productList.Add(VirtualStoreUnityMessageHelper.ToProduct(o));
						} catch(Exception e) {
							Debug.LogError(e);
						}
					}
					callback.OnProductsQueryComplete(productList);
					break;
				case "onProductsQueryFail":
					callback.OnProductsQueryFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(evsarixUnityMessage));
					break;
				}
			}

			if (evsarixCallback is ISubscriptionStatusCallback) {
				ISubscriptionStatusCallback callback = evsarixCallback as ISubscriptionStatusCallback;
				switch (evsarixUnityMessage.Method) {
				case "onSubscriptionCheckComplete":
					// Subscription results share the package conversion used by the package query
					// branch, with the same per-item logging.
					List<ProductPackage> productPackageList = new List<ProductPackage>();
					ArrayList productPackages = evsarixUnityMessage.Params.OptArray("productPackages");
					foreach (object o in productPackages) {
						try {
							productPackageList.Add(VirtualStoreUnityMessageHelper.ToProductPackage(o));
						} catch(Exception e) {
							Debug.LogError(e);
						}
					}
					callback.OnSubscriptionCheckComplete(productPackageList);
					break;
				case "onSubscriptionCheckFail":
					callback.onSubscriptionCheckFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(evsarixUnityMessage));
					break;
				}
			}
		}

		/// <summary>
		/// The private helpers below each pull out exactly what their callback method needs from
		/// the message params.
		/// </summary>
		void OnPurchaseComplete (EvsarixCallbackUnityMessage evsarixUnityMessage, IProductPurchaseStatusCallback productPurchaseStatusCallback) {
			productPurchaseStatusCallback.OnProductPurchaseComplete(VirtualStoreUnityMessageHelper.ExtractProductPackage(evsarixUnityMessage));
		}

		void OnPurchaseFail (EvsarixCallbackUnityMessage evsarixUnityMessage, IProductPurchaseStatusCallback productPurchaseStatusCallback) {
			// Reads both the productPackage and virtualStoreException entries from the same
			// message, so a failure reply must carry both.
			productPurchaseStatusCallback.OnProductPurchaseFail(VirtualStoreUnityMessageHelper.ExtractProductPackage(evsarixUnityMessage), VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(evsarixUnityMessage));
		}

		void OnPurchaseCancel (EvsarixCallbackUnityMessage evsarixUnityMessage, IProductPurchaseStatusCallback productPurchaseStatusCallback) {
			productPurchaseStatusCallback.OnProductPurchaseCancel(VirtualStoreUnityMessageHelper.ExtractProductPackage(evsarixUnityMessage));
		}

		void OnProductRestoreComplete (EvsarixCallbackUnityMessage evsarixUnityMessage, IProductPurchaseStatusCallback productPurchaseStatusCallback) {
			// Restore passes the whole package list as a non-generic ArrayList, unlike the query
			// branches, which build typed Lists.
			productPurchaseStatusCallback.OnProductRestoreComplete(VirtualStoreUnityMessageHelper.ExtractProductPackages(evsarixUnityMessage));
		}

		void onProductRestoreFail (EvsarixCallbackUnityMessage evsarixUnityMessage, IProductPurchaseStatusCallback productPurchaseStatusCallback) {
			productPurchaseStatusCallback.OnProductRestoreFail(VirtualStoreUnityMessageHelper.ExtractVirtualStoreException(evsarixUnityMessage));
		}
	}
}
