/*
 * Wraps a virtual good held on the native side (an item sold in the native store).
 */
using Evsarix.Bridge;

namespace Evsarix.Virtualgood
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.virtualgood.VirtualGood")]
    public class VirtualGood : BridgeObject
    {
        protected VirtualGood(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
