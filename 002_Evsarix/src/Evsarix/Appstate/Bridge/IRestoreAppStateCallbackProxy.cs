/*
 * Receives IRestoreAppStateCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Appstate.Bridge
{
    /// <summary>
    /// CallbackCenter finds this proxy by its name and namespace derived from
    /// IRestoreAppStateCallback, so both must stay as they are for registration to work.
    /// </summary>
    public class IRestoreAppStateCallbackProxy : CallbackProxy<IRestoreAppStateCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.appstate.RestoreAppStateCallbackProxy";

        public IRestoreAppStateCallbackProxy()
            : base(sNativeClassName)
        {
        }

        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            // The method name must match exactly. Any other name is only logged.
            if (methodName.Equals("onRestoreAppState"))
            {
                DebugUtil.Log("Invoking IRestoreAppStateCallback.onRestoreAppState");
                try
                {
                    // There are six args: callback type, callback id, then keyspace, conflict,
                    // context and exception as JSON. A missing arg or a wrong type throws, and the
                    // catch below logs it.
                    onRestoreAppState((int) args[0], (int) args[1], (string) args[2], (string) args[3], (string) args[4], (string) args[5]);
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
            // The Java method is void, so nothing is returned.
            return null;
        }

        private void onRestoreAppState(int callbackType, int callbackId, string keyspace, string conflict, string callbackContext, string exception)
        {
            var _keyspace = JsonHelper.Deserialize<string>(keyspace);
            // The conflict travels as bridge object JSON and becomes an AppStateConflict wrapper,
            // or null when the JSON is null.
            var _conflict = JsonHelper.Deserialize<AppStateConflict>(conflict);
            var _callbackContext = JsonHelper.Deserialize<CallbackContext>(callbackContext);
            var _exception = JsonHelper.Deserialize<EvsarixException>(exception);
            // isFinal true removes an inline callback after this call, ending the restore
            // request's callback.
            CallbackCenter.InvokeCallback<IRestoreAppStateCallback>(callbackType, callbackId, delegate(IRestoreAppStateCallback instance) { instance.onRestoreAppState(_keyspace, _conflict, _callbackContext, _exception); }, true);
        }
    }
}
