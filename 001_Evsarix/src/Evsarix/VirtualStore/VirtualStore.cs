/*
 * Starts store operations on the Android side by calling static methods of a Java bridge class.
 * Each method builds a fresh AndroidJavaClass from the class name constant and makes one static
 * call. Nothing comes back directly: every method returns void, so outcomes must arrive separately
 * as messages. The two query methods send their id lists as a single JSON array string built by
 * MiniJSON, not as Java arrays.
 */
using System.Collections;
using Evsarix.VirtualStore;

namespace Evsarix.VirtualStore {
	public class VirtualStore {
		/// <summary>
		/// Fully qualified Java class name used by every call below; it must match the class in the
		/// Android build, or the AndroidJavaClass lookup fails.
		/// </summary>
		public const string VirtualStoreBridgeClass = "evsarix.unity.androidbridge.virtualstore.VirtualStoreBridge";
		/// <summary>
		/// Purchase a product package.
		/// </summary>
		public static void Purchase (string packageId) {
			UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass (VirtualStoreBridgeClass);
			javaClass.CallStatic ("purchaseWithPackageId", packageId);
		}

		/// <summary>
		/// Purchase a product package.
		/// </summary>
		public static void Purchase (ProductPackage productPackage) {
			UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass (VirtualStoreBridgeClass);
			// Sends the package's ObjectId, the handle of the bridged object, not its PackageId,
			// so the package must have come from an earlier store reply.
			javaClass.CallStatic ("purchaseWithProductPackage", productPackage.ObjectId);
		}

		/// <summary>
		/// Restore all purchase product package(s).
		/// </summary>
		public static void Restore () {
			UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass (VirtualStoreBridgeClass);
			javaClass.CallStatic ("restore");
		}

		/// <summary>
		/// Query product package(s).
		/// </summary>
		public static void QueryProductPackages (params string[] packageIds) {
			// Wrapping the params array lets MiniJSON encode it as a JSON array. Calling with no
			// ids sends an empty array, while passing null makes the ArrayList constructor throw
			// before anything reaches Java.
			var packageIdsList = new ArrayList(packageIds);
			UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass (VirtualStoreBridgeClass);
			javaClass.CallStatic ("queryProductPackages", MiniJSON.jsonEncode(packageIdsList));
		}

		/// <summary>
		/// Query all product(s).
		/// </summary>
		public static void QueryProducts (params string[] productIds) {
			// Same encoding as QueryProductPackages; for example, ("a", "b") is sent as the string
			// ["a","b"].
			var productIdsList = new ArrayList(productIds);
			UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass (VirtualStoreBridgeClass);
			javaClass.CallStatic ("queryProducts", MiniJSON.jsonEncode(productIdsList));
		}

		/// <summary>
		/// Check all consumable product package for Android only.
		/// </summary>
		public static void CheckSubscriptons () {
			UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass (VirtualStoreBridgeClass);
			javaClass.CallStatic ("checkSubscriptions");
		}
	}
}
