/*
 * Credentials error deriving from AccessDeniedException, so access-denied handlers catch it too;
 * built from a message or native object id.
 */
using Evsarix.Bridge;

namespace Evsarix
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.BadCredentialsException")]
    public class BadCredentialsException : AccessDeniedException
    {
        public BadCredentialsException(string msg)
            : base(msg)
        {
        }

        protected BadCredentialsException(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
