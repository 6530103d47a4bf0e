/*
 * Direction and DisableCondition are signed, with -1 for reverse, 1 for forward and 0 for toggle
 * or no action. EnableCondition counts up from 0.
 */
using UnityEngine;

namespace AnimationOrTween {
public enum DisableCondition
{
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}

public enum EnableCondition
{
	DoNothing = 0,
	EnableThenPlay = 1,
	IgnoreDisabledState = 2,
}

public enum Direction
{
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}

}
