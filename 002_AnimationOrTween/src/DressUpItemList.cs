/*
 * Places an item-list panel and exposes its content transform for filling.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressUpItemList : MonoBehaviour {

    public RectTransform rectTransform;
    public Transform contentView;

    public void init(Vector2 position) {
        rectTransform.anchoredPosition = position;
    }

    public Transform getContent() {
        return contentView;
    }
}
