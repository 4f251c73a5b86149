// Stands in for the Evsarix bridge's virtual goods and virtual item bundle messages on the Android side.
namespace StandIns.EvsarixB
{
	public class VirtualGoodObject : NativeObject
	{
		public string Id;

		public VirtualGoodObject(string id, string name)
			: base("evsarix.android.virtualgood.VirtualGood", "VirtualGood{id=" + id + ", name=" + name + "}")
		{
			Id = id;
		}
	}

	public class VirtualItemBundleObject : NativeObject
	{
		public VirtualItemBundleObject(string itemId, int quantity)
			: base("evsarix.android.messaging.VirtualItemBundle", "VirtualItemBundle{" + itemId + " x" + quantity + "}")
		{
			Data = "{" + PlatformB.Text(itemId) + ":" + quantity + "}";
		}
	}

	public class VirtualItemBundleMessageBridge
	{
		public string getVirtualItemBundle___VirtualItemBundle(int id)
		{
			return PlatformB.Ref((NativeObject) PlatformB.Get<NativeObject>(id).Data);
		}
	}

	public class VirtualItemBundleBridge
	{
		public string getVirtualItemAndQuantities___Map(int id)
		{
			return (string) PlatformB.Get<NativeObject>(id).Data;
		}
	}
}
