/*
 * Reports this checkpoint to the controller on the first trigger entry only.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	public CarSceneController controller;
	private bool activated;
	void OnTriggerEnter2D (Collider2D other)
	{
		if (!activated) {
			controller.UpdateCheckpoint (transform);
			activated = true;
		}
		
	}
}
