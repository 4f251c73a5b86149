/*
 * Wraps a native request to restore an app state from the cloud. The callback set on it is told the
 * result once the request is executed.
 */
using Evsarix.Bridge;

namespace Evsarix.Appstate
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.appstate.RestoreAppStateRequest")]
    public class RestoreAppStateRequest : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.appstate.RestoreAppStateRequestBridge";

        protected RestoreAppStateRequest(ObjectId objectId)
            : base(objectId)
        {
        }

        public RestoreAppStateRequest setCallback(IRestoreAppStateCallback callback)
        {
            var callbackId = Singleton<CallbackCenter>.Instance.AddInlineCallback(callback);
            JniHelper.CallStatic(_bridgeClassName, "setCallback___void_RestoreAppStateCallback", GetObjectId(), callbackId);
            return this;
        }

        public void execute()
        {
            JniHelper.CallStatic(_bridgeClassName, "execute___void", GetObjectId());
        }
    }
}
