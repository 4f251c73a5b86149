/*
 * Receives IOpenPushNotificationCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Pushnotification.Bridge
{
    public class IOpenPushNotificationCallbackProxy : CallbackProxy<IOpenPushNotificationCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.pushnotification.OpenPushNotificationCallbackProxy";

        public IOpenPushNotificationCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// Only onOpenPushNotification is dispatched, and any other name is logged and dropped.
        /// Null is returned on every path, so the Java caller receives no object.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            if (methodName.Equals("onOpenPushNotification"))
            {
                DebugUtil.Log("Invoking IOpenPushNotificationCallback.onOpenPushNotification");
                try
                {
                    // Three arguments arrive: the callback type and id as boxed ints, then the
                    // notification data as JSON text. A bad cast or a short array is caught and
                    // logged, and nothing is dispatched.
                    onOpenPushNotification((int) args[0], (int) args[1], (string) args[2]);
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
            return null;
        }

        private void onOpenPushNotification(int callbackType, int callbackId, string data)
        {
            var _data = JsonHelper.Deserialize<JsonObject>(data);
            // The data is deserialized before dispatch. The last argument is false here, while the
            // register and unregister proxies pass true.
            CallbackCenter.InvokeCallback<IOpenPushNotificationCallback>(callbackType, callbackId, delegate(IOpenPushNotificationCallback instance) { instance.onOpenPushNotification(_data); }, false);
        }
    }
}
