using UnityEngine;

/// <summary>
/// Game request kinds numbered from 1, gift 1 and wish 2, so zero is unnamed.
/// </summary>
public enum GPGameRequestType {
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}
