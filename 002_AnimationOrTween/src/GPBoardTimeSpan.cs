using UnityEngine;

/// <summary>
/// Time span values that match GK_TimeSpan: TODAY 0, WEEK 1, ALL_TIME 2.
/// </summary>
public enum GPBoardTimeSpan {
	ALL_TIME = 2,
	WEEK     = 1,
	TODAY    = 0	
}
