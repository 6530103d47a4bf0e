/*
 * Handles Escape as one step back: from the puzzle scene to level select, and from level select to
 * the main menu. Any other scene ignores it.
 */
using UnityEngine;

public class EscapeController : MonoBehaviour {

	string gameScene;
	string levelSelectScene;
	string mainMenuScene;

	void Start()
	{
		gameScene = "RepairPuzzle";
		levelSelectScene = "RepairLevelSelect";
		mainMenuScene = "StartReworked";
	}

	// Update is called once per frame
	void Update () 
	{	
		if (Input.GetKeyDown(KeyCode.Escape))
			EscapePress ();
	}

	/// <summary>
	/// Public, so it can be called from outside as well as from Update.
	/// </summary>
	public void EscapePress () {
		if (Application.loadedLevelName == gameScene)
			Application.LoadLevel (levelSelectScene);
		else if (Application.loadedLevelName == levelSelectScene)
			Application.LoadLevel (mainMenuScene);
	}
}
