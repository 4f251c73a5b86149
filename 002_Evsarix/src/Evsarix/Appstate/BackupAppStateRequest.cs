/*
 * Wraps a native request to back up an app state to the cloud. The callback set on it is told the
 * result once the request is executed.
 */
using Evsarix.Bridge;

namespace Evsarix.Appstate
{
    [BridgeObjectInfo(NativeClass = "evsarix.android.appstate.BackupAppStateRequest")]
    public class BackupAppStateRequest : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.appstate.BackupAppStateRequestBridge";

        protected BackupAppStateRequest(ObjectId objectId)
            : base(objectId)
        {
        }

        public BackupAppStateRequest setCallback(IBackupAppStateCallback callback)
        {
            var callbackId = Singleton<CallbackCenter>.Instance.AddInlineCallback(callback);
            JniHelper.CallStatic(_bridgeClassName, "setCallback___void_BackupAppStateCallback", GetObjectId(), callbackId);
            return this;
        }

        public void execute()
        {
            JniHelper.CallStatic(_bridgeClassName, "execute___void", GetObjectId());
        }
    }
}
