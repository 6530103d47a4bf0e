/*
 * Records this object's name as the level prefab, then loads "RepairPuzzle", where LoadController
 * instantiates that prefab.
 */
using UnityEngine;

public class LoadLevelController : MonoBehaviour {

	public static string selectedLevel = string.Empty;
	private string sceneName;

	void Start()
	{
		sceneName = "RepairPuzzle";
	}

	public void Load()
	{
		selectedLevel = gameObject.name;
		Application.LoadLevel (sceneName);
	}
}
