/*
 * On Awake, instantiates the Resources prefab named by LoadLevel.selectedLevel and stores that
 * name in Win.currLevel.
 */
using UnityEngine;

public class LoadPuzzle : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
		GameObject levelPrefab = Resources.Load (LoadLevel.selectedLevel) as GameObject;
		Instantiate (levelPrefab);
		Win.currLevel = LoadLevel.selectedLevel;
	}
}
