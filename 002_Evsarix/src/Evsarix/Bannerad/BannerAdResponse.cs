/*
 * Wraps a loaded banner ad held on the native side; its view is what gets placed and shown.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix.Bannerad
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.bannerad.BannerAdResponse")]
    public class BannerAdResponse : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.bannerad.BannerAdResponseBridge";

        protected BannerAdResponse(ObjectId objectId)
            : base(objectId)
        {
        }

        public BannerAdView getBannerAdView()
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getBannerAdView___BannerAdView", GetObjectId());
            return JsonHelper.Deserialize<BannerAdView>(result);
        }
    }
}
