// Stands in for the Evsarix SDK A's store bridge (virtualstore.VirtualStoreBridge): the app's catalogue, and billing that takes no payment
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace StandIns.EvsarixA
{
	/// <summary>
	/// The catalogue holds the packages the app sells (as set up for it on the store's side, see
	/// PlatformA.Sell). No payment can be made on this machine: every purchase fails, restore and
	/// the subscription check find nothing bought.
	/// </summary>
	public class VirtualStoreBridge
	{
		const string PurchaseStatusProxy = PlatformA.Bridge + "virtualstore.ProductPurchaseStatusCallbackCallbackProxy";
		const string StoreProxy = PlatformA.Bridge + "virtualstore.VirtualStoreCallbackProxy";
		const string SubscriptionProxy = PlatformA.Bridge + "virtualstore.SubscriptionStatusCallbackProxy";
		const string ProductMessageProxy = PlatformA.Bridge + "virtualstore.ProductEvsarixMessageCallbackProxy";

		class Package
		{
			public string PackageId, Name, Price, ProductId;
			public int Quantity;
		}

		readonly List<Package> packages = new List<Package>();

		internal void Sell(string packageId, string price, string productId, int quantity)
		{
			packages.RemoveAll(p => p.PackageId == packageId);
			packages.Add(new Package { PackageId = packageId, Name = quantity + " " + productId, Price = price, ProductId = productId, Quantity = quantity });
		}

		public void purchaseWithPackageId(string packageId)
		{
			Purchase(packages.FirstOrDefault(p => p.PackageId == packageId), packageId);
		}

		public void purchaseWithProductPackage(string objectId)
		{
			Package package = PlatformA.Objects.Get<Package>(objectId);
			Purchase(package, package == null ? null : package.PackageId);
		}

		public void restore()
		{
			PlatformA.Log("restore: nothing was bought on this machine");
			PlatformA.Callback(PurchaseStatusProxy, "onProductRestoreComplete", new Hashtable { { "productPackages", new ArrayList() } });
		}

		public void queryProductPackages(string packageIdsJson)
		{
			ArrayList ids = MiniJSON.jsonDecode(packageIdsJson) as ArrayList ?? new ArrayList();
			var found = new ArrayList();
			foreach (Package package in packages.Where(p => ids.Count == 0 || ids.Contains(p.PackageId)))
				found.Add(ToTable(package));
			PlatformA.Callback(StoreProxy, "onProductPackagesQueryComplete", new Hashtable { { "productPackages", found } });
		}

		public void queryProducts(string productIdsJson)
		{
			ArrayList ids = MiniJSON.jsonDecode(productIdsJson) as ArrayList ?? new ArrayList();
			var found = new ArrayList();
			foreach (string productId in packages.Select(p => p.ProductId).Distinct().Where(id => ids.Count == 0 || ids.Contains(id)))
				found.Add(Product(productId));
			PlatformA.Callback(StoreProxy, "onProductsQueryComplete", new Hashtable { { "products", found } });
		}

		public void checkSubscriptions()
		{
			PlatformA.Callback(SubscriptionProxy, "onSubscriptionCheckComplete", new Hashtable { { "productPackages", new ArrayList() } });
		}

		internal void DeliverProductMessage(string productId, int quantity, string text)
		{
			var productMessage = new Hashtable {
				{ "objectId", PlatformA.Objects.Hold(new NativeText(text)) },
				{ "quantity", quantity },
				{ "source", "store" },
				{ "cargo", new Hashtable() },
				{ "attachment", null },
				{ "product", Product(productId) },
			};
			PlatformA.Callback(ProductMessageProxy, "onProductMessageReceive", new Hashtable { { "productMessage", productMessage } });
		}

		void Purchase(Package package, string packageId)
		{
			Hashtable exception;
			Hashtable packageTable;
			if (package == null) {
				PlatformA.Log("purchase " + packageId + ": no such package");
				packageTable = new Hashtable { { "packageId", packageId }, { "productPackageBundles", new ArrayList() } };
				exception = new Hashtable { { "type", "VirtualStoreProductPacakgeNotFoundException" }, { "message", "no package " + packageId } };
			} else {
				PlatformA.Log("purchase " + packageId + ": no payment can be made on this machine");
				packageTable = ToTable(package);
				exception = new Hashtable { { "type", "VirtualStoreIapPaymentNotAllowException" }, { "message", "no payment service on this machine" } };
			}
			PlatformA.Callback(PurchaseStatusProxy, "onProductPurchaseFail", new Hashtable { { "productPackage", packageTable }, { "virtualStoreException", exception } });
		}

		Hashtable ToTable(Package package)
		{
			return new Hashtable {
				{ "packageId", package.PackageId },
				{ "name", package.Name },
				{ "description", package.Name },
				{ "isPromotion", false },
				{ "image", null },
				{ "cargo", new Hashtable() },
				{ "productPackageBundles", new ArrayList { new Hashtable { { "product", Product(package.ProductId) }, { "quantity", package.Quantity } } } },
				{ "price", package.Price },
				{ "appStoreInfo", new Hashtable { { "objectId", PlatformA.Objects.Hold(new Hashtable { { "sku", package.PackageId } }) } } },
				{ "objectId", PlatformA.Objects.Hold(package) },
			};
		}

		Hashtable Product(string productId)
		{
			return new Hashtable {
				{ "image", null },
				{ "productId", productId },
				{ "name", productId },
				{ "description", productId },
				{ "cargo", new Hashtable() },
				{ "productType", "Consumable" },
				{ "objectId", PlatformA.Objects.Hold(new Hashtable { { "productId", productId } }) },
			};
		}
	}
}
