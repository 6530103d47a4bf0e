/*
 * Event arguments carrying a string payload for a finished reward video.
 */
using UnityEngine;

public class RewardVidData : System.EventArgs {
	public RewardVidData(string data) {
		rewData = data;
	}

	public string rewData {
		get; private set;
	}
}
