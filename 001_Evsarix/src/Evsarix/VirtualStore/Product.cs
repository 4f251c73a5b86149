/*
 * Immutable product record tied to its native object by ObjectId: image location, product id,
 * name, description, cargo table and ProductType. ToString lists every field, and the cargo shows
 * as the Hashtable's type name rather than JSON.
 */
using System;
using System.Collections;

namespace Evsarix.VirtualStore {
	public class Product : BridgedObject {
		public Product(Uri image, string productId, string name, string description, Hashtable cargo, ProductType productType, string objectId) : base(objectId) {
			Image = image;
			ProductId = productId;
			Name = name;
			Description = description;
			Cargo = cargo;
			ProductType = productType;
		}

		public Uri Image {get;private set;}
		public string ProductId {get;private set;}
		public string Name {get;private set;}
		public string Description {get;private set;}
		public Hashtable Cargo {get;private set;}
		public ProductType ProductType {get;private set;}

		public override string ToString () {
			return string.Format("[Product: Image={0}, ProductId={1}, Name={2}, Description={3}, Cargo={4}, ProductType={5}]", Image, ProductId, Name, Description, Cargo, ProductType);
		}
	}
}
