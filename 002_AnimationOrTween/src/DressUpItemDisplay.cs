/*
 * UI button for one dress-up item. init sets its sprite, position, owning CategoryRoot and index,
 * and Click reports that index and the image's world position to the root.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressUpItemDisplay : MonoBehaviour {

    public Image image;
    public DressUpItem dressUpItem;
    
    private CategoryRoot categoryRoot;
    private int index;

    public void init(DressUpItem dressUpItem, Vector2 position, CategoryRoot categoryRoot, int index) {
        this.dressUpItem = dressUpItem;
        image.sprite = dressUpItem.sprite;
        image.rectTransform.anchoredPosition = position;
        this.categoryRoot = categoryRoot;
        this.index = index;
    }

    public void Click() {
        categoryRoot.selectItem(index, image.rectTransform.position);
    }
}
