/*
 * Tests for the menu button, language, viewport and pause-panel helpers, and for the
 * screen-fitting helpers. Each test builds its objects through Make, drives time with
 * StandIn.Frame, RunFrames or RunSeconds, and then checks positions, sizes or state. The base
 * constructor resets the world first. This constructor then clears PauseController.isPressed,
 * because that static flag is not part of the reset.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// Jobs 28 (NGUI helpers) and 29 (screen helpers).
public class ScreenAndNguiTests : StandInTest
{
	public ScreenAndNguiTests()
	{
		PauseController.isPressed = false;	// a fresh start of the player
	}

	/// <summary>
	/// Delegates to MenuAndAudioTests.Make, so both test classes build their components the same
	/// way.
	/// </summary>
	static T Make<T>(string name, System.Action<T> set = null) where T : Component
	{
		return MenuAndAudioTests.Make(name, set);
	}

	// An orthographic main camera at (x, y, -10) looking along +z.
	static Camera MainCamera(float x, float y, float size)
	{
		return Make<Camera>("Main Camera", c =>
		{
			// The tag is what lets Camera.main find this camera.
			c.tag = "MainCamera";
			c.orthographic = true;
			c.orthographicSize = size;
			c.transform.position = new Vector3(x, y, -10f);
		});
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares by distance with a tolerance of 1e-3, because tweened and rescaled vectors are
		// rarely exact.
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
	}

	// ---- job 28: NGUI helpers ----

	[Fact]
	public void UIButtonActivateSetsItsTargetsStateOnEveryClick()
	{
		var panel = new GameObject("Panel");
		var close = Make<UIButtonActivate>("Close", b => { b.target = panel; b.state = false; });
		var open = Make<UIButtonActivate>("Open", b => b.target = panel);
		close.SendMessage("OnClick");
		Assert.False(panel.activeSelf);
		// A second click on Close leaves the panel inactive, so the button sets its state rather
		// than toggling it.
		close.SendMessage("OnClick");
		Assert.False(panel.activeSelf);
		// Open sets no state, so its default must activate the target.
		open.SendMessage("OnClick");
		Assert.True(panel.activeSelf);
	}

	[Fact]
	public void LanguageSelectionListsKnownLanguagesAndSetsTheChosenOne()
	{
		StandIn.AddResource("Localization", new TextAsset("KEY,English,Deutsch,Français\nPlay,Play,Spielen,Jouer\n"));
		var selection = Make<LanguageSelection>("Language", l => l.gameObject.AddComponent<UIPopupList>());
		var list = selection.GetComponent<UIPopupList>();
		// The items are the header columns after KEY, in file order, and the first one becomes the
		// initial value.
		Assert.Equal(new[] { "English", "Deutsch", "Français" }, list.items);
		Assert.Equal("English", list.value);
		StandIn.Frame();
		list.value = "Deutsch";
		Assert.Equal("Deutsch", Localization.language);
		// Refresh must rebuild the list without duplicating the items or losing the current
		// choice.
		selection.Refresh();
		Assert.Equal(3, list.items.Count);
		Assert.Equal("Deutsch", list.value);
	}

	[Fact]
	public void UIViewportFitsItsCameraBetweenTheMarkers()
	{
		StandIn.SetScreen(1000, 500);
		MainCamera(0f, 0f, 5f);	// shows x -10..10, y -5..5
		Transform topLeft = new GameObject("TopLeft").transform, bottomRight = new GameObject("BottomRight").transform;
		topLeft.position = new Vector3(-5f, 2.5f, 0f);
		bottomRight.position = new Vector3(5f, -2.5f, 0f);
		var viewport = Make<UIViewport>("Viewport", v =>
		{
			v.gameObject.AddComponent<Camera>();
			v.topLeft = topLeft;
			v.bottomRight = bottomRight;
			v.fullSize = 4f;
		});
		Camera cam = viewport.GetComponent<Camera>();
		StandIn.Frame();
		// At a 2:1 screen the camera spans x -10..10 and y -5..5. The markers at x ±5 and y ±2.5
		// map to viewport 0.25..0.75 on both axes.
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), cam.rect);
		// The size is fullSize times the height fraction: 4 * 0.5 = 2.
		Assert.Equal(2f, cam.orthographicSize, 4);
		bottomRight.position = new Vector3(10f, -5f, 0f);
		StandIn.Frame();
		// With the marker at (10, -5), x spans 0.25..1 and y spans 0..0.75. The size becomes 4 *
		// 0.75 = 3.
		Assert.Equal(new Rect(0.25f, 0f, 0.75f, 0.75f), cam.rect);
		Assert.Equal(3f, cam.orthographicSize, 4);
		viewport.bottomRight = null;	// no markers: the camera is left alone
		bottomRight.position = Vector3.zero;
		StandIn.Frame();
		Assert.Equal(3f, cam.orthographicSize, 4);
	}

	[Fact]
	public void PauseControllerSlidesItsPanelInAndOut()
	{
		Vector3 hidden = new Vector3(0f, 800f, 0f), shown = Vector3.zero;
		TweenPosition tween = null;
		var pause = Make<PauseController>("PauseController", p =>
		{
			tween = new GameObject("PausePanel").AddComponent<TweenPosition>();
			tween.transform.localPosition = hidden;
			tween.from = hidden;
			tween.to = shown;
			tween.duration = 0.5f;
			tween.enabled = false;
			p.tp = tween;
			p.pauseButton = new GameObject("PauseButton");
			p.pauseButton.AddComponent<BoxCollider>();
		});
		var collider = pause.pauseButton.GetComponent<BoxCollider>();
		StandIn.Frame();
		pause.AppearOnScreen();
		StandIn.RunSeconds(0.25f);
		// Halfway through the 0.5 s tween, y should lie near the middle of the 800-unit drop.
		Assert.InRange(tween.transform.localPosition.y, 300f, 500f);
		StandIn.RunSeconds(0.3f);
		Near(shown, tween.transform.localPosition);
		// While the panel is shown, the button's collider grows to 1920x1080, so it catches
		// presses anywhere on screen.
		Assert.Equal(new Vector3(1920f, 1080f, 0f), collider.size);
		pause.AppearOnScreen();
		StandIn.RunSeconds(0.6f);
		Near(hidden, tween.transform.localPosition);
		// The second call slides the panel out again and shrinks the collider back to 150x150.
		Assert.Equal(new Vector3(150f, 150f, 0f), collider.size);
		pause.AppearOnScreen();
		StandIn.RunSeconds(0.6f);
		Near(shown, tween.transform.localPosition);
		pause.TransformToOrigin();
		StandIn.RunSeconds(0.6f);
		Near(hidden, tween.transform.localPosition);
		Assert.Equal(Vector3.zero, collider.center);
		Assert.False(PauseController.isPressed);	// the next press opens again
	}

	// ---- job 29: screen helpers ----

	[Fact]
	public void SnapToViewportPutsTheObjectAtItsViewportPoint()
	{
		MainCamera(1f, 2f, 5f);	// 1280x720: half width 5 * 16/9
		var snap = Make<SnapToViewport>("Corner", s => s.viewPortPosition = new Vector2(0.25f, 1f));
		StandIn.Frame();
		// Viewport x 0.25 lies halfway between the left edge and the centre, so x = 1 - 0.5 * (5 *
		// 16/9).
		Assert.Equal(1f - 0.5f * 5f * 16f / 9f, snap.transform.position.x, 3);
		// Viewport y 1 is the top edge: 2 + 5 = 7.
		Assert.Equal(7f, snap.transform.position.y, 3);
		Assert.Equal(0f, snap.transform.position.z);	// its own depth, not the camera's
	}

	[Theory]
	[InlineData(true, 5.4f, 7.2f)]
	[InlineData(false, 5f, 5f)]
	public void DrawCameraViewFrustrumKeepsTheViewWidthWhenCutoff(bool cutoff, float at16x9, float at4x3)
	{
		var cam = MainCamera(0f, 0f, 5f);
		cam.gameObject.AddComponent<DrawCameraViewFrustrum>().cutoffTopAndBottom = cutoff;
		StandIn.Frame();
		// With cutoff, the half width stays at 9.6 on both screens: 5.4 * 16/9 and 7.2 * 4/3.
		Assert.Equal(at16x9, cam.orthographicSize, 4);
		StandIn.SetScreen(1024, 768);
		StandIn.Frame();
		Assert.Equal(at4x3, cam.orthographicSize, 4);
	}

	[Fact]
	public void ContentRescalerScalesTheChildrenByTheParentsRescaler()
	{
		// Each child's x and y are multiplied by 0.75, and its z is set to 1.
		StandIn.SetScreen(1024, 768);	// 4:3 over 16:9 = 0.75
		Transform a = null, b = null;
		var content = Make<ContentRescaler>("Content", c =>
		{
			c.transform.SetParent(new GameObject("WinScreen").AddComponent<Rescaler>().transform);
			a = new GameObject("Coins", typeof(RectTransform)).transform;
			b = new GameObject("Buttons", typeof(RectTransform)).transform;
			a.SetParent(c.transform);
			b.SetParent(c.transform);
			a.localScale = new Vector3(2f, 2f, 2f);
			b.localScale = new Vector3(1f, 0.5f, 3f);
		});
		StandIn.RunFrames(2);
		// Two frames in, the scale is still unchanged, so the rescale waits for time to pass.
		Assert.Equal(new Vector3(2f, 2f, 2f), a.localScale);
		StandIn.RunSeconds(0.1f);
		Near(new Vector3(1.5f, 1.5f, 1f), a.localScale);
		Near(new Vector3(0.75f, 0.375f, 1f), b.localScale);
		StandIn.RunSeconds(0.5f);
		Near(new Vector3(1.5f, 1.5f, 1f), a.localScale);	// once only
	}

	[Fact]
	public void DontDestroyOnLoadKeepsTheFirstCopyAcrossScenes()
	{
		StandIn.RegisterScene("Boot", () => new GameObject("Keeper").AddComponent<DontDestroyOnLoad>());
		StandIn.RegisterScene("Menu", () => new GameObject("MenuStuff"));
		StandIn.LoadScene("Boot");
		DontDestroyOnLoad first = Object.FindObjectOfType<DontDestroyOnLoad>();
		foreach (string scene in new[] { "Menu", "Boot", "Menu" })
		{
			Application.LoadLevel(scene);
			StandIn.RunFrames(2);
			Assert.Equal(scene, Application.loadedLevelName);
			// Loading Boot again makes another Keeper, yet only the first copy remains.
			Assert.Same(first, Assert.Single(Object.FindObjectsOfType<DontDestroyOnLoad>()));
		}
	}
}
