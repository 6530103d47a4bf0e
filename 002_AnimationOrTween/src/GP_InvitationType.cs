/*
 * Invitation kinds, with real-time fixed at 0 and turn-based fixed at 1.
 */
using UnityEngine;

public enum GP_InvitationType {
			INVITATION_TYPE_REAL_TIME =  0,
			INVITATION_TYPE_TURN_BASED = 1
}
