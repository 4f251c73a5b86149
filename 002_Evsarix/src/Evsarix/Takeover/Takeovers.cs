/*
 * The bridge generation's part of Takeovers: how many takeovers the native side holds for an app
 * event.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix.Takeover
{
    public partial class Takeovers
    {
        private static string _bridgeClassName = "evsarix.bridge.takeover.TakeoversBridge";

        public static TakeoverAvailability checkAvailability(String eventName)
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "checkAvailability___TakeoverAvailability_String", eventName);
            return JsonHelper.Deserialize<TakeoverAvailability>(result);
        }
    }
}
