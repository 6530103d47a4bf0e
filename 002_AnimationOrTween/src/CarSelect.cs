/*
 * On a click on this object's collider, sends a car_change/enter analytics event, opens the car
 * view and canvas, hides the buttons and plays the shared click sound.
 */
using UnityEngine;

public class CarSelect : MonoBehaviour
{
	public GameObject Canvas;

	public GameObject Buttons;

	public GameObject CarView;

	private void OnMouseDown()
	{
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("car_change");
		GoogleAnalytics.Client.SetEventAction("enter");
		GoogleAnalytics.Client.Send();
		CarView.SetActive(true);
		Canvas.SetActive(true);
		Buttons.SetActive(false);
		Object.FindObjectOfType<PlaySoundOnClick>().onClick();
	}
}
