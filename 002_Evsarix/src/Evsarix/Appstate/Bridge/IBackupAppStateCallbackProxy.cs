/*
 * Receives IBackupAppStateCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Appstate.Bridge
{
    /// <summary>
    /// CallbackCenter finds this class by name (the interface's namespace plus ".Bridge." plus the
    /// interface name plus "Proxy") and creates it with the parameterless constructor. Renaming or
    /// moving it stops the proxy from being registered.
    /// </summary>
    public class IBackupAppStateCallbackProxy : CallbackProxy<IBackupAppStateCallback>
    {
        /// <summary>
        /// This is the Java interface AndroidJavaProxy implements. The native side calls through
        /// that interface.
        /// </summary>
        private static string sNativeClassName = "evsarix.bridge.appstate.BackupAppStateCallbackProxy";

        public IBackupAppStateCallbackProxy()
            : base(sNativeClassName)
        {
        }

        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            // Any other method name is logged and ignored.
            if (methodName.Equals("onBackupAppState"))
            {
                DebugUtil.Log("Invoking IBackupAppStateCallback.onBackupAppState");
                try
                {
                    // The args come in a fixed order: callback type, callback id, then keyspace,
                    // context and exception as JSON strings. A wrong count or cast throws, and the
                    // catch logs it instead of letting it reach the Java side.
                    onBackupAppState((int) args[0], (int) args[1], (string) args[2], (string) args[3], (string) args[4]);
                }
                catch (Exception e)
                {
                    DebugUtil.Log("Invocation error", e);
                }
            }
            else
            {
                DebugUtil.Log("Invocation error, no such method:" + methodName);
            }
            // null is returned because the callback method returns void.
            return null;
        }

        private void onBackupAppState(int callbackType, int callbackId, string keyspace, string callbackContext, string exception)
        {
            var _keyspace = JsonHelper.Deserialize<string>(keyspace);
            var _callbackContext = JsonHelper.Deserialize<CallbackContext>(callbackContext);
            var _exception = JsonHelper.Deserialize<EvsarixException>(exception);
            // With isFinal true an inline callback is released after this call, so the request's
            // callback gets one result.
            CallbackCenter.InvokeCallback<IBackupAppStateCallback>(callbackType, callbackId, delegate(IBackupAppStateCallback instance) { instance.onBackupAppState(_keyspace, _callbackContext, _exception); }, true);
        }
    }
}
