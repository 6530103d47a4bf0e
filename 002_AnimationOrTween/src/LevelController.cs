/*
 * On start, makes sure the keys "Level2" to "Level15" exist, with 0 as the default. For each level
 * saved as 1, it moves the object named "LockedLevelN" off screen to x = 2000.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	
	int levelIndex;
	public static int levels = 15;
	GameObject lockedLevel;

	void Start()
	{
		LockLevels ();
		UnlockLevels ();
	}
	
	void Update () {
	
	}
	
	void LockLevels()
	{
		// With levels = 15, i runs from 1 to 14, so levelIndex covers 2 to 15 and Level1 is never
		// touched.
		for (int i=1; i<levels; i++) {
			levelIndex = i+1;
			if(!PlayerPrefs.HasKey("Level" + levelIndex.ToString()))
			{
				PlayerPrefs.SetInt("Level" + levelIndex.ToString(), 0);
			}
		}
	}
	void UnlockLevels()
	{
		for (int i=1; i < levels; i++) {
			levelIndex = i+1;
			if(PlayerPrefs.GetInt("Level" + levelIndex.ToString())==1)
			{
				lockedLevel = GameObject.Find("LockedLevel" + levelIndex.ToString());
				lockedLevel.transform.position = new Vector3(2000, 0, 0);
			}
		}
	}
}
