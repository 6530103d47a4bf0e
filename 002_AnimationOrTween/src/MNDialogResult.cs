/*
 * Dialog outcomes 0 to 5, with values identical to AndroidDialogResult.
 */
using UnityEngine;

public enum MNDialogResult {
	YES      = 0,
	NO       = 1,
	RATED    = 2,
	REMIND   = 3,
	DECLINED = 4,
	CLOSED   = 5
}
