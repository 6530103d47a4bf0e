/*
 * Product kinds numbered implicitly, with Consumable at 0 and Durable at 1.
 */
using UnityEngine;

public enum WP8PurchaseProductType {
	Consumable,
	Durable
}
