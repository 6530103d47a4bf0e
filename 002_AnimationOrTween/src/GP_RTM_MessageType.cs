using UnityEngine;

/// <summary>
/// Real-time message delivery modes, with Reliable 0 and Unreliable 1 set explicitly.
/// </summary>
public enum GP_RTM_MessageType{
		Reliable = 0,
		Unreliable =1
}
