/*
 * Windows Phone 8 dialog outcomes 0 to 4, with the same values as IOSDialogResult.
 */
using UnityEngine;

public enum WP8DialogResult {
	YES      = 0,
	NO       = 1,
	RATED    = 2,
	REMIND   = 3,
	DECLINED = 4
}
