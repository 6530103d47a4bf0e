using UnityEngine;

/// <summary>
/// Collection scope with GLOBAL 0 and FRIENDS 1, the reverse of GK_CollectionType.
/// </summary>
public enum GPCollectionType {
	GLOBAL  = 0,
	FRIENDS = 1
}
