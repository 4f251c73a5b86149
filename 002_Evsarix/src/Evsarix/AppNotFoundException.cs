/*
 * Error for an app that was not found, deriving straight from EvsarixException and built from a
 * message or a native object id.
 */
using Evsarix.Bridge;

namespace Evsarix
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.AppNotFoundException")]
    public class AppNotFoundException : EvsarixException
    {
        public AppNotFoundException(string msg)
            : base(msg)
        {
        }

        protected AppNotFoundException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
