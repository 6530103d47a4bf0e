/*
 * Adds up how long this car stays in contact with something; after TimeToGameOver seconds of
 * contact it sends an analytics event and asks the controller to fix the car.
 */
using UnityEngine;

public class RacingGameOverCheck2D : MonoBehaviour {

	public float CollisionDuration;
	public int carId;
	private float prevTime;

	private CarSceneController controller;

	public float TimeToGameOver = 5f;

	// Use this for initialization
	void Start () {
		prevTime = Time.time;
		if (GameObject.FindGameObjectWithTag ("controller") != null) {
			controller = GameObject.FindGameObjectWithTag ("controller").GetComponent<CarSceneController> ();
		}
	}

	void OnCollisionStay2D (Collision2D collision)
	{
		if (controller != null) {
			// A gap of over a second since the last contact frame starts a new count, so separate
			// bumps do not add up.
			if (Time.time - prevTime > 1)
				CollisionDuration = 0;
			
			prevTime = Time.time;
			CollisionDuration += Time.deltaTime;
			
			if (CollisionDuration >= TimeToGameOver) {
				CollisionDuration = 0;
				GoogleAnalytics.Client.CreateHit (GoogleAnalyticsHitType.EVENT);
				GoogleAnalytics.Client.SetEventCategory ("level");
				GoogleAnalytics.Client.SetEventAction ("car_flipped_over");
				GoogleAnalytics.Client.SetEventLabel (Application.loadedLevelName);
				GoogleAnalytics.Client.Send ();
				controller.FixCar ();
			}
		}
	}
}
