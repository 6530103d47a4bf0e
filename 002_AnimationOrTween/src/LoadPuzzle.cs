using UnityEngine;

public class LoadPuzzle : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
		// Requires LoadLevel.Load to have set selectedLevel before this scene loads.
		GameObject loadLevel = Resources.Load (LoadLevel.selectedLevel) as GameObject;
		Instantiate (loadLevel);
		Win.currLevel = LoadLevel.selectedLevel;
	}
}
