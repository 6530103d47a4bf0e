/*
 * Clicking this collider hides its parent screen, then reactivates the start button and every
 * PlayVideoButton-tagged object collected at Awake.
 */
using UnityEngine;

public class CloseMovieButton : MonoBehaviour
{
	public GameObject startButton;
	private GameObject playerScreen;
	public GameObject[] playButtons;
	
	void Awake()
	{
		// Collected here because FindGameObjectsWithTag skips inactive objects, so searching after
		// the buttons are hidden would miss them.
		playButtons = GameObject.FindGameObjectsWithTag("PlayVideoButton");	
	}
	
	void OnMouseDown()
	{
		foreach (GameObject playbutton in playButtons)
		{
			    playbutton.SetActive(true);	
		}
		playerScreen = transform.parent.gameObject;
		playerScreen.SetActive(false);
		startButton.SetActive(true);
	}
}
