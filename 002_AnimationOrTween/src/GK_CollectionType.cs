/*
 * Score collection scope with FRIENDS 0 and GLOBAL 1, the opposite order from GPCollectionType.
 */
using UnityEngine;

public enum GK_CollectionType {
	FRIENDS = 0,
	GLOBAL  = 1
}
