using UnityEngine;

/// <summary>
/// Dialog outcomes 0 to 4, the same values as MNDialogResult without CLOSED.
/// </summary>
public enum IOSDialogResult {
	YES      = 0,
	NO       = 1,
	RATED    = 2,
	REMIND   = 3,
	DECLINED = 4         
}
