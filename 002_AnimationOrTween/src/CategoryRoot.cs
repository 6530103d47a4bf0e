/*
 * Builds a dress-up menu at Start from the category list: an icon per category, a hidden item list
 * per category with a button per item, and a hidden sprite per item. Icons and buttons call
 * selectActive and selectItem with their indices, and those methods use categorySelected and the
 * objects Start stored on each category and item. Two copies of the selection prefab mark the
 * current category and the worn item, so Start must run before any click.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CategoryRoot : MonoBehaviour {

	public List<DressUpCategory> dressUpCattegories = new List<DressUpCategory>();
	public GameObject cattegoryImagePrefab;
	public GameObject itemListPrefab;
	public GameObject listItemPrefab;
	public GameObject dressUpItem;
	public float itemHeight = 50; 
	public Transform cattegoryRoot;
	public Vector2 itemListPosition;
	GameObject prevActive;

	int categorySelected;
	GameObject catSelection;
	GameObject itemSelection;
	public GameObject selectionPrefab;

	void Start () {
		catSelection = (GameObject)Instantiate (selectionPrefab);
		itemSelection = (GameObject)Instantiate (selectionPrefab);
		catSelection.transform.SetParent (transform.parent);
		itemSelection.transform.SetParent (transform.parent);
		catSelection.SetActive (false);
		itemSelection.SetActive (false);

		GameObject catDisplay;
		GameObject itemDisplay;
		// Centres the column of icons on zero: with itemHeight 50 and 3 categories, yPos starts at
		// 50 - 50*4/2 = -50, giving -50, 0 and 50.
		float yPos = itemHeight - (itemHeight) * (dressUpCattegories.Count+1) / 2f;
		for (int i = 0; i < dressUpCattegories.Count; i++) {
			catDisplay = (GameObject)Instantiate (cattegoryImagePrefab, Vector3.zero, Quaternion.identity);
			CategoryDisplay dressUpCatRef = catDisplay.GetComponent <CategoryDisplay>();
			catDisplay.transform.SetParent (cattegoryRoot);

			dressUpCatRef.init (dressUpCattegories[i].cattegoryImage, new Vector2(0, yPos), this, i);
			yPos += itemHeight;

			itemDisplay = (GameObject)Instantiate (itemListPrefab);
			itemDisplay.transform.SetParent (transform.parent);
			DressUpItemList scrollViewRef = itemDisplay.GetComponent <DressUpItemList> ();
			scrollViewRef.init (itemListPosition);

			GameObject listItem;

			// Uses the same centring for the item buttons inside this category's list, restarting
			// from the bottom for each category.
			float yItem = itemHeight - (itemHeight) * (dressUpCattegories[i].dressUpItems.Count+1) / 2f;
			for (int j = 0; j < dressUpCattegories[i].dressUpItems.Count; j++) {

				listItem = (GameObject) Instantiate (listItemPrefab);
				listItem.transform.SetParent (scrollViewRef.getContent ());

				listItem.GetComponent<DressUpItemDisplay>().init (dressUpCattegories[i].dressUpItems[j], new Vector2(0, yItem), this, j);
				yItem += itemHeight;

				GameObject imgItem = (GameObject) Instantiate (dressUpItem);
				SpriteRenderer dressUpRenderer = imgItem.GetComponent <SpriteRenderer>();
				dressUpRenderer.sprite = dressUpCattegories[i].dressUpItems[j].sprite;
				dressUpRenderer.sortingOrder = dressUpCattegories[i].dressUpItems[j].layerOrder;

				// Each item's sprite starts hidden; its active state doubles as the record of
				// whether it is worn.
				imgItem.SetActive (false);

				dressUpCattegories[i].dressUpItems[j].itemInstance = imgItem;
				dressUpCattegories[i].dressUpItems[j].displayItem = listItem.transform;
			}
			itemDisplay.SetActive (false);
			dressUpCattegories[i].itemView = itemDisplay;
			dressUpCattegories[i].dressUpCategoryDisplay = catDisplay;
		}
		// Opens the first category so that a list shows at once.
		if (dressUpCattegories.Count > 0)
			selectActive (0);
	}

	public void selectActive (int index){
		if (prevActive != null)
			prevActive.SetActive (false);
		prevActive = dressUpCattegories[index].itemView;
		prevActive.SetActive (true);
		categorySelected = index;
		catSelection.transform.position = dressUpCattegories[index].dressUpCategoryDisplay.transform.position;
		// Sibling index 0 draws the marker behind the other children of its parent.
		catSelection.transform.SetSiblingIndex (0);
		catSelection.SetActive (true);
		resolveItemSelection ();
	}

	/// <summary>
	/// Toggles an item of the current category: a worn one is hidden along with its marker;
	/// otherwise every item in the category is hidden so only one is worn, and the chosen sprite
	/// starts at wPos, mapped through screen space into the main camera's world, then moves to its
	/// target while growing from a tenth to full size over half a second.
	/// </summary>
	public void selectItem (int index, Vector2 wPos) {
		if (dressUpCattegories[categorySelected].dressUpItems[index].itemInstance.activeSelf) {
			itemSelection.SetActive (false);
			dressUpCattegories[categorySelected].dressUpItems[index].itemInstance.SetActive (false);
		} else {
			for (int i = 0; i < dressUpCattegories[categorySelected].dressUpItems.Count; i++) {
				dressUpCattegories[categorySelected].dressUpItems[i].itemInstance.SetActive (false);
			}
			GameObject toAdd = dressUpCattegories[categorySelected].dressUpItems[index].itemInstance;
			toAdd.SetActive (true);
			toAdd.transform.position = Camera.main.ScreenToWorldPoint(RectTransformUtility.WorldToScreenPoint(null, wPos));
			toAdd.transform.localScale = Vector3.one/10f;

			toAdd.transform.DOScale (1, 0.5f);
			toAdd.transform.DOMove (dressUpCattegories[categorySelected].dressUpItems[index].targetPosition, 0.5f);

			itemSelection.transform.position = dressUpCattegories[categorySelected].dressUpItems[index].displayItem.position;
			itemSelection.transform.SetSiblingIndex (0);
			itemSelection.SetActive (true);
		}
	}

	/// <summary>
	/// Puts the item marker on the first worn item in the newly selected category, or hides the
	/// marker if no item is worn.
	/// </summary>
	void resolveItemSelection () {
		for (int i = 0; i < dressUpCattegories [categorySelected].dressUpItems.Count; i ++) {
			if (dressUpCattegories[categorySelected].dressUpItems[i].itemInstance.activeSelf) {
				itemSelection.transform.position = dressUpCattegories[categorySelected].dressUpItems[i].displayItem.position;
				itemSelection.transform.SetSiblingIndex (0);
				itemSelection.SetActive (true);
				return;
			}
		}
		itemSelection.SetActive (false);
	}
}
