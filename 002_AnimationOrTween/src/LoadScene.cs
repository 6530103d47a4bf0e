/*
 * Loads scene on click: right away via LevelLoader with its loading screen shown, or after
 * sceneEndDelay through a direct synchronous load without it.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {

	public string scene=string.Empty;
    public float sceneEndDelay = 0.0f;

	void OnMouseDown() {
        if (sceneEndDelay <= 0.0f)
        {
            LevelLoader.Instance.LoadingScreen.SetActive(true);
            LevelLoader.Instance.loadLevel(scene);
        }
        else
        {
            StartCoroutine(DelayLoad());
        }
	}
    /// <summary>
    /// Lets UI button events reuse the same path as a mouse click.
    /// </summary>
    public void onClick()
    {
        OnMouseDown();
    }

    IEnumerator DelayLoad()
    {
        yield return new WaitForSeconds(sceneEndDelay);

        Application.LoadLevel(scene);
    }
}
