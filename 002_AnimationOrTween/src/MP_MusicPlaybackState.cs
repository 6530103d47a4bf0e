/*
 * Music playback states with implicit values from Stopped 0 through SeekingBackward 5.
 */
using UnityEngine;

public enum MP_MusicPlaybackState {
	Stopped,
	Playing,
	Paused,
	MPMInterrupted,
	SeekingForward,
	SeekingBackward
}
