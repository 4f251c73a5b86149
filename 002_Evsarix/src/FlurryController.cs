using UnityEngine;

/// <summary>
/// A controller for Flurry, which is a stats service tool.
/// </summary>
public class FlurryController {

	public static bool enabled = true;

	public static void LogEvent(string eventName) {
		if (enabled) {
			FlurryAnalytics.logEvent(eventName);
		}
	}

	public static void LogEvent(string eventName, string key, string param) {
		if (enabled) {
			FlurryAnalytics.logEvent(eventName, new System.Collections.Generic.Dictionary<string, string> { { key, param } });
		}
	}

}
