/*
 * Scales each direct child's RectTransform x and y by the parent's Rescaler multiplier, 0.05
 * seconds after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContentRescaler : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		StartCoroutine (wait ());
	}
	
	IEnumerator wait(){
		yield return new WaitForSeconds (0.05f);
		// The parent must carry a Rescaler, or this read throws.
		float multp = transform.parent.gameObject.GetComponent<Rescaler> ().multp;

		for (int a = 0; a < this.transform.childCount; a++) {
			// Example: multp 2 turns scale (0.5, 1, 3) into (1, 2, 1), because z is set to 1
			// rather than multiplied.
			this.transform.GetChild (a).gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (this.transform.GetChild (a).gameObject.GetComponent<RectTransform> ().localScale.x * multp, this.transform.GetChild (a).gameObject.GetComponent<RectTransform> ().localScale.y * multp, 1);
		}
	}

}
