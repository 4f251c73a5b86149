/*
 * Holds the data for one purchasable package as read from a store reply. All properties are set
 * once in the constructor, and ObjectId goes to BridgedObject so the package can be handed back to
 * the bridge for purchase. Each package lists bundles pairing a product with a count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Evsarix.VirtualStore {
	public class ProductPackage : BridgedObject {
		public ProductPackage(long? duration, string packageId, string name, string description, bool isPromotion, Uri image, Hashtable cargo, List<ProductPackageBundle> productPackageBundles, string price, AppStoreInfo appStoreInfo, string objectId)
			:base(objectId) {
			Duration = duration;
			PackageId = packageId;
			Name = name;
			Description = description;
			IsPromotion = isPromotion;
			Image = image;
			Cargo = cargo;
			ProductPackageBundles = productPackageBundles;
			Price = price;
			AppStoreInfo = appStoreInfo;
		}

		/// <summary>
		/// Backing field kept nullable so the getter can tell "not given" apart from a real value.
		/// </summary>
		private long? duration = null;
		/// <summary>
		/// Gets the duration(millis) of the product package in case of subscription. Defaults to long.MaxValue.
		/// </summary>
		public long? Duration {
			get{
				// Null or negative durations read as long.MaxValue, so the getter never returns
				// null despite the nullable type. For example, -1 reads as 9223372036854775807,
				// while 2592000000 is returned unchanged.
				return duration == null || duration < 0 ? long.MaxValue : duration;
			}
			private set{ duration = value;}
		}

		/// <summary>
		/// Gets the package identifier.
		/// </summary>
		public string PackageId {get;private set;}
		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name {get;private set;}
		/// <summary>
		/// Gets the description.
		/// </summary>
		public string Description {get;private set;}

		/// <summary>
		/// Gets a value indicating whether this instance is promotion.
		/// </summary>
		public bool IsPromotion {get;private set;}
		/// <summary>
		/// Gets the image.
		/// </summary>
		public Uri Image {get;private set;}
		/// <summary>
		/// Gets the cargo.
		/// </summary>
		public Hashtable Cargo {get;private set;}
		/// <summary>
		/// Gets the product package bundles.
		/// </summary>
		public List<ProductPackageBundle> ProductPackageBundles {get;private set;}
		/// <summary>
		/// Gets the price.
		/// </summary>
		public string Price {get;private set;}
		/// <summary>
		/// Gets the app store info.
		/// </summary>
		public AppStoreInfo AppStoreInfo {get;private set;}

		public override string ToString () {
			// Relies on ProductPackageBundles being non-null, which holds for packages built by
			// the helper's conversion; bundles are joined with commas.
			return string.Format("[ProductPackage: Duration={0}, PackageId={1}, Name={2}, Description={3}, IsPromotion={4}, Image={5}, Cargo={6}, ProductPackageBundles={7}, Price={8}, AppStoreInfo={9}]",
				Duration, PackageId, Name, Description, IsPromotion, Image, Cargo, string.Join(",", ProductPackageBundles.ConvertAll(obj => obj.ToString()).ToArray()), Price, AppStoreInfo
			);
		}
	}

	/// <summary>
	/// Pairs one product with a count inside a package. The conversion helper only keeps bundles
	/// where both values are present.
	/// </summary>
	public class ProductPackageBundle {
		/// <summary>
		/// Initializes a new instance of the <see cref="Evsarix.VirtualStore.ProductPackageBundle"/> class.
		/// </summary>
		/// <param name='product'>
		/// Product.
		/// </param>
		/// <param name='quantity'>
		/// Quantity.
		/// </param>
		public ProductPackageBundle(Product product, int? quantity) {
			Product = product;
			Quantity = quantity;
		}

		/// <summary>
		/// Gets the product.
		/// </summary>
		public Product Product {get; private set;}

		/// <summary>
		/// Gets the quantity.
		/// </summary>
		public int? Quantity {get; private set;}

		public override string ToString () {
			return string.Format("[ProductPackageBundle: Product={0}, Quantity={1}]", Product, Quantity);
		}
	}
}
