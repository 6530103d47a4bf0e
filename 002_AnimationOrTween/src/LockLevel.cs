/*
 * On start, creates the keys "Level2" to "Level15" with the value 0 where they are missing.
 * Existing values are left unchanged, and "Level1" is never written.
 */
using UnityEngine;

public class LockLevel : MonoBehaviour {

	int levelIndex;
	public static int levels = 15;
	// Use this for initialization
	void Start () 
	{
		LockLevels ();
	}
	
	void LockLevels()
	{
		for (int i=1; i<levels; i++) {
			levelIndex = i+1;
			if(!PlayerPrefs.HasKey("Level" + levelIndex.ToString()))
			{
				PlayerPrefs.SetInt("Level" + levelIndex.ToString(), 0);
			}
		}
	}
}
