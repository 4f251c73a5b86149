/*
 * Wraps a loaded takeover held on the native side, shown in the native side's own view.
 */
using Evsarix.Bridge;

namespace Evsarix.Takeover
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.takeover.TakeoverResponse")]
    public class TakeoverResponse : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.takeover.TakeoverResponseBridge";

        protected TakeoverResponse(ObjectId objectId)
            : base(objectId)
        {
        }

        public void showBuiltInView()
        {
            JniHelper.CallStatic(_bridgeClassName, "showBuiltInView___void", GetObjectId());
        }
    }
}
