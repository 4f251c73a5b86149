/*
 * Wraps a native device identifier; its string form is the identifier's value.
 */
using Evsarix.Bridge;

namespace Evsarix
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.DeviceIdentifier")]
    public class DeviceIdentifier : BridgeObject
    {
        protected DeviceIdentifier(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
