/*
 * Serializable dress-up item data: sprite, target position and layer order, plus hidden runtime
 * instance references.
 */
using UnityEngine;

[System.Serializable]
public class DressUpItem {
    public DressUpItem(Sprite sprite) {
        this.sprite = sprite;
        layerOrder = 1;
        targetPosition = Vector2.zero;
    }

    public Sprite sprite;
    public Vector3 targetPosition;
    public int layerOrder = 1;

    [HideInInspector]
    public GameObject itemInstance;
    [HideInInspector]
    public Transform displayItem;
}
