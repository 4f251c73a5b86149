/*
 * Registers this device for push notifications and unregisters it. Results come back through
 * IRegisterPushNotificationCallback and IUnregisterPushNotificationCallback.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix.Pushnotification
{
    public static class PushNotifications
    {
        private static string _bridgeClassName = "evsarix.bridge.pushnotification.PushNotificationsBridge";

        public static RegisterDeviceRequest registerDevice()
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "registerDevice___RegisterDeviceRequest");
            return JsonHelper.Deserialize<RegisterDeviceRequest>(result);
        }

        public static void unregisterDevice()
        {
            JniHelper.CallStatic(_bridgeClassName, "unregisterDevice___void");
        }

        /// <summary>The id of the current registration, or null when the device is not registered.</summary>
        public static String getRegistrationId()
        {
            return JniHelper.CallStatic<String>(_bridgeClassName, "getRegistrationId___String");
        }
    }
}
