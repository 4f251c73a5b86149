/*
 * Receives IRegisterPushNotificationCallback calls from the Android side: the callback type and id, then
 * one JSON string per parameter, deserialized and handed to CallbackCenter. Errors are logged.
 */
using System;
using UnityEngine;
using Evsarix.Bridge;

namespace Evsarix.Pushnotification.Bridge
{
    public class IRegisterPushNotificationCallbackProxy : CallbackProxy<IRegisterPushNotificationCallback>
    {
        private static string sNativeClassName = "evsarix.bridge.pushnotification.RegisterPushNotificationCallbackProxy";

        public IRegisterPushNotificationCallbackProxy()
            : base(sNativeClassName)
        {
        }

        /// <summary>
        /// Only onRegisterPushNotification is dispatched. Other names are logged, and every path
        /// returns null to the Java caller.
        /// </summary>
        public override AndroidJavaObject Invoke(string methodName, object[] args)
        {
            if (methodName.Equals("onRegisterPushNotification"))
            {
                DebugUtil.Log("Invoking IRegisterPushNotificationCallback.onRegisterPushNotification");
                try
                {
                    // Five arguments arrive: the callback type and id as boxed ints, then JSON for
                    // the registration id, the provider and the exception. Any cast, index or
                    // deserialization failure is caught here and only logged, so the listener
                    // never hears of it.
                    onRegisterPushNotification((int) args[0], (int) args[1], (string) args[2], (string) args[3], (string) args[4]);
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

        private void onRegisterPushNotification(int callbackType, int callbackId, string registrationId, string provider, string exception)
        {
            // Even the plain registration id arrives as JSON and goes through JsonHelper. The
            // provider becomes a PushNotificationServiceProvider, whose only member,
            // GoogleCloudMessaging, has the value 0.
            var _registrationId = JsonHelper.Deserialize<string>(registrationId);
            var _provider = JsonHelper.Deserialize<PushNotificationServiceProvider>(provider);
            var _exception = JsonHelper.Deserialize<EvsarixException>(exception);
            // All three values reach the listener in one call, in interface order. The trailing
            // true matches the unregister proxy.
            CallbackCenter.InvokeCallback<IRegisterPushNotificationCallback>(callbackType, callbackId, delegate(IRegisterPushNotificationCallback instance) { instance.onRegisterPushNotification(_registrationId, _provider, _exception); }, true);
        }
    }
}
