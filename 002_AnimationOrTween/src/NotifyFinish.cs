/*
 * Any trigger entry shows the win screen and resets the car rotation after delay seconds, once per
 * entry.
 */
using UnityEngine;
using System.Collections;

public class NotifyFinish : MonoBehaviour {

	public CarSceneController controller;
	public float delay = 0.5f;

	void OnTriggerEnter2D (Collider2D other) {
		StartCoroutine (ShowWinWithDelay (delay));
	}

	IEnumerator ShowWinWithDelay(float delay) {
		yield return new WaitForSeconds(delay);
		controller.showWin ();
		controller.ResetCarRotation ();
	}
}
