/*
 * Wraps the native view of a loaded banner ad: placed at a screen position, then shown.
 */
using Evsarix.Bridge;

namespace Evsarix.Bannerad
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.bannerad.BannerAdView")]
    public class BannerAdView : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.bannerad.BannerAdViewBridge";

        protected BannerAdView(ObjectId objectId)
            : base(objectId)
        {
        }

        public void setPosition(int x, int y)
        {
            JniHelper.CallStatic(_bridgeClassName, "setPosition___void_int_int", GetObjectId(), x, y);
        }

        public void show()
        {
            JniHelper.CallStatic(_bridgeClassName, "show___void", GetObjectId());
        }
    }
}
