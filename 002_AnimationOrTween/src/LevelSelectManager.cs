/*
 * On Awake, locks each node whose level is not unlocked and saves the number of unlocked levels to
 * preferences.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour {
	public List<LevelNode> levelNodes;

	void Awake () {
		int levelsUnlocked = 0;
		for (int i = 0; i < levelNodes.Count; i++) {
			if (LevelManager.Instance.isLevelUnlocked (i)) {
				levelsUnlocked ++;
			} else {
				levelNodes[i].setLocked ();
			}
		}
		PlayerPrefs.SetInt ("UnlockedLevel", levelsUnlocked);
	}
}
