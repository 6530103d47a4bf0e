using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows its item: activates it and slides it up from distance below its place. Start is public so
/// PartsSceneController can replay it; Unity's own Start call right after activation is skipped
/// while the slide runs.
/// </summary>
public class SlideInFromBottom : MonoBehaviour {

	public float distance = 500f;
	public float duration = 0.5f;

	private bool placeKnown;
	private Vector3 place;
	private bool sliding;

	public void Start ()
	{
		if (sliding)
			return;
		if (!placeKnown)
		{
			place = transform.localPosition;
			placeKnown = true;
		}
		sliding = true;
		gameObject.SetActive(true);
		transform.localPosition = place - Vector3.up * distance;
		transform.DOLocalMoveY(place.y, duration).OnComplete(() => sliding = false);
	}

	void OnDisable ()
	{
		// Hidden by PartsSceneController.disable: the next Start slides it in again.
		sliding = false;
	}
}
