using UnityEngine;

/// <summary>
/// Real-time package delivery modes, with the same values as GP_RTM_MessageType.
/// </summary>
public enum GP_RTM_PackageType{
		RELIABLE = 0,
		UNRELIABLE = 1
}
