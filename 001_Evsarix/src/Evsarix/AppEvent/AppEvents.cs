using System.Collections;

namespace Evsarix.AppEvent
{
	/// <summary>
	/// Reports app events to the native side, which runs the actions bound to each event (a
	/// takeover, a banner, ...); events the app handles itself come back to IAppEventCallback.
	/// </summary>
	public class AppEvents
	{
		const string AppEventsBridgeClass = "evsarix.unity.androidbridge.appevent.AppEventsBridge";

		public static void Report (string eventName)
		{
			Report (eventName, null);
		}

		public static void Report (string eventName, Hashtable args)
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (AppEventsBridgeClass).CallStatic ("report", eventName, args == null ? "{}" : MiniJSON.jsonEncode (args));
		}
	}
}
