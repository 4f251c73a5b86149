/*
 * Banner ad loading error, caught by BannerAdException handlers and built from a message or a
 * native object id.
 */
using Evsarix.Bridge;

namespace Evsarix.Bannerad
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.bannerad.BannerAdLoadingException")]
    public class BannerAdLoadingException : BannerAdException
    {
        public BannerAdLoadingException(string msg)
            : base(msg)
        {
        }

        protected BannerAdLoadingException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
