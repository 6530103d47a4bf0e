/*
 * Covers start-up and level bookkeeping through the FlowTest helpers. The Boot scene seeds
 * counters, counts launches and sends one analytics hit before loading Menu. LevelManager unlocks,
 * scores and loads levels by name or by zero-based index. The level select and the two lock
 * scripts turn PlayerPrefs keys into locked or open nodes. NotificationManager schedules a
 * reminder whose text depends on CarToBuyNext. State passes between steps only through
 * PlayerPrefs, the singletons and the sent hits, so each test sets what it needs before opening a
 * scene.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootAndLevelsTests : FlowTest
{
	/// <summary>
	/// The totals the first start must create at 0. The second-start test shows an existing total
	/// is kept.
	/// </summary>
	static readonly string[] Totals = { "TotalRaces", "TotalRacesDone", "TotalTuningDone", "TotalCarsBought",
		"TotalRepair", "TotalRepairDone", "TotalWashing", "TotalWashingDone" };

	static void StartGame()
	{
		// Boot's target scene is Menu, which Scenes registers as an empty scene.
		StandIn.RegisterScene("Boot", () => Add<Boot>("Boot").levelToLoad = "Menu");
		Scenes("Menu");
		Open("Boot");
	}

	[Fact]
	public void FirstStartSeedsCountersSendsInstalledAndLoadsTheStartScene()
	{
		KeepPrefsInFile();
		StartGame();
		Assert.Equal(1, PlayerPrefs.GetInt("GameOpened"));
		// Checking HasKey and the default -1 together catches both a missing key and a nonzero
		// one.
		Assert.All(Totals, k => Assert.True(PlayerPrefs.HasKey(k) && PlayerPrefs.GetInt(k, -1) == 0, k));
		Assert.Single(GoogleAnalytics.SentHits);
		Assert.Equal("game_run/installed/", LastHit());
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SecondStartCountsTheLaunchKeepsTotalsAndResetsSessionCounters()
	{
		KeepPrefsInFile();
		StartGame();
		// One total and two session counters are set before the restart, so the test can see which
		// kinds survive a new start.
		PlayerPrefs.SetInt("TotalRaces", 4);
		PlayerPrefs.SetInt("RacesThisSession", 3);
		PlayerPrefs.SetInt("WashingDoneThisSession", 2);
		Restart();
		StartGame();
		Assert.Equal(2, PlayerPrefs.GetInt("GameOpened"));
		// The label carries the launch count, here 2.
		Assert.Equal("game_run/launched/2", LastHit());
		Assert.Equal(4, PlayerPrefs.GetInt("TotalRaces"));
		Assert.Equal(0, PlayerPrefs.GetInt("RacesThisSession", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("WashingDoneThisSession", -1));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void AStarOnL1UnlocksL2AndNextLevelLoadsIt()
	{
		LevelScenes();
		Open("Menu");
		LevelManager levels = LevelManager.Instance;
		Assert.True(levels.isLevelUnlocked("L1"));
		Assert.False(levels.isLevelUnlocked("L2"));
		levels.loadLevel("L1");
		StandIn.Frame();
		// One star on L1 unlocks L2 by name. Index 2 is L3, which stays locked, since L1 is index
		// 0.
		levels.setLevelComplete("L1", 1, 10);
		Assert.True(levels.isLevelUnlocked("L2"));
		Assert.False(levels.isLevelUnlocked(2));
		levels.loadNextLevel();
		StandIn.Frame();
		Assert.Equal("L2", Application.loadedLevelName);
	}

	[Fact]
	public void CompletingKeepsTheBestStarsAndScoreUnderNameAndId()
	{
		LevelScenes();
		Open("Menu");
		LevelManager levels = LevelManager.Instance;
		// Id 1 is L2, so all three calls hit the same level. The best stars (3 over 1 and 2) and
		// the best score (80 over 50 and 20) are kept.
		levels.setLevelComplete(1, 3, 50);
		levels.setLevelComplete("L2", 1, 80);
		levels.setLevelComplete(1, 2, 20);
		Assert.Equal(3, levels.getLevelStars("L2"));
		Assert.Equal(80, levels.getLevelScore(1));
	}

	[Fact]
	public void NextLevelAfterTheLastLoadsTheMenu()
	{
		LevelScenes();
		Open("Menu");
		// Index 2 is L3, the last of the three, so loading the next level goes back to Menu.
		LevelManager.Instance.loadLevel(2);
		StandIn.Frame();
		Assert.Equal("L3", Application.loadedLevelName);
		LevelManager.Instance.loadNextLevel();
		StandIn.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void IdCallsThrowNotInitedBeforeInit()
	{
		// A fresh start of the player: the singleton holds no level list yet.
		typeof(LevelManager).GetField("levels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LevelManager.Instance, null);
		LevelManager levels = LevelManager.Instance;
		// The id overloads and getLevelCount are checked; each must throw
		// InvalidOperationException with the message "Not inited".
		Action[] calls = { () => levels.getLevelStars(0), () => levels.getLevelScore(0), () => levels.setLevelComplete(0, 1, 1),
			() => levels.loadLevel(0), () => levels.getLevelCount() };
		Assert.All(calls, c => Assert.Equal("Not inited", Assert.Throws<InvalidOperationException>(c).Message));
	}

	[Fact]
	public void LevelSelectLocksTheNodesOfLockedLevelsAndSavesTheUnlockedCount()
	{
		var locked = new Sprite();
		LevelNode[] nodes = null;
		LevelScenes();
		StandIn.RegisterScene("LevelSelect", () =>
		{
			nodes = Enumerable.Range(0, 3).Select(i =>
			{
				LevelNode n = Add<LevelNode>("Node" + i);
				n.image = n.gameObject.AddComponent<Image>();
				n.button = n.gameObject.AddComponent<Button>();
				n.stars = Child("Stars", n.transform);
				n.lockedImg = locked;
				return n;
			}).ToArray();
			Add<LevelSelectManager>("LevelSelect").levelNodes = nodes.ToList();
		});
		Open("Menu");
		// Completing L1 unlocks L2, so two of the three nodes are open. The third is disabled,
		// hides its stars and takes the locked sprite, while open nodes keep no sprite.
		LevelManager.Instance.setLevelComplete("L1", 2, 5);
		Open("LevelSelect");
		Assert.Equal(new[] { true, true, false }, nodes.Select(n => n.button.enabled));
		Assert.Equal(new[] { true, true, false }, nodes.Select(n => n.stars.activeSelf));
		Assert.Same(locked, nodes[2].image.sprite);
		Assert.Null(nodes[1].image.sprite);
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
	}

	static void LockScene(Type lockType)
	{
		StandIn.RegisterScene("Levels", () =>
		{
			// Covers for levels 2 to 15, each placed at x = i so a moved one is easy to tell
			// apart.
			for (int i = 2; i <= 15; i++) new GameObject("LockedLevel" + i).transform.position = new Vector3(i, 1, 0);
			new GameObject("Lock").AddComponent(lockType);
		});
		Open("Levels");
	}

	[Theory]
	[InlineData(typeof(LockLevel))]
	[InlineData(typeof(LevelController))]
	public void MissingLevelKeysAreCreatedAtZeroAndSetOnesKept(Type lockType)
	{
		// Level3 is preset to 1 to show that an existing key is kept.
		PlayerPrefs.SetInt("Level3", 1);
		LockScene(lockType);
		Assert.Equal(1, PlayerPrefs.GetInt("Level3"));
		// Range(2, 14) is levels 2 to 15. Levels 1 and 16 get no key.
		Assert.All(Enumerable.Range(2, 14).Where(i => i != 3), i => Assert.Equal(0, PlayerPrefs.GetInt("Level" + i, -1)));
		Assert.False(PlayerPrefs.HasKey("Level1"));
		Assert.False(PlayerPrefs.HasKey("Level16"));
	}

	[Fact]
	public void LevelControllerMovesTheCoversOfUnlockedLevelsAway()
	{
		PlayerPrefs.SetInt("Level3", 1);
		PlayerPrefs.SetInt("Level15", 1);
		LockScene(typeof(LevelController));
		// Covers of unlocked levels are moved to (2000, 0, 0), while a locked level's cover stays
		// where it was placed.
		Assert.Equal(new Vector3(2000, 0, 0), GameObject.Find("LockedLevel3").transform.position);
		Assert.Equal(new Vector3(2000, 0, 0), GameObject.Find("LockedLevel15").transform.position);
		Assert.Equal(new Vector3(2, 1, 0), GameObject.Find("LockedLevel2").transform.position);
	}

	static void NotificationStart()
	{
		StandIn.RegisterScene("Start", () => Add<NotificationManager>("Notifications"));
		Open("Start");
	}

	[Fact]
	public void FirstStartSchedulesTheReminderAndSavesItsIdAndTime()
	{
		NotificationStart();
		var n = Assert.Single(UM_NotificationController.Instance.Pending);
		// The first start schedules one reminder with this title and text and a delay of 20
		// seconds.
		Assert.Equal(("Kids Cars: Offroad Racing", "Hey! You still have cars to unlock!", 20), (n.title, n.text, n.delaySeconds));
		Assert.Equal(n.id, PlayerPrefs.GetInt("NotificationId"));
		// The set time is stored as a DateTime string and must read back within 2 s of now.
		Assert.InRange(DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("NotificationSetTime")), TimeSpan.Zero, TimeSpan.FromSeconds(2));
	}

	// A later start: the scene again on the same device, which keeps the pending reminders.
	[Theory]
	[InlineData(3, 0, true, "Hey! You still have cars to unlock!")]
	[InlineData(4, 30, false, "Hey! Your cars are waiting for an upgrade!")]
	public void LaterStartCancelsARecentReminderAndSchedulesByCarToBuyNext(int carToBuyNext, int secondsAgo, bool cancelled, string text)
	{
		NotificationStart();
		int first = PlayerPrefs.GetInt("NotificationId");
		// Backdating the saved time decides the case. With 0 s ago and CarToBuyNext 3, the earlier
		// reminder is cancelled and the "unlock" text is used. With 30 s ago and CarToBuyNext 4,
		// it stays pending and the "upgrade" text is used.
		PlayerPrefs.SetString("NotificationSetTime", DateTime.Now.AddSeconds(-secondsAgo).ToString());
		PlayerPrefs.SetInt("CarToBuyNext", carToBuyNext);
		Open("Start");
		var pending = UM_NotificationController.Instance.Pending;
		Assert.Equal(!cancelled, pending.Any(p => p.id == first));
		// The new reminder's title and its 24 s delay are the same in both cases.
		Assert.Equal(("Kids Car: Offroad Racing", text, 24), (pending.Last().title, pending.Last().text, pending.Last().delaySeconds));
		Assert.Equal(pending.Last().id, PlayerPrefs.GetInt("NotificationId"));
	}
}
