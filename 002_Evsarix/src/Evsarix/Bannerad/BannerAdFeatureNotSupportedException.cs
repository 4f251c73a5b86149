/*
 * Banner ad error for an unsupported feature, caught by handlers of BannerAdException and built
 * from a message or a native object id.
 */
using Evsarix.Bridge;

namespace Evsarix.Bannerad
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.bannerad.BannerAdFeatureNotSupportedException")]
    public class BannerAdFeatureNotSupportedException : BannerAdException
    {
        public BannerAdFeatureNotSupportedException(string msg)
            : base(msg)
        {
        }

        protected BannerAdFeatureNotSupportedException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
