/*
 * The identifiers the native side keeps for this installation.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix
{
    public static class DeviceIdentifiers
    {
        private static string _bridgeClassName = "evsarix.bridge.DeviceIdentifiersBridge";

        public static DeviceIdentifier getInstallationId()
        {
            // Called with no object id, since there is no wrapper yet to name one. The native side
            // answers with a JSON string, which JsonHelper turns into the DeviceIdentifier
            // wrapper.
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getInstallationId___DeviceIdentifier");
            return JsonHelper.Deserialize<DeviceIdentifier>(result);
        }
    }
}
