/*
 * Tests tapping correct objects, picking a colour from a palette sprite, and the dress-up
 * categories and photo. Each scene is built with Kit.Built so that fields are set before Awake.
 * Input comes from OnMouseDown messages, with the mouse placed in world units through Kit.MouseAt,
 * or from calling Click and takePhoto directly. Counts are read from GameScene's private
 * objectsCount through Kit.Count, and the chosen colour through getSelectedColor.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 19, 20, 21: tap correct, colouring, dress-up.
public class TapColorDressTests : StandInTest
{
	[Fact]
	public void OnlyCorrectObjectsCountAndTappingOneCountsItDown()
	{
		TapCorrect right = null, wrong = null;
		Kit.Built(gs =>
		{
			right = Kit.Image("Apple", Vector3.zero).gameObject.AddComponent<TapCorrect>();
			right.isCorrect = true;
			Kit.Image("Pear", Vector3.right).gameObject.AddComponent<TapCorrect>().isCorrect = true;
			// The stone's isCorrect is left at its default, so only the apple and the pear make up
			// the count of 2.
			wrong = Kit.Image("Stone", Vector3.left).gameObject.AddComponent<TapCorrect>();
		});
		StandIn.Frame();
		Assert.Equal(2, Kit.Count());
		// A wrong tap leaves the count unchanged.
		Kit.Send(wrong, "OnMouseDown");
		Assert.Equal(2, Kit.Count());
		Kit.Send(right, "OnMouseDown");
		// The second tap on the same apple must not count it down again, so the count falls only
		// to 1.
		Kit.Send(right, "OnMouseDown");
		Assert.Equal(1, Kit.Count());
	}

	[Fact]
	public void TappedPaletteColourIsSelectedAndPaintsTheObject()
	{
		SpriteRenderer palette = null;
		ColorObject hat = null;
		Kit.Built(gs =>
		{
			gs.colorSample = new GameObject("Sample").AddComponent<SpriteRenderer>();
			// Four quadrants (red, green on top; blue, yellow below), 4 x 4 units at (0, 2).
			Color[] quadrants = { Color.red, Color.green, Color.blue, Color.yellow };
			// The quadrant index is 2 plus x / 50 for the lower rows (blue, yellow) and 0 plus x /
			// 50 for the upper rows (red, green).
			Texture2D tex = new Texture2D(100, 100);
			for (int y = 0; y < 100; y++)
				for (int x = 0; x < 100; x++)
					tex.SetPixel(x, y, quadrants[(y < 50 ? 2 : 0) + x / 50]);
			GameObject p = new GameObject("Palette");
			p.transform.position = new Vector3(0f, 2f, 0f);
			palette = p.AddComponent<SpriteRenderer>();
			// At 25 pixels a unit, the 100 pixel texture is 4 units wide. Centred at (0, 2), it
			// spans x from -2 to 2 and y from 0 to 4.
			palette.sprite = Sprite.Create(tex, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 25f);
			p.AddComponent<BoxCollider2D>();
			p.AddComponent<ColorSample>();
			hat = Kit.Image("Hat", new Vector3(0f, -3f, 0f)).gameObject.AddComponent<ColorObject>();
		});
		StandIn.Frame();
		// The point (-1, 3) lies in the upper left quadrant, at screen pixel (568, 576) by
		// Kit.MouseAt's 72 pixels a unit.
		Kit.MouseAt(-1f, 3f);	// top left
		Kit.Send(palette, "OnMouseDown");
		Assert.Equal(Color.red, GameScene.instance.getSelectedColor());
		Kit.MouseAt(1f, 1f);	// bottom right
		Kit.Send(palette, "OnMouseDown");
		Assert.Equal(Color.yellow, GameScene.instance.getSelectedColor());
		Assert.Equal(Color.yellow, GameScene.instance.colorSample.color);
		// Tapping a ColorObject paints it with the colour selected last.
		Kit.Send(hat, "OnMouseDown");
		Assert.Equal(Color.yellow, hat.GetComponent<SpriteRenderer>().color);
	}

	// A UI prefab whose graphic sits on a RectTransform child.
	static GameObject UiPrefab<T>(string name, System.Action<T, GameObject> set) where T : Component
	{
		// The component is added to the prefab root, and set receives it along with the child that
		// holds the Image.
		return StandIn.Prefab(name, go =>
		{
			GameObject img = new GameObject("Image", typeof(RectTransform));
			img.transform.SetParent(go.transform);
			img.AddComponent<Image>();
			set(go.AddComponent<T>(), img);
		});
	}

	[Fact]
	public void CategoriesShowTheirListAndItemsAreWornOnePerCategoryAndTakenOffAgain()
	{
		CategoryRoot root = null;
		Kit.Built(gs =>
		{
			GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
			GameObject r = new GameObject("DressUp", typeof(RectTransform));
			r.transform.SetParent(canvas.transform);
			root = r.AddComponent<CategoryRoot>();
			// The category buttons go under their own transform, apart from the DressUp object.
			root.cattegoryRoot = new GameObject("Categories", typeof(RectTransform)).transform;
			root.selectionPrefab = StandIn.Prefab("Selection");
			root.dressUpItem = StandIn.Prefab("Worn", go => go.AddComponent<SpriteRenderer>());
			root.cattegoryImagePrefab = UiPrefab<CategoryDisplay>("Category", (c, img) => c.image = img.GetComponent<Image>());
			root.listItemPrefab = UiPrefab<DressUpItemDisplay>("Item", (c, img) => c.image = img.GetComponent<Image>());
			root.itemListPrefab = UiPrefab<DressUpItemList>("List", (c, img) => { c.rectTransform = (RectTransform)img.transform; c.contentView = img.transform; });
			// There are two categories with two items each. Item targets are (i, 2) and (i, 3), so
			// the second shoe belongs at (1, 3).
			for (int i = 0; i < 2; i++)
			{
				DressUpCategory cat = new DressUpCategory(Kit.Sprite());
				cat.dressUpItems.Add(new DressUpItem(Kit.Sprite()) { targetPosition = new Vector3(i, 2f, 0f) });
				cat.dressUpItems.Add(new DressUpItem(Kit.Sprite()) { targetPosition = new Vector3(i, 3f, 0f) });
				root.dressUpCattegories.Add(cat);
			}
		});
		StandIn.Frame();
		DressUpCategory hats = root.dressUpCattegories[0], shoes = root.dressUpCattegories[1];
		// The expected y offsets put the first entry at -25 and the second at 25, both in the
		// category bar and within an item list.
		Assert.Equal(-25f, hats.dressUpCategoryDisplay.GetComponent<CategoryDisplay>().image.rectTransform.anchoredPosition.y);
		Assert.Equal(25f, shoes.dressUpCategoryDisplay.GetComponent<CategoryDisplay>().image.rectTransform.anchoredPosition.y);
		Assert.Equal(25f, shoes.dressUpItems[1].displayItem.GetComponent<DressUpItemDisplay>().image.rectTransform.anchoredPosition.y);
		// After the first frame, only the first category's list is shown.
		Assert.True(hats.itemView.activeSelf);
		Assert.False(shoes.itemView.activeSelf);

		hats.dressUpItems[0].displayItem.GetComponent<DressUpItemDisplay>().Click();
		shoes.dressUpCategoryDisplay.GetComponent<CategoryDisplay>().Click();
		Assert.False(hats.itemView.activeSelf);
		Assert.True(shoes.itemView.activeSelf);
		DressUpItemDisplay boot = shoes.dressUpItems[1].displayItem.GetComponent<DressUpItemDisplay>();
		// The shoe worn first is taken off when the second shoe goes on, because only one item per
		// category can be worn.
		shoes.dressUpItems[0].displayItem.GetComponent<DressUpItemDisplay>().Click();
		boot.Click();
		GameObject worn = shoes.dressUpItems[1].itemInstance;
		// The worn item starts at 0.1 scale and grows to 1 within 0.5 s, ending at its target
		// position.
		Assert.Equal(0.1f, worn.transform.localScale.x, 3);
		StandIn.RunSeconds(0.5f);
		Assert.Equal(1f, worn.transform.localScale.x, 3);
		Assert.Equal(1f, worn.transform.position.x, 3);
		Assert.Equal(3f, worn.transform.position.y, 3);
		Assert.False(shoes.dressUpItems[0].itemInstance.activeSelf);
		// The hat from the other category stays on.
		Assert.True(hats.dressUpItems[0].itemInstance.activeSelf);
		// Clicking the worn item again takes it off.
		boot.Click();
		Assert.False(worn.activeSelf);
	}

	[Fact]
	public void PhotoIsTakenIntoTheImageAndShown()
	{
		DressUpPhoto photo = null;
		Kit.Built(gs =>
		{
			GameObject frame = new GameObject("Photo", typeof(RectTransform));
			photo = frame.AddComponent<DressUpPhoto>();
			photo.image = new GameObject("Picture", typeof(RectTransform)).AddComponent<Image>();
			photo.root = new GameObject("PhotoRoot");
			photo.root.SetActive(false);
		});
		StandIn.Frame();
		photo.takePhoto();
		Assert.True(photo.root.activeSelf);
		// The photo texture must be 470 by 315 pixels, and the main camera must have no render
		// target afterwards.
		Assert.Equal(470, photo.image.sprite.texture.width);
		Assert.Equal(315, photo.image.sprite.texture.height);
		Assert.Null(Camera.main.targetTexture);
		StandIn.RunSeconds(0.5f);
		// Within 0.5 s the frame settles at 0.7 scale, turned -20 degrees.
		Assert.Equal(0.7f, photo.transform.localScale.x, 3);
		Assert.Equal(-20f, Kit.Angle(photo.transform), 2);
	}
}
