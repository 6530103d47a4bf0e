/*
 * Shows one dress-up category icon; init sets its sprite, position and index, and Click hands that
 * index to the owning root.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryDisplay : MonoBehaviour {

	public Image image;
	CategoryRoot categoryRoot;
	int index;

	public void init(Sprite sprite, Vector2 position, CategoryRoot categoryRoot, int index){
		image.sprite = sprite;
		image.rectTransform.anchoredPosition = position;
		this.categoryRoot = categoryRoot;
		this.index = index;
	}
	public void Click(){
		categoryRoot.selectActive (index);
	}
}
