/*
 * Base for banner ad errors, built either from a message or from the id of a native object.
 */
using Evsarix.Bridge;

namespace Evsarix.Bannerad
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.bannerad.BannerAdException")]
    public class BannerAdException : EvsarixException
    {
        public BannerAdException(string msg)
            : base(msg)
        {
        }

        protected BannerAdException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
