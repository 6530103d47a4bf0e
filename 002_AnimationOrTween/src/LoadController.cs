/*
 * On Awake, instantiates the Resources prefab named by LoadLevelController.selectedLevel and
 * records that name in Win.currLevel.
 */
using UnityEngine;

public class LoadController : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
	GameObject levelPrefab = Resources.Load (LoadLevelController.selectedLevel) as GameObject;
	Instantiate (levelPrefab);
	Win.currLevel = LoadLevelController.selectedLevel;
	}
}
