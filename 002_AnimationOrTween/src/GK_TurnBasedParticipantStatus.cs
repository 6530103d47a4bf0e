using UnityEngine;

/// <summary>
/// Turn-based participant statuses, from Unknown at zero up to Done at 5.
/// </summary>
public enum GK_TurnBasedParticipantStatus {
	Unknown       = 0,
	Invited       = 1,
	Declined      = 2,
	Matching      = 3,
	Active        = 4,
	Done          = 5
}
