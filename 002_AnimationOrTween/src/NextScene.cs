/*
 * Clicking this collider starts GameScene's end sequence and scene change.
 */
using UnityEngine;

public class NextScene : MonoBehaviour
{
    public void OnMouseDown()
    {
        GameScene.instance.nextScene();
    }
}
