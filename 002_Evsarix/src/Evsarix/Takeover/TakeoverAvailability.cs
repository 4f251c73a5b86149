/*
 * Wraps the native answer to a takeover availability check: how many takeovers are available for
 * the event, and whether that count is exact.
 */
using Evsarix.Bridge;

namespace Evsarix.Takeover
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.takeover.TakeoverAvailability")]
    public class TakeoverAvailability : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.takeover.TakeoverAvailabilityBridge";

        protected TakeoverAvailability(ObjectId objectId)
            : base(objectId)
        {
        }

        public int getAvailableCount()
        {
            return JniHelper.CallStatic<int>(_bridgeClassName, "getAvailableCount___int", GetObjectId());
        }

        public bool isPrecise()
        {
            return JniHelper.CallStatic<bool>(_bridgeClassName, "isPrecise___boolean", GetObjectId());
        }
    }
}
