/*
 * Chartboost level-type categories are numbered from 1, not 0. Status-bar handling modes are
 * numbered 0 to 2.
 */
using UnityEngine;

namespace ChartboostSDK {
	#region Level Type
	
	public enum CBLevelType {
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5,
	}
	
	#endregion
	#region Status Bar Behavior
	
	public enum CBStatusBarBehavior {
		Ignore = 0,
		RespectButtons = 1,
		Respect = 2
	}
	
	#endregion
}
