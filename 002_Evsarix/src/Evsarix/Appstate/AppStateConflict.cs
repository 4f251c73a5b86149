/*
 * Wraps the native conflict between a device's app state and the cloud copy a restore met.
 */
using Evsarix.Bridge;

namespace Evsarix.Appstate
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.appstate.AppStateConflict")]
    public class AppStateConflict : BridgeObject
    {
        protected AppStateConflict(ObjectId objectId)
            : base(objectId)
        {
        }
    }
}
