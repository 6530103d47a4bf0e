/*
 * Music shuffle modes in which Default is 0, distinct from Off at 1.
 */
using UnityEngine;

public enum MP_MusicShuffleMode {
	Default,
	Off,
	Songs,
	Albums
}
