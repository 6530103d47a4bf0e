/*
 * Ad placement numbered implicitly, with TOP at 0 and BOTTOM at 1.
 */
using UnityEngine;

public enum iAdGravity {
	TOP,
	BOTTOM
}
