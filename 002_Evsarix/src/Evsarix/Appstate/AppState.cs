/*
 * Wraps a native app state: string values by key, kept on the device when saved, backed up to
 * and restored from the cloud by the requests backup() and restore() make.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix.Appstate
{
    /// <summary>
    /// JsonHelper maps this native class name to AppState when bridge JSON names it.
    /// </summary>
    [BridgeObjectInfo(NativeClass = "evsarix.android.appstate.AppState")]
    public class AppState : BridgeObject
    {
        private static string _bridgeClassName = "evsarix.bridge.appstate.AppStateBridge";

        /// <summary>
        /// JsonHelper reaches this protected constructor by reflection with the object's id.
        /// </summary>
        protected AppState(ObjectId objectId)
            : base(objectId)
        {
        }

        public void set(String key, String value)
        {
            JniHelper.CallStatic(_bridgeClassName, "set___void_String_String", GetObjectId(), key, value);
        }

        public String get(String key)
        {
            // Off Android JniHelper returns default values, so get gives null and containsKey
            // gives false.
            return JniHelper.CallStatic<String>(_bridgeClassName, "get___String_String", GetObjectId(), key);
        }

        public bool containsKey(String key)
        {
            return JniHelper.CallStatic<bool>(_bridgeClassName, "containsKey___boolean_String", GetObjectId(), key);
        }

        public void save()
        {
            // set only changes values on the native object. Call save after the set calls that
            // should be kept.
            JniHelper.CallStatic(_bridgeClassName, "save___void", GetObjectId());
        }

        public BackupAppStateRequest backup()
        {
            // The native side answers with the request as bridge JSON. Null or empty JSON, as off
            // Android, yields null rather than a request.
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "backup___BackupAppStateRequest", GetObjectId());
            return JsonHelper.Deserialize<BackupAppStateRequest>(result);
        }

        public RestoreAppStateRequest restore()
        {
            // The returned request does nothing until it is executed. Set its callback first, or
            // the result has no receiver.
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "restore___RestoreAppStateRequest", GetObjectId());
            return JsonHelper.Deserialize<RestoreAppStateRequest>(result);
        }
    }
}
