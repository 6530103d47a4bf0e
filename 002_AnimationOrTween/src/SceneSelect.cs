/*
 * On click or tap, shows the loading screen and then asks LevelLoader to load the level at index.
 */
using UnityEngine;

public class SceneSelect : MonoBehaviour {

	public int index;

	void OnMouseDown(){
		LevelLoader.Instance.LoadingScreen.SetActive (true);
		LevelLoader.Instance.loadLevel (index);
	}

    public void onClick() {        
        OnMouseDown();
    }

}
