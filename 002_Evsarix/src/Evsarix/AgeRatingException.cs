/*
 * Age rating error deriving directly from EvsarixException, built from a message or from the id of
 * a native object.
 */
using Evsarix.Bridge;

namespace Evsarix
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.AgeRatingException")]
    public class AgeRatingException : EvsarixException
    {
        public AgeRatingException(string msg)
            : base(msg)
        {
        }

        protected AgeRatingException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
