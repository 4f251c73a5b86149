// Stands in for the Flurry analytics plug-in: each event the game logs is printed and recorded here, as the service would record it
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAnalytics
{
	static readonly List<string> s_Events = new List<string>();

	// What was recorded in this process, one line an event: its name, then its parameters.
	public static IList<string> recordedEvents { get { return s_Events.AsReadOnly(); } }

	public static void logEvent(string eventName)
	{
		logEvent(eventName, null);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string line = eventName;
		if (parameters != null) {
			foreach (KeyValuePair<string, string> p in parameters)
				line += " {" + p.Key + ": " + p.Value + "}";
		}
		s_Events.Add(line);
		Debug.Log("[Analytics] event: " + line);
	}
}
