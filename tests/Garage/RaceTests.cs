/*
 * Drives the 2D race through CarSceneController and checks car physics, pickups, checkpoints, the
 * win screen, saved car state, pause, buying and background wrap. Race registers Track1 with cars
 * under Cars, a camera with BGWrap, a game root and a tagged controller, loads it and runs one
 * frame before returning the controller; Track2 is registered empty as the next level. Car and
 * Offer find objects again through the saved CarNumber and the fixed child order of the game root.
 * Results are read from PlayerPrefs, MoneyManager, analytics hits and transforms.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 9: the 2D race (CarSceneController with CarMove, AirTest, Checkpoint, NotifyFinish, RacingCoin,
// CarGameBoost, RacingGameOverCheck2D, BGWrap and CameraFollowCar).
public class RaceTests : StandInTest
{
	/// <summary>
	/// -12 rad/s² over one 0.02 s fixed step is -0.24 rad/s, about -13.75 degrees per second of
	/// change in a wheel's angularVelocity per step.
	/// </summary>
	const float StepSpin = -12f * 0.02f * Mathf.Rad2Deg;   // torque -0.2 * (3 / 0.5 * 10) for one fixed step

	public RaceTests()
	{
		// Statics survive between tests, so they are reset before each race.
		Garage.FreshStatics();
	}

	// The track: camera (CameraFollowCar, BGWrap child), three 10-wide layers, the cars, the game root
	// (0 win screen with Panel/[Stars, Offers/[Upgrade, Buy, Fix]], 1 hud, 2 controls, 3 popup) and
	// the controller (tag "controller"); fit adds parts to each car.
	static CarSceneController Race(int money, int cars = 2, System.Action<GameObject> fit = null)
	{
		CarSceneController c = null;
		StandIn.RegisterScene("Track1", () =>
		{
			Garage.Money(money);
			Camera cam = Kit.Camera();
			BGWrap bg = Garage.Add<BGWrap>(cam.transform, "BG");
			bg.parallaxInfo = new[] { new ParallaxInfo
			{
				// Three layers 10 apart at x -7, 3 and 13, matching appendX 10; the wrap test
				// moves the car past them.
				backgroundToWrap = new[] { -7f, 3f, 13f }.Select(x => Garage.Child(null, "Layer", x, 1f).transform).ToArray(),
				globalBG = Garage.Child(null, "Horizon").transform,
				appendX = 10f,
				distanceCheck = 15f,
			} };
			Transform all = new GameObject("Cars").transform;
			GameObject[] carObjects = Enumerable.Range(0, cars).Select(n => Garage.Car(all, n, true)).ToArray();
			foreach (GameObject car in carObjects) fit?.Invoke(car);
			GameObject root = new GameObject("GameRoot");
			root.AddComponent<LevelLoader>();
			GameObject win = Garage.Child(root.transform, "Win");
			win.SetActive(false);
			GameObject panel = Garage.Child(win.transform, "Panel");
			Garage.Child(panel.transform, "Stars");
			GameObject offers = Garage.Child(panel.transform, "Offers");
			// The offers start hidden; the win screen shows just one of Upgrade, Buy and Fix.
			foreach (string o in new[] { "Upgrade", "Buy", "Fix" }) Garage.Child(offers.transform, o).SetActive(false);
			foreach (string o in new[] { "Hud", "Controls", "PopUp" }) Garage.Child(root.transform, o);
			GameObject ctl = new GameObject("Controller");
			ctl.tag = "controller";
			Garage.Child(ctl.transform, "LoadingScreen").SetActive(false);
			c = ctl.AddComponent<CarSceneController>();
			c.cars = carObjects;
			c.spawnPoint = Garage.Child(null, "Spawn", 3f, 1f).transform;
			c.bgWrap = bg;
			c.carFollow = cam.gameObject.AddComponent<CameraFollowCar>();
			c.Camera = cam.gameObject;
			c.gameRoot = root;
			c.fade = Garage.Child(null, "Fade");
			c.fade.SetActive(false);
			// Child 2 of the root is Controls, in the order Win, Hud, Controls, PopUp.
			c.controlsRoot = root.transform.GetChild(2).gameObject;
			c.go = Garage.Child(null, "Go");
			c.coinText = Garage.Add<Text>(win.transform, "Coins");
			c.time = Garage.Add<Text>(win.transform, "Time");
			c.coinAudio = new[] { Garage.Add<AudioSource>(ctl.transform, "Coin") };
			c.winAudio = Garage.Add<AudioSource>(ctl.transform, "WinSound");
		});
		// Track2 exists so that buying a car can load the next track.
		StandIn.RegisterScene("Track2", () => { });
		StandIn.LoadScene("Track1");
		StandIn.Frame();
		return c;
	}

	/// <summary>
	/// An unset CarNumber reads as 0, so by default the first car is the player's.
	/// </summary>
	static CarMove Car(CarSceneController c) { return c.cars[PlayerPrefs.GetInt("CarNumber")].GetComponent<CarMove>(); }

	/// <summary>
	/// Root child 0 is Win, its child 0 Panel, Panel's child 1 Offers, and i picks Upgrade (0), Buy
	/// (1) or Fix (2).
	/// </summary>
	static GameObject Offer(CarSceneController c, int i) { return c.gameRoot.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(i).gameObject; }

	[Fact]
	public void RaceWithACoinToTheFinishShowsTheWinScreenOnce()
	{
		CarSceneController c = Race(10);
		Collider2D player = Garage.Player();
		c.moveForward();
		// The finish comes after 64.3 s of driving, which the win screen shows as "1 : 5".
		StandIn.RunSeconds(64.3f);
		c.carStop();
		GameObject coin = new GameObject("Coin", typeof(RacingCoin));
		coin.SendMessage("OnTriggerExit2D", player);
		GameObject finish = new GameObject("Finish");
		finish.AddComponent<NotifyFinish>().controller = c;
		finish.SendMessage("OnTriggerEnter2D", player);
		// The finish trigger fires twice, yet rewards count once: one track reward and one
		// TimesGamePlayed.
		finish.SendMessage("OnTriggerEnter2D", player);
		StandIn.RunSeconds(1f);

		Assert.False(coin.activeSelf);
		Assert.True(c.gameRoot.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(c.controlsRoot.activeSelf);
		Assert.Equal("26", c.coinText.text);
		Assert.Equal("1 : 5", c.time.text);
		// Starting money 10, plus 1 for the coin, plus the track reward.
		Assert.Equal(10 + 1 + MoneyManager.RewardPerTrack, MoneyManager.instance.GetMoney());
		Assert.Equal(3, LevelManager.Instance.getLevelStars("Track1"));
		Assert.Equal(1, LevelManager.Instance.getLevelScore("Track1"));
		Assert.Equal(1, PlayerPrefs.GetInt("TimesGamePlayed"));
		Assert.True(Offer(c, 0).activeSelf);
		Garage.NoExceptions();
	}

	[Fact]
	public void TheSavedCarStartsDynamicAtTheSpawnPointAndIsFollowed()
	{
		PlayerPrefs.SetInt("CarNumber", 1);
		CarSceneController c = Race(0);
		CarMove chosen = c.cars[1].GetComponent<CarMove>(), other = c.cars[0].GetComponent<CarMove>();
		Assert.True(c.cars[1].activeSelf);
		// The chosen car's body and wheels are dynamic and the other car's are kinematic.
		Assert.False(chosen.CarBody.GetComponent<Rigidbody2D>().isKinematic);
		Assert.False(chosen.Wheels[1].GetComponent<Rigidbody2D>().isKinematic);
		Assert.True(other.CarBody.GetComponent<Rigidbody2D>().isKinematic);
		Assert.True(other.Wheels[0].GetComponent<Rigidbody2D>().isKinematic);
		Garage.Near(new Vector3(3f, 1f, 0f), chosen.CarBody.transform.position);
		Assert.Same(chosen.followTarget, c.carFollow.target);
		Assert.Same(chosen.CarBody.transform, c.bgWrap.parallaxInfo[0].car);
	}

	[Fact]
	public void ButtonsDriveTheWheelsCentreOfMassAndEnginePitch()
	{
		CarSceneController c = Race(0);
		CarMove car = Car(c);
		Rigidbody2D wheel = car.Wheels[0].GetComponent<Rigidbody2D>();
		c.moveForward();
		// Five frames let the drive start; the sixth measures one step's change against StepSpin.
		StandIn.RunFrames(5);
		float before = wheel.angularVelocity;
		StandIn.Frame();
		Assert.Equal(StepSpin, wheel.angularVelocity - before, 2);
		// Forward moves the centre of mass to the Front point at x 0.5; backwards moves it to Back
		// at -0.5.
		Assert.Equal(new Vector2(0.5f, 0f), car.rigidbody.centerOfMass);
		Assert.True(car.engineSound.pitch > 1f);
		StandIn.RunSeconds(3f);
		// After 3 s more the engine pitch is near 1.8; after stopping it falls back to exactly 1.
		Assert.InRange(car.engineSound.pitch, 1.79f, 1.811f);

		c.moveBackwards();
		StandIn.Frame();
		before = wheel.angularVelocity;
		StandIn.Frame();
		Assert.Equal(-StepSpin, wheel.angularVelocity - before, 2);
		Assert.Equal(new Vector2(-0.5f, 0f), car.rigidbody.centerOfMass);

		c.carStop();
		StandIn.Frame();
		before = wheel.angularVelocity;
		StandIn.Frame();
		// Once stopped, the wheel's angular velocity no longer changes between steps.
		Assert.Equal(0f, wheel.angularVelocity - before, 3);
		StandIn.RunSeconds(2f);
		Assert.Equal(1f, car.engineSound.pitch);
	}

	[Fact]
	public void CoinsAndBoostsCountForThePlayerOnlyAndTheBoostEnds()
	{
		CarSceneController c = Race(5);
		c.boostDuration = 2f;
		CarMove car = Car(c);
		Collider2D stone = new GameObject("Stone").AddComponent<BoxCollider2D>();
		GameObject coin = new GameObject("Coin", typeof(RacingCoin)), boost = new GameObject("Boost", typeof(CarGameBoost));
		// A collider without the Player tag picks up nothing: both stay active and money stays 5.
		coin.SendMessage("OnTriggerExit2D", stone);
		boost.SendMessage("OnTriggerEnter2D", stone);
		Assert.True(coin.activeSelf && boost.activeSelf);
		Assert.Equal(5, MoneyManager.instance.GetMoney());

		coin.SendMessage("OnTriggerExit2D", Garage.Player());
		boost.SendMessage("OnTriggerEnter2D", Garage.Player());
		Assert.Equal(6, MoneyManager.instance.GetMoney());
		Assert.False(coin.activeSelf || boost.activeSelf);
		// The boost raises MaxSpeed from 130 to 195 and Acceleration from 15 to 45 and plays nos
		// for boostDuration 2 s: still on at 1.9 s, gone by 2.1 s.
		Assert.Equal(195, car.MaxSpeed);
		Assert.Equal(45f, car.Acceleration, 3);
		Assert.True(car.nos.isPlaying);
		StandIn.RunSeconds(1.9f);
		Assert.Equal(195, car.MaxSpeed);
		StandIn.RunSeconds(0.2f);
		Assert.Equal(130, car.MaxSpeed);
		Assert.Equal(15f, car.Acceleration, 3);
		Assert.False(car.nos.isPlaying);
	}

	static GameObject Checkpoint(CarSceneController c, float x)
	{
		GameObject go = Garage.Child(null, "Checkpoint", x, 0f);
		go.AddComponent<Checkpoint>().controller = c;
		return go;
	}

	// The host keeps the car's body in contact for the given seconds (one physics step a frame).
	static void Stuck(GameObject body, float seconds)
	{
		Collision2D hit = new Collision2D(new GameObject("Ground").AddComponent<BoxCollider2D>());
		// At 0.02 s a step, 3 s is 150 frames, each followed by one contact message.
		for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++)
		{
			StandIn.Frame();
			body.SendMessage("OnCollisionStay2D", hit);
		}
	}

	[Fact]
	public void FiveSecondsStuckAddsDamageAndRespawnsAtTheCheckpointEnteredLast()
	{
		CarSceneController c = Race(0);
		GameObject body = Car(c).CarBody;
		body.AddComponent<RacingGameOverCheck2D>();
		GameObject a = Checkpoint(c, 20f), b = Checkpoint(c, 40f);
		Collider2D player = Garage.Player();
		a.SendMessage("OnTriggerEnter2D", player);
		b.SendMessage("OnTriggerEnter2D", player);
		// Entering a again after b leaves b as the last checkpoint, so the respawn goes to x 40.
		a.SendMessage("OnTriggerEnter2D", player);
		Assert.Same(b.transform, c.lastCheckpoint);

		body.transform.position = new Vector3(50f, 5f, 0f);
		// A gap of more than a second starts the collision time again.
		Stuck(body, 3f);
		StandIn.RunSeconds(1.5f);
		// 3 s, a 1.5 s gap, then 4.8 s: the gap restarted the clock, so 4.8 s is still short of
		// five and the car has not moved.
		Stuck(body, 4.8f);
		Assert.Equal(50f, body.transform.position.x);
		// 0.3 s more passes five seconds: the body goes to b at (40, 0), the smoke emits 10 per
		// second and a car_flipped_over hit is sent.
		Stuck(body, 0.3f);
		Garage.Near(new Vector3(40f, 0f, 0f), body.transform.position);
		// Child 7 of the body is Smoke, after the two wheels, the four parts and Dirt.
		Assert.Equal(10f, body.transform.GetChild(7).GetComponent<ParticleSystem>().emission.rateOverTime.constant);
		Assert.Equal("car_flipped_over", GoogleAnalytics.SentHits.Last().action);
	}

	[Fact]
	public void AirTestSwitchesTheCarIntoAndOutOfTheAirWhereTheButtonsOnlyTurnIt()
	{
		CarSceneController c = Race(0);
		CarMove car = Car(c);
		AirTest air = Garage.Add<AirTest>(car.transform, "AirTest");
		air.carMove = car;
		Collider2D ground = new GameObject("Ground").AddComponent<BoxCollider2D>();
		c.moveForward();
		// Three frames of ground contact with forward held put the centre of mass at Front.
		for (int i = 0; i < 3; i++)
		{
			StandIn.Frame();
			air.SendMessage("OnTriggerStay2D", ground);
		}
		Assert.Equal(new Vector2(0.5f, 0f), car.rigidbody.centerOfMass);
		// The step after the last contact still sees it; the next one finds the car in the air.
		StandIn.RunFrames(2);
		Assert.Equal(Vector2.zero, car.rigidbody.centerOfMass);
		Rigidbody2D body = car.CarBody.GetComponent<Rigidbody2D>();
		float spin = body.angularVelocity;
		StandIn.Frame();
		// In the air, forward held lowers the body's angular velocity from one step to the next.
		Assert.True(body.angularVelocity < spin);
		c.showWin();	// the finish crossed in the air with forward held
		StandIn.RunFrames(3);
		Assert.True(c.gameRoot.transform.GetChild(0).gameObject.activeSelf);
		c.carStop();
		air.SendMessage("OnTriggerStay2D", ground);
		Assert.Equal(new Vector2(0.5f, 0f), car.rigidbody.centerOfMass);
	}

	[Theory]
	[InlineData(30f, 0, 0, 2, "showed_with_repair")]
	[InlineData(0f, 200, 2, 1, "showed_with_buy")]
	[InlineData(0f, 50, 2, 0, "showed_with_upgrade")]
	public void TheWinScreenOffersRepairBuyOrUpgrade(float damage, int money, int plays, int offer, string hit)
	{
		// Price 100: damage 30 offers Fix (2), no damage with 200 money and 2 plays offers Buy
		// (1), and 50 money, short of the price, offers Upgrade (0); each sends its own
		// showed_with hit.
		PlayerPrefs.SetFloat("Car0damage", damage);
		PlayerPrefs.SetInt("CarPrice", 100);
		PlayerPrefs.SetInt("CarToBuyNext", 1);
		PlayerPrefs.SetInt("TimesGamePlayed", plays);
		CarSceneController c = Race(money);
		c.showWin();
		StandIn.Frame();
		for (int i = 0; i < 3; i++)
			Assert.Equal(i == offer, Offer(c, i).activeSelf);
		Assert.Contains(GoogleAnalytics.SentHits, h => h.action == hit);
	}

	[Fact]
	public void ARaceCarShowsItsSavedDamageStageAndAFlipOverRespawnAndTheFinishAdvanceIt()
	{
		PlayerPrefs.SetInt("CarDamage", 0);
		// Each car gets two damage stages with sprites dmg0 to dmg2; the saved CarDamage 0 shows
		// dmg0.
		CarSceneController c = Race(0, 2, car => CarDamageTests.Fit(car, 2));
		CarDamageController d = Car(c).GetComponent<CarDamageController>();
		Assert.Equal("dmg0", d.dmgSpriteRenderer.sprite.name);
		c.FixCar();
		Assert.Equal("dmg1", d.dmgSpriteRenderer.sprite.name);
		// Seed(true) lets the finish roll advance the car, so showWin takes the saved stage to 2,
		// the last of two, and the car is totaled.
		Random.InitState(CarDamageTests.Seed(true));
		c.showWin();
		Assert.Equal(2, PlayerPrefs.GetInt("CarDamage"));
		Assert.True(d.CarIsTotaled());
	}

	[Fact]
	public void TheFinishSavesDirtAndDamageOfThatCar()
	{
		PlayerPrefs.SetInt("CarNumber", 1);
		PlayerPrefs.SetFloat("Car1damage", 10f);
		PlayerPrefs.SetFloat("Car1dirt", 1.5f);
		CarSceneController c = Race(0);
		c.showWin();
		Assert.Equal(15f, PlayerPrefs.GetFloat("Car1damage"));	// stored 10, plus 5 for the race
		// Dirt 1.5 is saved as 1 after the race, and nothing is stored for car 0, which was not
		// driven.
		Assert.Equal(1f, PlayerPrefs.GetFloat("Car1dirt"));
		Assert.False(PlayerPrefs.HasKey("Car0damage") || PlayerPrefs.HasKey("Car0dirt"));
		Assert.True(Offer(c, 2).activeSelf);
	}

	[Fact]
	public void PauseTogglesTimeScaleFadeAndControls()
	{
		CarSceneController c = Race(0);
		c.pause();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(c.fade.activeSelf);
		Assert.False(c.controlsRoot.activeSelf);
		c.pause();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(c.fade.activeSelf);
		Assert.True(c.controlsRoot.activeSelf);
	}

	[Fact]
	public void BuyCarBuysTheNextCarOnlyWhenMoneyAllows()
	{
		LevelManager.Instance.init(new[] { "Track1", "Track2" }, "Menu");
		PlayerPrefs.SetInt("Car0unlocked", 1);
		PlayerPrefs.SetInt("CarToBuyNext", 1);
		PlayerPrefs.SetInt("CarPrice", 100);
		PlayerPrefs.SetInt("TimesGamePlayed", 4);
		CarSceneController c = Race(75);
		// 75 is short of the price 100, so nothing unlocks; 75 + 125 = 200 then pays 100 and
		// leaves 100.
		c.BuyCar();
		Assert.False(PlayerPrefs.HasKey("Car1unlocked"));
		MoneyManager.instance.AddMoney(125);
		c.BuyCar();
		StandIn.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("Car1unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("CarNumber"));
		Assert.Equal(0, PlayerPrefs.GetInt("TimesGamePlayed"));
		Assert.Equal(100, MoneyManager.instance.GetMoney());
		Assert.Equal(2, PlayerPrefs.GetInt("CarToBuyNext"));
		// The next car becomes 2 at price 150, plays reset to 0, and Track2, after Track1 in
		// LevelManager's list, loads on the next frame.
		Assert.Equal(150, PlayerPrefs.GetInt("CarPrice"));
		Assert.Equal("Track2", Application.loadedLevelName);
	}

	[Fact]
	public void BackgroundsWrapAndMoveWithTheCarTheCameraFollows()
	{
		CarSceneController c = Race(0);
		Transform body = Car(c).CarBody.transform;
		// Moves the body from x 3.5 to 15 in steps of 0.5, one frame each, so the camera and wrap
		// follow step by step.
		for (float x = 3.5f; x <= 15f; x += 0.5f)
		{
			body.position = new Vector3(x, 1f, 0f);
			StandIn.Frame();
		}
		StandIn.Frame();
		// Only the -7 layer moved: 22 behind the car at x 15, it went ahead by 30, three layers of
		// 10, to 23.
		Assert.Equal(new[] { 3f, 13f, 23f }, c.bgWrap.parallaxInfo[0].backgroundToWrap.Select(t => t.position.x));
		// The camera keeps the body's x and y at z -1; the horizon moves at 0.8 of the car's x,
		// here 12.
		Garage.Near(new Vector3(15f, 1f, -1f), c.Camera.transform.position);
		Assert.Equal(15f * 0.8f, c.bgWrap.parallaxInfo[0].globalBG.position.x, 3);
	}
}

// Job 10: car damage stages (CarDamageController): its rules, run by the host as Unity messages.
public class CarDamageTests : StandInTest
{
	// Damage stages on a car object, shown by its own renderer.
	internal static CarDamageController Fit(GameObject go, int stages)
	{
		CarDamageController d = go.AddComponent<CarDamageController>();
		d.maxDmgStates = stages;
		// stages + 1 sprites, dmg0 to dmgN, so stage i shows dmgi; the renderer starts on a clean
		// sprite.
		d.damageSprites = Enumerable.Range(0, stages + 1).Select(i => Garage.Sprite("dmg" + i)).ToList();
		d.dmgSpriteRenderer = go.AddComponent<SpriteRenderer>();
		d.dmgSpriteRenderer.sprite = Garage.Sprite("clean");
		return d;
	}

	static CarDamageController Car(int stages = 2)
	{
		// Named Car1, matching the Car1Damage key the tests read; Enable loads the saved stage.
		CarDamageController d = Fit(new GameObject("Car1"), stages);
		d.Enable();
		return d;
	}

	[Fact]
	public void FlipsAdvanceAndSaveTheStageUntilTheCarIsTotaled()
	{
		CarDamageController d = Car();
		// With nothing saved, Enable stores -1 (no damage) and keeps the clean sprite.
		Assert.Equal(-1, PlayerPrefs.GetInt("Car1Damage"));
		Assert.Equal("clean", d.dmgSpriteRenderer.sprite.name);
		d.SendMessage("OnCarFlip");
		Assert.Equal("dmg0", d.dmgSpriteRenderer.sprite.name);
		Assert.Equal(0, PlayerPrefs.GetInt("Car1Damage"));
		d.SendMessage("OnCarFlip");
		// Flips two and three reach stage 2 of 2, so the car is totaled; a fourth flip leaves
		// dmg2.
		d.SendMessage("OnCarFlip");
		Assert.True(d.CarIsTotaled());
		Assert.Equal(2, PlayerPrefs.GetInt("Car1Damage"));
		d.SendMessage("OnCarFlip");
		Assert.Equal("dmg2", d.dmgSpriteRenderer.sprite.name);
	}

	[Fact]
	public void EnableLoadsTheSavedStageAndResetDamageClearsIt()
	{
		PlayerPrefs.SetInt("Car1Damage", 1);
		CarDamageController d = Car();
		Assert.Equal("dmg1", d.dmgSpriteRenderer.sprite.name);
		d.resetDamage();
		// resetDamage clears the sprite and stores -1 again.
		Assert.Null(d.dmgSpriteRenderer.sprite);
		Assert.Equal(-1, PlayerPrefs.GetInt("Car1Damage"));
	}

	[Fact]
	public void AListWithoutASpriteForTheLastStageIsReported()
	{
		CarDamageController d = Fit(new GameObject("Car1"), 2);
		// Removing dmg2 leaves two sprites for stages 0 to 2, which Enable reports.
		d.damageSprites.RemoveAt(2);
		d.Enable();
		Assert.Contains("Error: There are more damage states than damage sprites.", StandIn.Logs);
	}

	// A seed whose first Range(0, 100) roll is above 50 (allow) or not.
	internal static int Seed(bool allow)
	{
		// Tries seeds 0, 1, 2 and on until the first roll matches; Range(0, 100) gives 0 to 99, so
		// above 50 means 51 to 99.
		for (int s = 0; ; s++)
		{
			Random.InitState(s);
			if (Random.Range(0, 100) > 50 == allow) return s;
		}
	}

	[Theory]
	[InlineData(true, 0, 0)]
	[InlineData(false, 0, -1)]
	[InlineData(true, 2, 1)]
	public void AFinishAdvancesTheStageWhenTheRollAllowsAndFewFlipsWereTaken(bool allow, int flips, int stage)
	{
		// Four stages; two flips put the car at stage 1.
		CarDamageController d = Car(4);
		for (int i = 0; i < flips; i++) d.SendMessage("OnCarFlip");
		Random.InitState(Seed(allow));
		d.SendMessage("OnCarFinish");
		// An allowed roll with no flips moves -1 to 0, a refused one keeps -1, and after two flips
		// the allowed roll keeps stage 1.
		Assert.Equal(stage, PlayerPrefs.GetInt("Car1Damage"));
	}
}
