/*
 * Purchase result codes in which SUCCSES 0 and PURCHASED 3 are separate members.
 */
using UnityEngine;

public enum WP8PurchaseCodes {
	SUCCSES   = 0,
	CANCELED  = 1,
	ERROR     = 2,
	PURCHASED = 3
}
