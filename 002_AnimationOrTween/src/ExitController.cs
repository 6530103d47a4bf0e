/*
 * Loads the "LevelSelect" scene when ExitToMainMenu is called.
 */
using UnityEngine;

public class ExitController : MonoBehaviour {

	string levelSelectScene = "LevelSelect";
	
	public void ExitToMainMenu()
	{
		Application.LoadLevel(levelSelectScene);
	}
}
