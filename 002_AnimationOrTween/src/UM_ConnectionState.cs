/*
 * Connection states with UNDEFINED as the zero default, then connecting, connected and
 * disconnected.
 */
using UnityEngine;

public enum UM_ConnectionState {
	UNDEFINED    = 0,
	CONNECTING   = 1,
	CONNECTED    = 2,
	DISCONNECTED = 3
}
