/*
 * Shows or hides a pause overlay by playing a position tween forward or back, and resizes the
 * pause button's collider to match: 1920x1080 while open, 150x150 at the center when closed. The
 * static isPressed flag records which state is shown.
 */
using UnityEngine;

public class PauseController : MonoBehaviour {
    public static bool isPressed = false;
    private BoxCollider bc;
    Vector3 origin;
    Vector3 appear;
    public TweenPosition tp;
    public GameObject pauseButton;

    // Use this for initialization
    void Start () {
        bc = pauseButton.GetComponent<BoxCollider>();
    }
    public void AppearOnScreen()
    {
        if (!isPressed)
        {
            tp.PlayForward();
            bc.center = new Vector3(-890f, -470f, 0f);
            bc.size = new Vector3(1920f, 1080f, 0f);
            isPressed = true;
        }
        else {
            tp.PlayReverse();
            bc.center = new Vector3(0f, 0f, 0f);
            bc.size = new Vector3(150f, 150f, 0f);
            isPressed = false;
        }
    }

    public void TransformToOrigin()
    {
        tp.PlayReverse();
        bc.center = new Vector3(0f, 0f, 0f);
        bc.size = new Vector3(150f, 150f, 0f);
        isPressed = false;
    }

    public void RestartPuzzle()
    {
        // Instantiate names copies with a (Clone) suffix, so the running level is found by that
        // name, destroyed and reloaded from Resources.
        GameObject loadedLevel = GameObject.Find(Win.currLevel + "(Clone)");
        Destroy(loadedLevel);
        var levelPrefab = Resources.Load(Win.currLevel) as GameObject;
        GameObject.Instantiate(levelPrefab);
        
        tp.PlayReverse();
        bc.center = new Vector3(0f, 0f, 0f);
        bc.size = new Vector3(150f, 150f, 0f);
        isPressed = false;
    }

    public void ExitToMainMenu()
    {
        // The flag is static, so it would otherwise stay set after the scene loads.
        isPressed = false;
        Application.LoadLevel("RepairLevelSelect");
    }

    public void OnDestroy()
    {
        Debug.Log("destroyed");
    }
}
