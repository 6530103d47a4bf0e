/*
 * Checks scene navigation: LevelLoader calls, the loading screen, menu and escape buttons, the
 * scene order, the movie close button and URL opening. Most tests first call Levels, which gives
 * each level scene a LevelLoader with a hidden loading screen and opens Menu then L1, so L1 is
 * loaded and L2 comes next. Each test makes one call, advances StandIn by frames or seconds, and
 * then reads Application.loadedLevelName, the last analytics hit, StandIn.Logs or object state.
 * Loads land on the next frame, so asserts before and after StandIn.Frame see different scenes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NavigationTests : FlowTest
{
	/// <summary>
	/// Read anew on each use because each loaded level holds its own LevelLoader; a reference kept
	/// across a load ends up destroyed, as the restart test checks.
	/// </summary>
	static LevelLoader Loader { get { return LevelLoader.Instance; } }

	// Menu, then L1: every level holds a LevelLoader with its (hidden) loading screen.
	static void Levels(bool interstitial = false)
	{
		if (interstitial)
		{
			// The ad system, not ready yet (no ad server here), and an interstitial handler kept across scenes.
			var ads = new GameObject("Ads");
			// Inactive, with AdController.instance set to it, so the interstitial tests see a "No
			// ad" log for each load that goes through the handler.
			ads.SetActive(false);
			// DontDestroyOnLoad keeps both objects alive through the loads the tests trigger.
			Object.DontDestroyOnLoad(ads);
			AdController.instance = ads.AddComponent<AdController>();
			var handler = new GameObject("Interstitial");
			Object.DontDestroyOnLoad(handler);
			handler.AddComponent<AdInterstitialHandler>();
		}
		LevelScenes(() =>
		{
			LevelLoader loader = Add<LevelLoader>("LevelLoader");
			loader.ShowInterstitial = interstitial;
			loader.LoadingScreen = new GameObject("Loading");
			loader.LoadingScreen.SetActive(false);
		});
		Scenes("LevelSelect");
		Open("Menu");
		Open("L1");
	}

	[Fact]
	public void NextSendsTheHitAndLoadsTheNextLevel()
	{
		Levels();
		Loader.loadNext();
		StandIn.Frame();
		// loadNext sends this hit and moves from L1 to L2; with ShowInterstitial off, no "No ad"
		// log appears.
		Assert.Equal("win_screen/clicked_play/", LastHit());
		Assert.Equal("L2", Application.loadedLevelName);
		Assert.DoesNotContain("No ad", StandIn.Logs);
	}

	[Theory]
	[InlineData("menu", "Menu")]
	[InlineData("index", "L3")]
	[InlineData("name", "L3")]
	[InlineData("restart", "L1")]
	public void LoaderLoadsMenuLevelsAndRestartsWithNormalTime(string call, string scene)
	{
		Levels();
		LevelLoader first = Loader;
		// Time is frozen first so the last assert can tell that restart sets timeScale back to 1
		// while menu and level loads leave it at 0.
		Time.timeScale = 0f;
		if (call == "menu") Loader.loadMenu();
		if (call == "index") Loader.loadLevel(3);
		if (call == "name") Loader.loadLevel("L3");
		if (call == "restart") Loader.restart();
		StandIn.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
		// Unity's == reports a destroyed object as null: L1's loader went with its scene.
		Assert.True(first == null);
		Assert.Equal(call == "restart" ? 1f : 0f, Time.timeScale);
	}

	[Fact]
	public void WithShowInterstitialTheHandlerShowsBeforeLoadsButNotByName()
	{
		Levels(true);
		Loader.loadLevel("L2");
		StandIn.Frame();
		// Loading by name skips the interstitial, so no "No ad" log yet.
		Assert.DoesNotContain("No ad", StandIn.Logs);
		Loader.loadLevel(3);
		// Loading by index logs "No ad" at once, but the load itself waits for the next frame, so
		// L2 is still the scene.
		Assert.Single(StandIn.Logs, "No ad");
		Assert.Equal("L2", Application.loadedLevelName);
		StandIn.Frame();
		Loader.loadMenu();
		StandIn.Frame();
		// loadMenu adds the second "No ad": index and menu loads both go through the handler.
		Assert.Equal(2, StandIn.Logs.Count(l => l == "No ad"));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0f)]
	[InlineData(0.5f)]
	public void LoadSceneLoadsAtOnceWithTheLoadingScreenOrAfterItsDelay(float delay)
	{
		Levels();
		LoadScene button = Add<LoadScene>("Play");
		button.scene = "L3";
		button.sceneEndDelay = delay;
		button.onClick();
		// Read right after the click: with no delay the loading screen is already shown, with 0.5
		// it is not.
		bool shown = Loader.LoadingScreen.activeSelf;
		StandIn.RunSeconds(0.4f);
		// At 0.4 s a 0.5 s delay still leaves L1; by 0.6 s both cases have reached L3.
		Assert.Equal(delay > 0 ? "L1" : "L3", Application.loadedLevelName);
		Assert.Equal(delay == 0, shown);
		StandIn.RunSeconds(0.2f);
		Assert.Equal("L3", Application.loadedLevelName);
	}

	[Fact]
	public void SceneSelectShowsTheLoadingScreenAndLoadsItsIndex()
	{
		Levels();
		Add<SceneSelect>("Level3").index = 3;
		// OnMouseDown is sent by name, as for a click; the loading screen shows before the load
		// lands on the next frame.
		GameObject.Find("Level3").SendMessage("OnMouseDown");
		Assert.True(Loader.LoadingScreen.activeSelf);
		StandIn.Frame();
		Assert.Equal("L3", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("play", "LevelSelect")]
	[InlineData("exit", "LevelSelect")]
	[InlineData("reload", "L1")]
	public void MenuButtonsLoadTheirScene(string button, string scene)
	{
		Levels();
		var marker = new GameObject("Marker");
		if (button == "play") Add<PlayController>("Play").Play();
		if (button == "exit") Add<ExitController>("Exit").ExitToMainMenu();
		if (button == "reload") Add<ReloadScene>("Reload").reloadThisScene();
		StandIn.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
		// The marker made in L1 is destroyed by the load, so even a reload of L1 gives a fresh
		// scene.
		Assert.True(marker == null);
	}

	[Fact]
	public void NextSceneEndsTheMiniGameAndLoadsTheNextInTheSceneOrder()
	{
		var order = ScriptableObject.CreateInstance<SceneOrder>();
		// Node 0 (A) points at node 1 (B) through its first selected id, so B follows A.
		order.sceneNodes = new[] { new SceneNode(0, "A", new Rect()), new SceneNode(1, "B", new Rect()) };
		order.sceneNodes[0].selectedNodeId[0] = 1;
		StandIn.AddResource("scene", order);
		StandIn.RegisterScene("A", () =>
		{
			AddGameScene().endSceneDelay = 0.5f;
			Add<NextScene>("Next");
		});
		Scenes("B");
		Open("A");
		GameObject.Find("Next").SendMessage("OnMouseDown");
		StandIn.RunSeconds(0.3f);
		// At 0.3 s of a 0.5 s end delay the end hit for A is sent but A is still loaded; at 0.6 s
		// B is.
		Assert.Equal("level/end/A", LastHit());
		Assert.Equal("A", Application.loadedLevelName);
		StandIn.RunSeconds(0.3f);
		Assert.Equal("B", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("0", true, "Game")]
	[InlineData("Menu", false, "Menu")]
	public void EscapeButtonQuitsOnTheMainMenuAndLoadsItsSceneElsewhere(string levelName, bool quits, string scene)
	{
		// The menu's own button quits: a press held over the load must not reach it.
		StandIn.RegisterScene("Menu", () => Add<EscapeButton>("Escape").levelName = "0");
		StandIn.RegisterScene("Game", () => Add<EscapeButton>("Escape").levelName = levelName);
		Open("Game");
		// The key stays down for three frames, across the load: with levelName "0" Game quits and
		// stays loaded, with "Menu" Menu loads and its own quitting button must not act on the
		// held press.
		StandIn.HoldKey(KeyCode.Escape);
		StandIn.RunFrames(3);
		Assert.Equal(quits, StandIn.QuitCalled);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void EachEscapePressStepsFromPuzzleToLevelSelectToMainMenuAndNoFurther()
	{
		foreach (string name in new[] { "RepairPuzzle", "RepairLevelSelect", "StartReworked" })
			StandIn.RegisterScene(name, () => Add<EscapeController>("Escape"));
		Open("RepairPuzzle");
		var seen = Enumerable.Range(0, 3).Select(i =>
		{
			StandIn.HoldKey(KeyCode.Escape);
			StandIn.RunFrames(3);	// one press held over the load
			StandIn.HoldKey(KeyCode.Escape, false);
			StandIn.Frame();
			return Application.loadedLevelName;
		}).ToArray();
		// Three presses: puzzle to level select, level select to StartReworked, and then
		// StartReworked stays.
		Assert.Equal(new[] { "RepairLevelSelect", "StartReworked", "StartReworked" }, seen);
	}

	[Fact]
	public void CloseMovieButtonHidesThePlayerAndBringsBackTheButtons()
	{
		GameObject start = null, player = null;
		GameObject[] plays = null;
		StandIn.RegisterScene("Movie", () =>
		{
			plays = new[] { new GameObject("Play1"), new GameObject("Play2") };
			foreach (GameObject p in plays) p.tag = "PlayVideoButton";
			start = new GameObject("Start");
			player = new GameObject("Player");
			Add<CloseMovieButton>("Close", player.transform).startButton = start;
		});
		Open("Movie");
		// A movie plays: its buttons are hidden.
		foreach (GameObject go in plays.Append(start)) go.SetActive(false);
		// Child 0 of the player is the Close button added under it in the scene.
		player.transform.GetChild(0).gameObject.SendMessage("OnMouseDown");
		Assert.All(plays.Append(start), go => Assert.True(go.activeSelf));
		Assert.False(player.activeSelf);
	}

	[Fact]
	public void OpenUrlOpensItsAddress()
	{
		OpenURL link = Add<OpenURL>("More");
		link.url = "https://example.com/more";
		link.GoToUrl();
		// GoToUrl opens its url exactly once.
		Assert.Equal(new[] { "https://example.com/more" }, StandIn.OpenedUrls);
	}
}
