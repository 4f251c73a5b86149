/*
 * Wraps the native context of an operation whose result a callback reports.
 */
using Evsarix.Bridge;

namespace Evsarix
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.CallbackContext")]
    public class CallbackContext : BridgeObject
    {
        protected CallbackContext(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
