using UnityEngine;

public class CheckForGameOver : MonoBehaviour 
{
	public float CollisionDuration;
	public float TimeToGameOver = 5;
	public bool IsGameOver = false;

	void OnCollisionStay (Collision collision)
	{
		// Contact time only accumulates and nothing here resets it, so separate contacts add up to
		// the limit.
		CollisionDuration = CollisionDuration + Time.deltaTime;
		if (CollisionDuration >= TimeToGameOver){
			// Reloading the scene discards this object, so setting the flag afterwards has no
			// lasting effect.
			Application.LoadLevel(Application.loadedLevel);
			IsGameOver = true;
			Debug.Log("GameOver!");
		}
	}
}
