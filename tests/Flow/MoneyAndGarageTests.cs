/*
 * Checks the money and garage flow. MoneyManager keeps one balance in a static field and saves it
 * under playerMoney on each change. MoneyCounter shows that balance and counts larger changes up
 * over time. LoadCar and CarBuy seed the car prefs, move the chosen car to the spawn point and buy
 * locked cars against the balance. Scenes are built by MoneyScene and Garage, and prefs set before
 * Open are what the code reads at start. The same MoneyManager and MoneyCounter objects survive
 * scene loads, so tests compare instances across loads.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoneyAndGarageTests : FlowTest
{
	static MoneyManager Money { get { return MoneyManager.instance; } }

	// A scene holding a MoneyManager and, when asked, a MoneyCounter (text and canvas as children).
	static void MoneyScene(string name, bool counter = false, System.Action more = null)
	{
		StandIn.RegisterScene(name, () =>
		{
			// Every scene built here adds its own MoneyManager, so a load after the first brings a
			// second one that must give way to the existing instance.
			Add<MoneyManager>("Money");
			if (counter)
			{
				MoneyCounter c = Add<MoneyCounter>("Counter");
				c.moneyText = Add<Text>("Text", c.transform);
				Add<Canvas>("Canvas", c.transform);
			}
			more?.Invoke();
		});
	}

	static string Shown { get { return Object.FindObjectOfType<MoneyCounter>().moneyText.text; } }

	[Fact]
	public void OneBalanceAcrossScenesSavedOnEveryChangeAndPlusFiftyOnKeypadPlus()
	{
		MoneyScene("A");
		MoneyScene("B");
		Open("A");
		MoneyManager first = Money;
		first.AddMoney(30);
		Assert.Equal(30, PlayerPrefs.GetInt("playerMoney"));
		Application.LoadLevel("B");
		StandIn.Frame();
		Assert.Same(first, Money);
		Assert.Same(first, Assert.Single(Object.FindObjectsOfType<MoneyManager>()));
		// 60 = 30 + 50 - 20, so two frames of holding the key add 50 only once.
		StandIn.HoldKey(KeyCode.KeypadPlus);
		StandIn.RunFrames(2);
		first.RemoveMoney(20);
		Assert.Equal(60, first.GetMoney());
		Assert.Equal(60, PlayerPrefs.GetInt("playerMoney"));
	}

	[Fact]
	public void TheBalanceIsReadBackAtTheNextStart()
	{
		KeepPrefsInFile();
		MoneyScene("A");
		Open("A");
		Money.AddMoney(70);
		Restart();
		// A new process: the static balance starts at 0.
		typeof(MoneyManager).GetField("money", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		MoneyScene("A");
		Open("A");
		Assert.Same(Object.FindObjectOfType<MoneyManager>(), Money);
		Assert.Equal(70, Money.GetMoney());
	}

	[Fact]
	public void CounterShowsSmallChangesAtOnceAndCountsLargeOnesUpOverPoint8Seconds()
	{
		PlayerPrefs.SetInt("playerMoney", 100);
		MoneyScene("A", true);
		Open("A");
		// Starting from 0, the counter climbs toward 100 over about 0.8 s, so at 0.4 s it shows
		// roughly half.
		StandIn.RunSeconds(0.4f);
		Assert.InRange(int.Parse(Shown), 40, 60);
		StandIn.RunSeconds(0.45f);
		Assert.Equal("100", Shown);
		// A change of 2 shows on the next frame. A change of 3 is not shown at once and is reached
		// only after the 0.8 s count.
		Money.AddMoney(2);
		StandIn.Frame();
		Assert.Equal("102", Shown);
		Money.AddMoney(3);
		StandIn.Frame();
		Assert.Equal("102", Shown);
		StandIn.RunSeconds(0.8f);
		Assert.Equal("105", Shown);
		Money.AddMoney(50);
		StandIn.Frame();
		// The +50 starts a count toward 155. The +1 that follows must not be lost, so the count
		// has to end at 156.
		Money.AddMoney(1);	// shown at once; the count to 155 must not end on it
		StandIn.RunSeconds(0.9f);
		Assert.Equal("156", Shown);
	}

	[Fact]
	public void CounterClampsANegativeBalanceToZero()
	{
		// A saved -5 becomes 0 both in memory and in the saved key.
		PlayerPrefs.SetInt("playerMoney", -5);
		MoneyScene("A", true);
		Open("A");
		Assert.Equal(0, Money.GetMoney());
		Assert.Equal(0, PlayerPrefs.GetInt("playerMoney", -1));
	}

	[Fact]
	public void OneCounterStaysAcrossScenesAndItsCanvasTakesTheUICamera()
	{
		Camera ui = null;
		MoneyScene("A", true);
		MoneyScene("B", true, () =>
		{
			// B holds a world camera on layer 1 at depth -1 and a UI camera on layer 5 (mask 32)
			// at depth 2. The kept counter's canvas must pick the UI camera, not the lower-depth
			// one.
			AddGameScene();
			Camera world = Add<Camera>("World");
			world.cullingMask = 1;
			world.depth = -1;
			ui = Add<Camera>("UI");
			ui.cullingMask = 1 << 5;
			ui.depth = 2;
		});
		Open("A");
		MoneyCounter first = Object.FindObjectOfType<MoneyCounter>();
		Application.LoadLevel("B");
		// Two frames let the second counter give way and the canvas take its camera.
		StandIn.RunFrames(2);
		Assert.Same(first, Assert.Single(Object.FindObjectsOfType<MoneyCounter>()));
		Canvas canvas = first.GetComponentInChildren<Canvas>();
		Assert.Same(ui, canvas.worldCamera);
		Assert.Equal(0f, canvas.planeDistance);
	}

	// The main menu garage: LoadCar (menu canvas with its panel, buttons, car view with four cars),
	// CarBuy (a popup; per car an item with image, lock and price label) and the money.
	static LoadCar Garage(int money)
	{
		PlayerPrefs.SetInt("playerMoney", money);
		MoneyScene("Garage", false, () =>
		{
			LoadCar load = Add<LoadCar>("LoadCar");
			load.Canvas = new GameObject("Canvas");
			GameObject panel = Child("Panel", load.Canvas.transform);
			// Five entries under the panel.
			for (int i = 0; i < 5; i++) Child("Entry" + i, panel.transform);
			load.Buttons = new GameObject("Buttons");
			load.CarView = new GameObject("CarView");
			// Cars 0 to 3 sit at x = 0, 10, 20 and 30, so a car returned to its place can be
			// checked by position.
			load.Cars = Enumerable.Range(0, 4).Select(i => Child("Car" + i, load.CarView.transform)).ToArray();
			for (int i = 0; i < 4; i++) load.Cars[i].transform.position = new Vector3(10 * i, 0, 0);
			load.SpawnPoint = new Vector3(0, -3, 0);
			CarBuy buy = Add<CarBuy>("CarBuy");
			// Unlock keys are built as "Car" + index + this key, such as Car1unlocked.
			buy.PrefKey = "unlocked";
			buy.popUp = new GameObject("PopUp");
			buy.unlockables = new GameObject("Unlockables");
			for (int i = 0; i < 4; i++)
			{
				GameObject item = Child("Item" + i, buy.unlockables.transform);
				Child("Image", item.transform);
				Child("Lock", item.transform);
				// Item prices are 50, 100, 150 and 200, so car 1 costs 100 and car 2 costs 150.
				Add<Text>("Label", Child("Price", item.transform).transform).text = (50 + 50 * i).ToString();
			}
		});
		Open("Garage");
		return LoadCar.instance;
	}

	static Vector3 CarAt(LoadCar load, int i) { return load.CarView.transform.GetChild(i).position; }

	[Fact]
	public void AFreshSaveIsSeededAndCar0MovedToTheSpawnPoint()
	{
		LoadCar load = Garage(0);
		// CarPrice 100 matches car 1's label. Each car gets one seeded spray key and a spray
		// number.
		var expected = new (string, int)[] { ("Car0unlocked", 1), ("CarToBuyNext", 1), ("CarPrice", 100), ("CarNumber", 0),
			("Car0spray2", 1), ("Car1spray4", 1), ("Car2spray0", 1), ("Car3spray5", 1),
			("Car0spray", 2), ("Car1spray", 4), ("Car2spray", 0), ("Car3spray", 5) };
		Assert.All(expected, e => Assert.Equal(e.Item2, PlayerPrefs.GetInt(e.Item1, -1)));
		Assert.Equal(load.SpawnPoint, CarAt(load, 0));
		Assert.Equal(new Vector3(10, 0, 0), CarAt(load, 1));
		// After start the car view and buttons are shown and the menu canvas hidden.
		Assert.True(load.CarView.activeSelf && load.Buttons.activeSelf && !load.Canvas.activeSelf);
		Assert.Equal("MainMenuLoaded", GoogleAnalytics.SentHits[0].label);
	}

	[Fact]
	public void ChoosingAnUnlockedCarPutsThePreviousOneBack()
	{
		PlayerPrefs.SetInt("Car1unlocked", 1);
		LoadCar load = Garage(0);
		// Car 1 takes the spawn point and car 0 goes back to its placed position. Choosing car 0
		// again reverses this and saves CarNumber 0.
		load.SpawnSelectedCar(1);
		Assert.Equal(load.SpawnPoint, CarAt(load, 1));
		Assert.Equal(Vector3.zero, CarAt(load, 0));
		load.SpawnSelectedCar(0);
		Assert.Equal(load.SpawnPoint, CarAt(load, 0));
		Assert.Equal(new Vector3(10, 0, 0), CarAt(load, 1));
		Assert.Equal(0, PlayerPrefs.GetInt("CarNumber"));
	}

	[Fact]
	public void ASavedGameSpawnsItsCarWithoutReseeding()
	{
		PlayerPrefs.SetInt("Car0unlocked", 1);
		PlayerPrefs.SetInt("Car1unlocked", 1);
		PlayerPrefs.SetInt("CarNumber", 1);
		LoadCar load = Garage(0);
		Assert.Equal(load.SpawnPoint, CarAt(load, 1));
		Assert.Equal(Vector3.zero, CarAt(load, 0));
		// No spray key is written, which shows seeding was skipped for a save with a chosen car.
		Assert.False(PlayerPrefs.HasKey("Car0spray"));
	}

	[Fact]
	public void ALockedCarIsBoughtAtItsLabelPriceWhenMoneyAllows()
	{
		PlayerPrefs.SetInt("TotalCarsBought", 4);
		// 150 - 100 leaves 50. The next car is 2 at its label price of 150, and the total of
		// bought cars goes from 4 to 5.
		LoadCar load = Garage(150);
		load.SpawnSelectedCar(1);
		Assert.Equal(50, Money.GetMoney());
		var expected = new (string, int)[] { ("Car1unlocked", 1), ("CarNumber", 1), ("CarToBuyNext", 2), ("CarPrice", 150),
			("TotalCarsBought", 5), ("CarsBoughtThisSession", 1), ("TimesGamePlayed", 0) };
		Assert.All(expected, e => Assert.Equal(e.Item2, PlayerPrefs.GetInt(e.Item1, -1)));
		// The first hit is the menu load. The two purchase hits carry the session count 1 and the
		// total 5.
		Assert.Equal(new[] { "car_session/bought/1", "car_session/bought/5" },
			GoogleAnalytics.SentHits.Skip(1).Select(h => h.category + "/" + h.action + "/" + h.label));
		Transform item = GameObject.Find("Unlockables").transform.GetChild(1);
		// Item children are Image, Lock and Price in that order. The bought item hides its lock
		// and price, while item 2 still shows its lock.
		Assert.False(item.GetChild(1).gameObject.activeSelf || item.GetChild(2).gameObject.activeSelf);
		Assert.True(GameObject.Find("Unlockables").transform.GetChild(2).GetChild(1).gameObject.activeSelf);
		Assert.False(CarBuy.instance.popUp.activeSelf);
		Assert.Equal(load.SpawnPoint, CarAt(load, 1));
	}

	[Fact]
	public void ALockedCarCostingMoreThanTheBalanceTakesNothing()
	{
		// 99 is below car 1's price of 100, so nothing is taken and car 0 stays at the spawn
		// point.
		LoadCar load = Garage(99);
		load.SpawnSelectedCar(1);
		Assert.Equal(99, Money.GetMoney());
		Assert.False(PlayerPrefs.HasKey("Car1unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("CarToBuyNext"));
		Assert.Equal(load.SpawnPoint, CarAt(load, 0));
	}

	[Fact]
	public void CarSelectOpensTheCarViewAndPlaysTheClickSound()
	{
		CarSelect select = null;
		StandIn.RegisterScene("Menu", () =>
		{
			select = Add<CarSelect>("CarSelect");
			select.Canvas = new GameObject("Canvas");
			select.Buttons = new GameObject("Buttons");
			select.CarView = new GameObject("CarView");
			select.Canvas.SetActive(false);
			select.CarView.SetActive(false);
			Add<PlaySoundOnClick>("Click").onClickSoundInfo = new SoundInformation { clip = AudioClip.Create("click", 441, 1, 44100, false) };
		});
		Open("Menu");
		// Clicking CarSelect shows the car view and canvas, hides the buttons, sends the
		// car_change hit and plays the click clip.
		select.SendMessage("OnMouseDown");
		Assert.True(select.CarView.activeSelf && select.Canvas.activeSelf && !select.Buttons.activeSelf);
		Assert.Equal("car_change/enter/", LastHit());
		Assert.True(GameObject.Find("Click").GetComponent<AudioSource>().isPlaying);
	}
}
