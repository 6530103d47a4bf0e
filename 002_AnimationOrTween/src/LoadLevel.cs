/*
 * Records this object's name as the level prefab, then loads the "Puzzle" scene, where LoadPuzzle
 * reads it.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {
	
	public static string selectedLevel = string.Empty;
	// Use this for initialization
	public void Load()
	{
		selectedLevel= gameObject.name;
		Application.LoadLevel ("Puzzle");
	}

}
