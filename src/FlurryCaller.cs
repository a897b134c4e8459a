using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Analytics bridge. No analytics SDK is in the project, so each event is written to the log.
/// </summary>
public static class FlurryCaller {

	public static void FlurryLogEvent(string eventName, bool isTimed = false) {
		Debug.Log("Flurry event: " + eventName);
	}

	public static void FlurryLogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed = false) {
		string logged = "Flurry event: " + eventName;
		foreach (KeyValuePair<string, string> parameter in parameters) {
			logged += " | " + parameter.Key + " = " + parameter.Value;
		}
		Debug.Log(logged);
	}
}
