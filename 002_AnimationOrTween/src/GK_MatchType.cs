using UnityEngine;

/// <summary>
/// Match kinds, with turn-based 0 and real-time 1 fixed for integer conversion.
/// </summary>
public enum GK_MatchType {
	TurnBased = 0,
	RealTime  = 1
}
