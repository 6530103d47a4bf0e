using UnityEngine;

/// <summary>
/// Achievement kinds, with standard fixed at 0 and incremental fixed at 1.
/// </summary>
public enum GPAchievementType {
	TYPE_STANDARD    = 0,
	TYPE_INCREMENTAL = 1
}
