/*
 * Base for access errors such as AccessBannedException and BadCredentialsException, built from a
 * message or from a native object id.
 */
using Evsarix.Bridge;

namespace Evsarix
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.AccessDeniedException")]
    public class AccessDeniedException : EvsarixException
    {
        public AccessDeniedException(string msg)
            : base(msg)
        {
        }

        protected AccessDeniedException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
