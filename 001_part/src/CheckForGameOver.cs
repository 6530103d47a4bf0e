/*
 * Reloads the current scene once a collision has lasted TimeToGameOver seconds without a break,
 * and leaving contact resets the timer.
 */
using UnityEngine;

public class CheckForGameOver : MonoBehaviour 
{
	public float CollisionDuration;
	public float TimeToGameOver = 5;
	public bool IsGameOver = false;

	void OnCollisionStay (Collision collision)
	{
		CollisionDuration = CollisionDuration + Time.deltaTime;
		if (CollisionDuration >= TimeToGameOver){
			Application.LoadLevel(Application.loadedLevel);
			IsGameOver = true;
			Debug.Log("GameOver!");
		}
	}

	void OnCollisionExit (Collision collision)
	{
		CollisionDuration = 0;
	}
}
