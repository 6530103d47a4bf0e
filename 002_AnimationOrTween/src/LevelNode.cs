/*
 * setLocked disables this level button's clicks, shows the locked sprite and hides its stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNode : MonoBehaviour {
	public Image image;
	public GameObject stars;
	public Sprite lockedImg;
	public Button button;

	public void setLocked () {
		button.enabled = false;
		image.sprite = lockedImg;
		stars.SetActive (false);
	}
}
