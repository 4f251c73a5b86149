/*
 * Banned-access error deriving from AccessDeniedException, so handlers for that type also catch
 * it; built from a message or native object id.
 */
using Evsarix.Bridge;

namespace Evsarix
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.AccessBannedException")]
    public class AccessBannedException : AccessDeniedException
    {
        public AccessBannedException(string msg)
            : base(msg)
        {
        }

        protected AccessBannedException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
