using UnityEngine;

/// <summary>
/// A controller for Flurry, which is a stats service tool.
/// </summary>
public class FlurryController {

	public static bool enabled = true;

	public static void LogEvent(string eventName) {
	}

	public static void LogEvent(string eventName, string key, string param) {
	}

}
