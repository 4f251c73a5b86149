/*
 * Wraps the native acknowledgment that a virtual item bundle message was received.
 */
using Evsarix.Bridge;

namespace Evsarix.Messaging
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.messaging.VirtualItemBundleAcknowledgment")]
    public class VirtualItemBundleAcknowledgment : BridgeObject
    {
        protected VirtualItemBundleAcknowledgment(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
