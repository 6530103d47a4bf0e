/*
 * Reloads the currently loaded scene by its build index, logging first.
 */
using UnityEngine;

public class ReloadScene : MonoBehaviour {

	public void reloadThisScene() {
		Debug.Log("Reload scene");
		Application.LoadLevel(Application.loadedLevel);
	}
}
