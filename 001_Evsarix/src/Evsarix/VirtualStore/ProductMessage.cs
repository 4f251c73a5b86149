/*
 * Adds the product and quantity delivered with a store message to the general Message fields. The
 * message text is not stored: both GetText overloads call getText on the native object looked up
 * by ObjectId, so each call crosses into Java. The second overload forwards a default string to
 * that call.
 */
using System.Collections;

namespace Evsarix.VirtualStore {
	public class ProductMessage : Message {
		public Product Product {get;private set;}
		public int Quantity {get;private set;}

		public ProductMessage(string objectId, string source, Hashtable cargo, Attachment attachment, Product product, int quantity) : base(objectId, source, cargo, attachment) {
			Product = product;
			Quantity = quantity;
		}

		public string GetText() {
			return ReferenceManager.INSTANCE.GetNativeObject (ObjectId).Call<string>("getText");
		}

		public string GetText(string defaultString) {
			return ReferenceManager.INSTANCE.GetNativeObject (ObjectId).Call<string>("getText", defaultString);
		}

		public override string ToString ()
		{
			return string.Format ("[ProductMessage: Product={0}, Quantity={1}]", Product, Quantity) + "\n  [base]" + base.ToString();
		}
	}
}
