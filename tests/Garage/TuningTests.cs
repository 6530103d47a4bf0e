/*
 * Builds the tuning shop scenes by hand and checks the buy, ownership and appearance rules, which
 * are kept in PlayerPrefs under keys built from the car number, a kind and an item index.
 * SprayPage and PartsPage register a scene builder, load it and run time forward so the page has
 * set itself up before the test acts. Their out parameters return objects created inside the
 * builder. Cars builds numbered cars whose sprites sit at fixed child paths, and the asserts index
 * those paths directly. The asserts read prices from labels, so the shop's cost rules can be
 * traced through the numbers in each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Job 8: the tuning shop (ColourSelect, PartsSceneController with DragController, DropHandler and
// XPopUp, TuningParts).
public class TuningTests : StandInTest
{
	/// <summary>
	/// This is the body colour expected after spray item 3 is applied.
	/// </summary>
	static readonly Color Pink = new Color(1, 0, 0.7843f);

	public TuningTests()
	{
		Garage.FreshStatics();
	}

	static Transform Cars(int count)
	{
		Transform cars = new GameObject("Cars").transform;
		for (int n = 0; n < count; n++) Garage.Car(cars, n, false);
		return cars;
	}

	static SpriteRenderer Body(Transform cars, int n)
	{
		// Car n, then child 1, then child 1, is the body transform that the TuningParts test
		// indexes. Its own SpriteRenderer carries the spray colour.
		return cars.GetChild(n).GetChild(1).GetChild(1).GetComponent<SpriteRenderer>();
	}

	// The spray page of car 1 with six items priced 10, 20 .. 60 (Prices child i, lock child i).
	static ColourSelect SprayPage(int money, out Transform cars)
	{
		ColourSelect page = null;
		Transform built = null;
		StandIn.RegisterScene("TuningSpray", () =>
		{
			Garage.Money(money);
			GameObject canvas = new GameObject("Canvas");
			canvas.tag = "Canvas";
			Garage.Child(canvas.transform, "PopUp").SetActive(false);
			new GameObject("Manager").tag = "GameController";
			built = Cars(2);
			GameObject shop = new GameObject("Shop");
			shop.AddComponent<TuningSceneController>().moneyText = Garage.Add<Text>(shop.transform, "Money");
			page = shop.AddComponent<ColourSelect>();
			// PrefKey spray is combined with CarNumber into keys such as Car1spray, the item
			// applied, and Car1spray3, item 3 owned, which is how the test reads them.
			page.PrefKey = "spray";
			page.cars = built.gameObject;
			page.Prices = Garage.Child(shop.transform, "Prices");
			page.unlockables = Garage.Child(shop.transform, "Items");
			// Item i costs (i + 1) * 10, so item 1 is 20 and item 4 is 50. Each item's lock is
			// child 0 of Item i.
			for (int i = 0; i < 6; i++)
			{
				Garage.Label(page.Prices.transform, "Price" + i, ((i + 1) * 10).ToString());
				Garage.Child(Garage.Child(page.unlockables.transform, "Item" + i).transform, "Lock");
			}
		});
		StandIn.LoadScene("TuningSpray");
		StandIn.Frame();
		cars = built;
		return page;
	}

	[Fact]
	public void SprayPageHidesOwnedLocksAppliesOwnedColourAndBuysOnlyWhatMoneyCovers()
	{
		// CarNumber 1 picks car 1, so only its body should change colour. Item 3 is owned before
		// the page loads.
		PlayerPrefs.SetInt("CarNumber", 1);
		PlayerPrefs.SetInt("Car1spray3", 1);
		ColourSelect page = SprayPage(50, out Transform cars);
		Assert.False(page.Prices.transform.GetChild(3).gameObject.activeSelf);
		Assert.False(page.unlockables.transform.GetChild(3).GetChild(0).gameObject.activeSelf);
		Assert.True(page.Prices.transform.GetChild(2).gameObject.activeSelf);

		// Item 3 is owned, so it is applied without spending and becomes the saved current spray.
		page.ChangeItem(3);
		Assert.Equal(3, PlayerPrefs.GetInt("Car1spray"));
		Assert.Equal(Pink, Body(cars, 1).color);
		Assert.Equal(Color.white, Body(cars, 0).color);

		// Item 1 costs 20, so 50 - 20 = 30. The new balance is expected in moneyText after one
		// frame.
		page.ChangeItem(1);
		StandIn.Frame();
		Assert.Equal(30, MoneyManager.instance.GetMoney());
		Assert.Equal(1, PlayerPrefs.GetInt("Car1spray1"));
		Assert.False(page.Prices.transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal("30", page.GetComponent<TuningSceneController>().moneyText.text);

		// Item 4 costs 50, which is more than the 30 left. Nothing is spent or saved, its price
		// stays visible and a not_bought_spray hit is the last one sent.
		page.ChangeItem(4);
		Assert.Equal(30, MoneyManager.instance.GetMoney());
		Assert.False(PlayerPrefs.HasKey("Car1spray4"));
		Assert.True(page.Prices.transform.GetChild(4).gameObject.activeSelf);
		Assert.Equal("not_bought_spray", GoogleAnalytics.SentHits.Last().action);
		Garage.NoExceptions();
	}

	// The accessories page: panel children 0 spoilers (3), 1 rockets (2), 2 flags (2), 3 drop area,
	// 4 back, 5 prices (named by kind); each item slides in and can be dragged.
	static PartsSceneController PartsPage(int money, out Transform panel, out GameObject popUp)
	{
		PartsSceneController page = null;
		Transform p = null;
		GameObject pop = null;
		StandIn.RegisterScene("TuningParts", () =>
		{
			Garage.Money(money);
			GameObject shop = new GameObject("Shop");
			shop.AddComponent<TuningSceneController>();
			page = shop.AddComponent<PartsSceneController>();
			page.Cars = Cars(1).gameObject;
			// Panel children are added in a fixed order: Spoilers, Rockets, Flags, DropArea, Back,
			// Prices, XPopUp. Item(panel, kind, i) and the DropHandler lookup rely on indices 0-3.
			p = new GameObject("Panel", typeof(RectTransform)).transform;
			GameObject[] kinds = new GameObject[3];
			string[] names = { "Spoiler", "Rocket", "Flag" };
			for (int k = 0; k < 3; k++)
			{
				kinds[k] = Garage.Child(p, names[k] + "s");
				// There are three spoilers and two each of rockets and flags, so wrapping is
				// tested over both lengths.
				for (int i = 0; i < (k == 0 ? 3 : 2); i++)
				{
					GameObject item = new GameObject(names[k] + i, typeof(RectTransform));
					item.transform.SetParent(kinds[k].transform);
					// All items of one kind share the rest position (200k, 100). The cycling test
					// expects a newly shown item to start at y 100 - 500 and reach 100 within 0.6
					// s.
					item.transform.localPosition = new Vector3(200f * k, 100f, 0f);
					// Every item starts inactive. With nothing saved, the page is expected to show
					// item 1 of each kind.
					item.SetActive(false);
					item.AddComponent<SlideInFromBottom>();
					item.AddComponent<DragController>().KeyWord = names[k].ToLower();
				}
			}
			GameObject drop = new GameObject("DropArea", typeof(RectTransform));
			drop.transform.SetParent(p);
			// The drop area is centred at (640, 500) and measures 300 x 200. DragAndRelease puts
			// the pointer exactly there, or at (100, 100), well outside it.
			drop.transform.position = new Vector3(640f, 500f, 0f);
			((RectTransform)drop.transform).sizeDelta = new Vector2(300f, 200f);
			drop.AddComponent<DropHandler>();
			Garage.Child(p, "Back");
			page.Prices = Garage.Child(p, "Prices");
			// Price labels are named by the lower-case kind that each DragController.KeyWord
			// carries. A spoiler costs 40, a rocket 60 and a flag 20.
			Garage.Label(page.Prices.transform, "spoiler", "40");
			Garage.Label(page.Prices.transform, "rocket", "60");
			Garage.Label(page.Prices.transform, "flag", "20");
			page.Spoilers = kinds[0];
			page.Rockets = kinds[1];
			page.Flags = kinds[2];
			XPopUp x = Garage.Add<XPopUp>(p, "XPopUp");
			pop = Garage.Child(x.transform, "Box");
			pop.SetActive(false);
			x.popUp = pop;
		});
		StandIn.LoadScene("TuningParts");
		// 2.5 s lets the page start and finish every slide-in before any assert.
		StandIn.RunSeconds(2.5f);
		panel = p;
		popUp = pop;
		return page;
	}

	static GameObject Item(Transform panel, int kind, int i) { return panel.GetChild(kind).GetChild(i).gameObject; }

	// The host's pointer: down on the item, then up over the drop area (or elsewhere).
	static void DragAndRelease(GameObject item, bool overDrop)
	{
		item.GetComponent<DragController>().OnPointerDown(new PointerEventData());
		StandIn.SetMouse(overDrop ? 640 : 100, overDrop ? 500 : 100);
		// Three frames pass with the pointer at its destination before the release is reported.
		StandIn.RunFrames(3);
		item.GetComponent<DragController>().OnPointerUp(new PointerEventData());
		// 0.6 s covers the slide-in of the next item, which starts after a purchase.
		StandIn.RunSeconds(0.6f);
	}

	[Fact]
	public void PartsSlideInAndDropOverTheCarBuysAndAppliesTheSpoiler()
	{
		StandIn.AddResource("Spoilers/Spoiler1", Garage.Sprite("Spoiler1"));
		PartsSceneController page = PartsPage(100, out Transform panel, out _);
		// Nothing saved: each kind previews its item 1, slid in to its place.
		for (int k = 0; k < 3; k++)
		{
			Assert.True(Item(panel, k, 1).activeSelf);
			Assert.False(Item(panel, k, 0).activeSelf);
		}
		Assert.Equal(100f, Item(panel, 0, 1).transform.localPosition.y, 3);

		// 100 - 40 = 60. spoiler1 records that spoiler 1 is owned, and Car0spoiler records that it
		// is fitted to car 0.
		DragAndRelease(Item(panel, 0, 1), true);
		Assert.Equal(60, MoneyManager.instance.GetMoney());
		Assert.Equal(1, PlayerPrefs.GetInt("spoiler1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Car0spoiler"));
		// Body child 3 holds the spoiler sprite, loaded from the Spoilers/Spoiler1 resource added
		// above.
		Assert.Equal("Spoiler1", page.Cars.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(3).GetComponent<SpriteRenderer>().sprite.name);
		// The next spoiler has slid in, the bought one is hidden.
		Assert.True(Item(panel, 0, 2).activeSelf);
		Assert.False(Item(panel, 0, 1).activeSelf);
		Garage.NoExceptions();
	}

	[Fact]
	public void CyclingSlidesTheNextPartInFromBelowAndWrapsAfterTheLast()
	{
		PartsSceneController page = PartsPage(0, out Transform panel, out _);
		// newPart followed by disable moves a row on by one. Spoilers go 1 to 2 here, and 2 wraps
		// to 0 the second time.
		page.newPart("spoiler");
		page.disable("spoiler");
		Assert.True(Item(panel, 0, 2).activeSelf);
		Assert.False(Item(panel, 0, 1).activeSelf);
		Assert.Equal(100f - 500f, Item(panel, 0, 2).transform.localPosition.y, 3);
		StandIn.RunSeconds(0.6f);
		Assert.Equal(100f, Item(panel, 0, 2).transform.localPosition.y, 3);
		page.newPart("spoiler");
		page.disable("spoiler");
		Assert.True(Item(panel, 0, 0).activeSelf);
		Assert.False(Item(panel, 0, 2).activeSelf);
	}

	[Fact]
	public void UnaffordableDragShowsThePopUpAndBuysNothing()
	{
		// 30 is less than the rocket price of 60.
		PartsSceneController page = PartsPage(30, out Transform panel, out GameObject popUp);
		DragAndRelease(Item(panel, 1, 1), true);
		Assert.True(popUp.activeSelf);
		Assert.Equal(30, MoneyManager.instance.GetMoney());
		Assert.False(PlayerPrefs.HasKey("rocket1"));
		Assert.False(PlayerPrefs.HasKey("Car0rocket"));
	}

	[Fact]
	public void BuyPartAppliesAnOwnedPartFreeAndShowsTheNextWhenTooDear()
	{
		// rocket1 is owned before loading, so buyPart fits it with only 10 in hand and takes
		// nothing.
		PlayerPrefs.SetInt("rocket1", 1);
		PartsSceneController page = PartsPage(10, out Transform panel, out _);
		page.buyPart("rocket1", "rocket");
		Assert.Equal(1, PlayerPrefs.GetInt("Car0rocket"));
		Assert.Equal(10, MoneyManager.instance.GetMoney());
		// The last rocket fitted: the row wraps to 0 and goes on to 1.
		page.newPart("rocket");
		page.disable("rocket");
		Assert.True(Item(panel, 1, 1).activeSelf);
		Assert.False(Item(panel, 1, 0).activeSelf);

		// A flag costs 20, which is more than 10. The shown flag moves from 1 to 0, wrapping after
		// the last of two.
		page.buyPart("flag1", "flag");
		Assert.Equal(10, MoneyManager.instance.GetMoney());
		Assert.False(PlayerPrefs.HasKey("Car0flag"));
		Assert.Equal("not_bought_accessory", GoogleAnalytics.SentHits.Last().action);
		Assert.True(Item(panel, 2, 0).activeSelf);
		Assert.False(Item(panel, 2, 1).activeSelf);
	}

	[Fact]
	public void DropAppliesThePressedPartKind()
	{
		StandIn.AddResource("Flags/Flag1", Garage.Sprite("Flag1"));
		PlayerPrefs.SetInt("flag1", 1);
		PartsSceneController page = PartsPage(0, out Transform panel, out _);
		// The press records which item, and so which kind, is held. OnDrop on the drop area (child
		// 3) then fits it, and flag1 is owned, so zero money is enough.
		Item(panel, 2, 1).GetComponent<DragController>().OnPointerDown(new PointerEventData());
		panel.GetChild(3).GetComponent<DropHandler>().OnDrop(new PointerEventData());
		Assert.Equal(1, PlayerPrefs.GetInt("Car0flag"));
		Assert.Equal("Flag1", page.Cars.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(4).GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void TuningPartsAppliesSavedSpritesDirtAndSmoke()
	{
		// Each saved index below is expected to load the resource at Kind/Name + index.
		foreach (string path in new[] { "Wheels/Wheel2", "Spoilers/Spoiler1", "Stickers/Sticker3", "Flags/Flag0", "Rockets/rocket1" })
			StandIn.AddResource(path, Garage.Sprite(path));
		PlayerPrefs.SetInt("Car1wheel", 2);
		PlayerPrefs.SetInt("Car1spoiler", 1);
		PlayerPrefs.SetInt("Car1sticker", 3);
		PlayerPrefs.SetInt("Car1flag", 0);
		PlayerPrefs.SetInt("Car1rocket", 1);
		// Dirt 0.6 is expected as the alpha of the mud colour. Damage 12 is expected as the smoke
		// emission rate.
		PlayerPrefs.SetFloat("Car1dirt", 0.6f);
		PlayerPrefs.SetFloat("Car1damage", 12f);
		PlayerPrefs.SetFloat("Car0dirt", 0f);
		Transform cars = null;
		StandIn.Build(() => cars = Cars(2));
		Transform body = cars.GetChild(1).GetChild(1).GetChild(1);
		// Body children 0-5 are two wheels, rocket, spoiler, flag and sticker. Both wheels take
		// Wheel2.
		string[] expected = { "Wheels/Wheel2", "Wheels/Wheel2", "Rockets/rocket1", "Spoilers/Spoiler1", "Flags/Flag0", "Stickers/Sticker3" };
		for (int i = 0; i < 6; i++)
			Assert.Equal(expected[i], body.GetChild(i).GetComponent<SpriteRenderer>().sprite.name);
		// The mud sprites are the first two children of body child 6 and the first child of each
		// wheel.
		foreach (Transform mud in new[] { body.GetChild(6).GetChild(0), body.GetChild(6).GetChild(1), body.GetChild(0).GetChild(0), body.GetChild(1).GetChild(0) })
			Assert.Equal(new Color(0.4f, 0.3f, 0.2f, 0.6f), mud.GetComponent<SpriteRenderer>().color);
		Assert.Equal(12f, body.GetChild(7).GetComponent<ParticleSystem>().emission.rateOverTime.constant);
		// Car 0 has only its dirt saved: its sprites and smoke stay as built.
		Transform other = cars.GetChild(0).GetChild(1).GetChild(1);
		Assert.Null(other.GetChild(3).GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(10f, other.GetChild(7).GetComponent<ParticleSystem>().emission.rateOverTime.constant);
	}
}
