/*
 * Loads the LevelSelect scene when Play is called, replacing the current scene.
 */
using UnityEngine;

public class PlayController : MonoBehaviour {

    public void Play () {
        Application.LoadLevel("LevelSelect");
    }
}
