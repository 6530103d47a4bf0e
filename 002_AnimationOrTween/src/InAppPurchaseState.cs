/*
 * Purchase transaction states with implicit values from Purchased 0 to Restored 3.
 */
using UnityEngine;

public enum InAppPurchaseState {
	Purchased,
	Failed,
	Deferred,
	Restored
}
