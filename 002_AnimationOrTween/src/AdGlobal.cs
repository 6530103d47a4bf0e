/*
 * Writes prefixed ad messages to the Unity log while logging is enabled, which it is by default.
 */
using UnityEngine;

public static class AdGlobal {
	public static bool loggingEnabled {
		get {
			return _loggingEnabled;
		}
	}
	static bool _loggingEnabled = true;

	public static void AdLog(string message) {
		if(_loggingEnabled) {
			Debug.Log("AD_MSG : " + message);
		}
	}
}
