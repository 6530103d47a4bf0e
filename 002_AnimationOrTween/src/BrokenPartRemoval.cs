/*
 * Clicking a part whose sprite name contains "broken" removes it, unlocks dragging for the
 * matching wash item, and plays effects. Once every repair part is gone, the wash group is
 * revealed.
 */
using UnityEngine;

public class BrokenPartRemoval : MonoBehaviour {

	void OnMouseDown() {
		if (gameObject.GetComponent<SpriteRenderer>().sprite.name.Contains("broken")){
			gameObject.GetComponent<SpriteRenderer>().sprite = null;
			// The wash item at the same sibling index under the grandparent's second child becomes
			// draggable.
			transform.parent.parent.GetChild(1).GetChild(transform.GetSiblingIndex()).gameObject.GetComponent<WashDragController>().CanBeDragged = true;
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(false);
			transform.GetChild(1).GetComponent<ParticleSystem>().Play();
			++WashingController.Instance.RemovedRepairObjects;
			transform.parent.parent.gameObject.GetComponents<AudioSource>()[0].Play();
			if (WashingController.Instance.RemovedRepairObjects == WashingController.Instance.AllRepairObjects){
				transform.parent.parent.GetChild(1).gameObject.SetActive(true);
			}
			// Removes only this component, so a second click does nothing.
			Destroy(this);
		}
	}
}
