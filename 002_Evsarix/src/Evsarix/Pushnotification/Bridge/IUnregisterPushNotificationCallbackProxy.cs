/*
 * Receives IUnregisterPushNotificationCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Pushnotification.Bridge
{
    public class IUnregisterPushNotificationCallbackProxy : CallbackProxy<IUnregisterPushNotificationCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.pushnotification.UnregisterPushNotificationCallbackProxy";

        public IUnregisterPushNotificationCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// Only onUnregisterPushNotification is dispatched. Any other name is logged, and null is
        /// returned to the Java caller on every path.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            if (methodName.Equals("onUnregisterPushNotification"))
            {
                DebugUtil.Log("Invoking IUnregisterPushNotificationCallback.onUnregisterPushNotification");
                try
                {
                    // The argument shape is the same as in the register proxy: the callback type
                    // and id as boxed ints, then JSON for the former registration id, the provider
                    // and the exception. Failures are caught and logged, and no callback runs.
                    onUnregisterPushNotification((int) args[0], (int) args[1], (string) args[2], (string) args[3], (string) args[4]);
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

        private void onUnregisterPushNotification(int callbackType, int callbackId, string registrationId, string provider, string exception)
        {
            // Each value is deserialized before dispatch, so one bad argument drops the whole
            // callback. The provider maps onto PushNotificationServiceProvider, where
            // GoogleCloudMessaging is 0.
            var _registrationId = JsonHelper.Deserialize<string>(registrationId);
            var _provider = JsonHelper.Deserialize<PushNotificationServiceProvider>(provider);
            var _exception = JsonHelper.Deserialize<EvsarixException>(exception);
            // The three values go to the listener together, in interface order, with the trailing
            // true that the register proxy also passes.
            CallbackCenter.InvokeCallback<IUnregisterPushNotificationCallback>(callbackType, callbackId, delegate(IUnregisterPushNotificationCallback instance) { instance.onUnregisterPushNotification(_registrationId, _provider, _exception); }, true);
        }
    }
}
