/*
 * Reports app events to the native side, which answers each with what it holds for the event
 * (a banner ad, a takeover, a page such as customer support) through the registered callbacks.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix.Appevent
{
    public static class AppEvents
    {
        private static string _bridgeClassName = "evsarix.bridge.appevent.AppEventsBridge";

        public static AppEventReportRequest report(String eventName)
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "report___AppEventReportRequest_String", eventName);
            return JsonHelper.Deserialize<AppEventReportRequest>(result);
        }
    }
}
