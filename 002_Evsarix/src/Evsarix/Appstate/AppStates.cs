/*
 * Opens app states kept by the native side: one per keyspace (a root key), plus the default one.
 */
using System;
using Evsarix.Bridge;

namespace Evsarix.Appstate
{
    public static class AppStates
    {
        private static string _bridgeClassName = "evsarix.bridge.appstate.AppStatesBridge";

        public static AppState getAppState(String keyspace)
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getAppState___AppState_String", keyspace);
            return JsonHelper.Deserialize<AppState>(result);
        }

        public static AppState getDefaultAppState()
        {
            var result = JniHelper.CallStatic<String>(_bridgeClassName, "getDefaultAppState___AppState");
            return JsonHelper.Deserialize<AppState>(result);
        }
    }
}
