using UnityEngine;

/// <summary>
/// Match data send modes; implicit numbering makes RELIABLE 0 and UNRELIABLE 1.
/// </summary>
public enum GK_MatchSendDataMode {
	RELIABLE,
	UNRELIABLE	
}
