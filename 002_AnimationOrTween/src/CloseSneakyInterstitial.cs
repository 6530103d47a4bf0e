/*
 * Clicking this object destroys its parent, and with it every sibling.
 */
using UnityEngine;

public class CloseSneakyInterstitial : MonoBehaviour {

	void OnMouseDown() {
		Destroy(transform.parent.gameObject);
	}
}
