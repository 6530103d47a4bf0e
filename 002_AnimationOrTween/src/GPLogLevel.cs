using UnityEngine;

/// <summary>
/// Log levels with implicit values, running from VERBOSE 0 to ERROR 3.
/// </summary>
public enum GPLogLevel {
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}
