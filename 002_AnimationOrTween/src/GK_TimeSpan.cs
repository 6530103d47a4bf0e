using UnityEngine;

/// <summary>
/// Time span values declared widest first but numbered TODAY 0 up to ALL_TIME 2.
/// </summary>
public enum GK_TimeSpan {
	ALL_TIME = 2,
	WEEK     = 1,
	TODAY    = 0
}
