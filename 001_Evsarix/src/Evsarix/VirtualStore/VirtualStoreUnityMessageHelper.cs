/*
 * Converts the decoded JSON in store messages, Hashtables and ArrayLists, into typed store objects
 * and exceptions. Conversion is lenient at every level: an image that is not a valid absolute URI
 * becomes null, a bundle without a product or quantity is dropped, and a package or product that
 * fails to build becomes null instead of throwing. Exception types are picked from a type name
 * string, and unknown names fall back to the base VirtualStoreException. ToTable goes the other
 * way and flattens a Product back into a table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


namespace Evsarix.VirtualStore {
	public class VirtualStoreUnityMessageHelper {
		public static ArrayList ExtractProductPackages(EvsarixCallbackUnityMessage evsarixUnityMessage) {
			ArrayList productPackageList = new ArrayList();
			Hashtable paramObj = evsarixUnityMessage.Params;
			// Requires the productPackages entry to be a list; if it is absent, the cast yields
			// null and the foreach throws.
			ArrayList productPackages = paramObj["productPackages"] as ArrayList;
			foreach (object o in productPackages) {
				try {
					productPackageList.Add(ToProductPackage(o));
				} catch(Exception e) {
					Debug.LogError(e);
				}

			}
			return productPackageList;
		}

		public static ProductPackage ExtractProductPackage(EvsarixCallbackUnityMessage evsarixUnityMessage) {
			Debug.Log("start extract");
			Hashtable paramObj = evsarixUnityMessage.Params;
			// Reads a single package table; any conversion failure comes back as null rather than
			// as an exception.
			return ToProductPackage(paramObj["productPackage"]);
		}

		public static VirtualStoreException ExtractVirtualStoreException(EvsarixCallbackUnityMessage evsarixUnityMessage) {
			// Requires a virtualStoreException table holding type and message strings.
			Hashtable paramObj = evsarixUnityMessage.Params["virtualStoreException"] as Hashtable;
			String klass = paramObj["type"] as String;
			String message = paramObj["message"] as String;

			// The case labels are matched verbatim, and several types accept two spellings of the
			// name. A null or unrecognised type falls through to default, since a C# string switch
			// on null matches no case, and yields a plain VirtualStoreException.
			switch (klass) {
			case "VirtualStoreIapAppStoreSkuNotAvailableException":
			case "EvsarixVirtualStoreIapAppStoreSKUNotAvailableException":

				return new VirtualStoreIapAppStoreSkuNotAvailableException(message);
			case "VirtualStoreIapBadReceiptException":
			case "EvsarixVirtualStoreIapBadReceiptException":
				return new VirtualStoreIapBadReceiptException(message);
			case "VirtualStoreIapPackageIdNotAvailableException":
				return new VirtualStoreIapPackageIdNotAvailableException(message);
			case "VirtualStoreIapPaymentNotAllowException":
			case "EvsarixVirtualStoreIapPaymentNotAllowException":
				return new VirtualStoreIapPaymentNotAllowedException(message);
			case "VirtualStoreIapRestoreException":
			case "EvsarixVirtualStoreIapRestoreException":
				return new VirtualStoreIapRestoreException(message);
			case "VirtualStoreProductNotFoundException":
				return new VirtualStoreProductNotFoundException(message);
			case "VirtualStoreProductPacakgeNotFoundException":
				return new VirtualStoreProductPackageNotFoundException(message);
			case "VirtualStoreException":
			default:
				return new VirtualStoreException(message);
			}
		}

		public static ProductPackage ToProductPackage(object pp) {
			try {
				Hashtable productPackageTable = pp as Hashtable;
				Uri image;
				try {
					// Uri throws on null and on relative or malformed text, for example
					// "icons/a.png", and the catch turns all of these into a null image.
					image = new Uri(productPackageTable.OptString("image"));
				} catch {
					image = null;
				}
				// A missing isPromotion becomes false. Duration is passed through as nullable, and
				// ProductPackage maps null to long.MaxValue. ToProductPackageBundles never returns
				// null, so the package always has a bundle list, possibly empty.
				return new ProductPackage(productPackageTable.OptLong("duration"), productPackageTable.OptString("packageId"), productPackageTable.OptString("name"), productPackageTable.OptString("description"), productPackageTable.OptBool("isPromotion") ?? false, image, productPackageTable.OptTable("cargo"), ToProductPackageBundles(productPackageTable.OptArray("productPackageBundles")), productPackageTable.OptString("price"), ToAppStoreInfo(productPackageTable.OptTable("appStoreInfo")), productPackageTable.OptString("objectId"));
			} catch {
				return null;
			}
		}

		public static List<ProductPackageBundle> ToProductPackageBundles(object obj) {
			List<ProductPackageBundle> result = new List<ProductPackageBundle>();
			try {
				// A null or non-list input makes the foreach throw; the catch logs it and returns
				// the empty list, so callers always get a list.
				ArrayList productPackageBundles = obj as ArrayList;
				foreach (object o in productPackageBundles) {
					ProductPackageBundle toProductPackageBundle = ToProductPackageBundle(o);
					if (toProductPackageBundle != null) {
						result.Add(toProductPackageBundle);
					}
				}
			} catch (Exception e) {
				Debug.Log(e);
			}
			return result;
		}

		public static ProductPackageBundle ToProductPackageBundle (object obj) {
			try {
				Hashtable productPackageBundleTable = obj as Hashtable;
				ProductPackageBundle productPackageBundle = new ProductPackageBundle(ToProduct(productPackageBundleTable.OptTable("product")), productPackageBundleTable.OptInt("quantity"));
				// Bundles whose product failed to parse, so ToProduct returned null, or whose
				// quantity was missing are dropped by returning null, which
				// ToProductPackageBundles skips.
				if (productPackageBundle.Product != null && productPackageBundle.Quantity != null) {
					return productPackageBundle;
				}
				return null;
			} catch (Exception e) {
				Debug.Log(e);
				return null;
			}
		}

		public static Product ToProduct(object p) {
			try {
				Hashtable productTable = p as Hashtable;
				Uri image;
				try {
					image = new Uri(productTable.OptString("image"));
				} catch {
					image = null;
				}
				// Enum.Parse is case-sensitive, so productType must exactly match a ProductType
				// member name. A null or unknown value throws, and the catch turns it into a null
				// product.
				return new Product(image, productTable.OptString("productId"), productTable.OptString("name"), productTable.OptString("description"), productTable.OptTable("cargo"), (ProductType)Enum.Parse(typeof(ProductType), productTable.OptString("productType")), productTable.OptString("objectId"));
			} catch (Exception e) {
				Debug.Log(e);
				return null;
			}
		}

		public static AppStoreInfo ToAppStoreInfo (Hashtable table) {
			if (table == null) {
				return null;
			} else {
				return new AppStoreInfo(table.OptString("objectId"));
			}
		}


		public static Hashtable ToTable(Product product) {
			// Writes the product id under the key "id", not "productId". The image is written as
			// its original string, or null when the product has none, and the object id is not
			// included.
			return new Hashtable() {
				{ "id", product.ProductId },
				{ "productType", product.ProductType.ToString()},
				{ "name", product.Name },
				{ "description", product.Description },
				{ "image", product.Image == null ? null : product.Image.OriginalString },
				{ "cargo", product.Cargo }
			};
		}
	}
}
