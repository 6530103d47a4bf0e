/*
 * Serializable dress-up category: a display image, its items, and hidden references to runtime UI
 * objects created for it.
 */
using UnityEngine;

[System.Serializable]
public class DressUpCategory  {
    public Sprite cattegoryImage;
    [HideInInspector]
    public GameObject itemView;
    [HideInInspector]
    public GameObject dressUpCategoryDisplay;

    public DressUpCategory(Sprite sprite) {
        this.cattegoryImage = sprite;
    }

    public System.Collections.Generic.List<DressUpItem> dressUpItems = new System.Collections.Generic.List<DressUpItem>();
}
