using UnityEngine;

/// <summary>
/// Date-time picker modes numbered 1 to 4, so zero is not a named mode.
/// </summary>
public enum IOSDateTimePickerMode {
	Time           = 1,
	Date           = 2,
	DateAndTime    = 3,
	CountdownTimer = 4
}
