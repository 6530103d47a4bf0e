/*
 * Hands the Inspector scene list and menu name to LevelManager during Awake, before any Start
 * runs.
 */
using UnityEngine;

public class LoadLevelNames : MonoBehaviour
{

    public string[] scenes;
    public string menuLevelName = "Menu";


    void Awake()
    {
        LevelManager.Instance.init(scenes, menuLevelName);
    }
}
