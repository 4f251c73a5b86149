/*
 * Wraps a native banner ads object by its id and adds no members of its own.
 */
using Evsarix.Bridge;

namespace Evsarix.Bannerad
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.bannerad.BannerAds")]
    public class BannerAds : BridgeObject
    {
        protected BannerAds(ObjectId objectId)
            : base(objectId)
        {
        }

    }
}
