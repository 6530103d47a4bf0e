/*
 * Music repeat modes in which Default is 0, distinct from None at 1.
 */
using UnityEngine;

public enum MP_MusicRepeatMode {
	Default,
	None,
	One,
	All
}
