/*
 * Tests GameScene's scene flow and ImageObject's click behaviour. Levels are registered with
 * StandIn, loaded, and run for set spans of simulated time. Each test then checks the fade alpha,
 * animated scales, isStartDone, the object count and Application.loadedLevelName. SceneOrder nodes
 * made with Kit.Node decide which scene loads next. WithPopup wires a PopupCollider and an image
 * whose click opens a popup, so that opening and closing can be timed.
 */
using UnityEngine;
using Xunit;

// Job 16: GameScene's start, count-down, end animations and next scene; ImageObject clicks and popups.
public class SceneFlowTests : StandInTest
{
	/// <summary>
	/// The static field carries the car out of the scene-building lambda. It is assigned again each
	/// time Level1 is built.
	/// </summary>
	static ImageObject car;

	// "Menu" (0), "Level1" (a car that animates, a correct wheel to tap) and "Level2".
	static void Levels(System.Action<GameScene> set, params SceneNode[] order)
	{
		// Menu is registered first, and the branch theory expects it as scene 0.
		StandIn.RegisterScene("Menu", () => Kit.Camera());
		StandIn.RegisterScene("Level1", () =>
		{
			Kit.Stage(set, order);
			car = Kit.Image("Car", Vector3.zero);
			car.elementInfo.startAnimation.animation = ImplementedAnimations.BounceIn;
			car.elementInfo.idleAnimation.animation = ImplementedAnimations.Pulsate;
			car.elementInfo.endAnimation.animation = ImplementedAnimations.FadeOut;
			// The 0.4 s FadeOut is one of the two spans the first test adds up to time the next
			// scene.
			car.elementInfo.endAnimation.animationTime = 0.4f;
			// The wheel is the only correct object, so tapping it brings the count to zero and
			// ends the level.
			Kit.Image("Wheel", new Vector3(3f, 0f, 0f)).gameObject.AddComponent<TapCorrect>().isCorrect = true;
		});
		StandIn.RegisterScene("Level2", () => Kit.Camera());
		StandIn.RegisterScene("Level3", () => Kit.Camera());
	}

	[Fact]
	public void FadeThenStartIdleAndEndAnimationsThenTheNextSceneOfTheOrderLoads()
	{
		// Node 1 (Level1) names node 2 as its next scene, and a 0.4 s fade opens the scene.
		Levels(gs => gs.fadeInTime = 0.4f, Kit.Node(1, "Level1", 2), Kit.Node(2, "Level2"));
		StandIn.LoadScene("Level1");
		// At 0.3 s the fade is still running, and the car has not started its bounce.
		StandIn.RunSeconds(0.3f);
		Assert.False(GameScene.instance.isStartDone);
		Assert.Equal(1f, car.transform.localScale.x);
		StandIn.RunSeconds(0.2f);
		Assert.True(GameScene.instance.isStartDone);
		Assert.Equal(0f, GameScene.instance.fade.color.a, 3);
		Assert.InRange(car.transform.localScale.x, -0.1f, 0.5f);	// bouncing in from nothing
		StandIn.RunSeconds(1.9f);	// start ended at 1.4 s; idle pulse (1 s a half) at its top
		Assert.Equal(1.2f, car.transform.localScale.x, 2);
		// One correct object is left to tap.
		Assert.Equal(1, Kit.Count());

		Kit.Send(Object.FindObjectOfType<TapCorrect>(), "OnMouseDown");
		StandIn.RunSeconds(0.2f);
		Assert.Equal(0.25f, car.sprite.color.a, 2);	// fading out (OutQuad at half)
		// 0.8 s after the tap the level is still loaded. By 1.0 s it has passed 0.4 s plus 0.5 s
		// and Level2 is in.
		StandIn.RunSeconds(0.6f);	// end animation 0.4 s, then endSceneDelay 0.5 s
		Assert.Equal("Level1", Application.loadedLevelName);
		StandIn.RunSeconds(0.2f);
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0f, 0f, 0f)]	// no fade, no delay: at once
	[InlineData(0f, 0.4f, 0.4f)]	// a delay: after it
	[InlineData(0.4f, 1f, 0.4f)]	// a fade: when it ends, the delay ignored
	public void StartIsDoneAfterTheFadeOrTheDelay(float fadeIn, float delay, float doneAt)
	{
		StandIn.Build(() => Kit.Stage(gs => { gs.fadeInTime = fadeIn; gs.sceneStartDelay = delay; }));
		StandIn.Frame();
		Assert.Equal(doneAt == 0f, GameScene.instance.isStartDone);
		// For the 0.4 s fade row, this checks at 0.34 s that the start is not yet done and at 0.4
		// s that it is.
		StandIn.RunSeconds(doneAt - 0.06f);
		Assert.Equal(doneAt == 0f, GameScene.instance.isStartDone);
		StandIn.RunSeconds(0.06f);
		Assert.True(GameScene.instance.isStartDone);
	}

	[Theory]
	[InlineData(0, "Level3")]	// the chosen branch's node
	[InlineData(1, "Level2")]	// an id no node has: the first node
	[InlineData(2, "Menu")]	// no such branch: scene 0
	public void ChosenBranchPicksTheNextScene(int branch, string expected)
	{
		StandIn.RegisterScene("Menu", () => Kit.Camera());
		// Level1's node lists ids 3 and 9 as branches 0 and 1, and Level2 is the first node in the
		// list. So branch 0 reaches Level3, branch 1 reaches no node, and branch 2 is past the
		// list.
		StandIn.RegisterScene("Level1", () => Kit.Stage(null, Kit.Node(2, "Level2"), Kit.Node(1, "Level1", 3, 9), Kit.Node(3, "Level3")));
		StandIn.RegisterScene("Level2", () => Kit.Camera());
		StandIn.RegisterScene("Level3", () => Kit.Camera());
		StandIn.LoadScene("Level1");
		StandIn.Frame();
		GameScene.instance.setSceneToLoad(branch);
		// The 0.6 s covers the 0.5 s end delay before the chosen scene loads.
		StandIn.RunSeconds(0.6f);
		Assert.Equal(expected, Application.loadedLevelName);
	}

	// The scene's popup collider (hidden until a popup opens) and an image that opens the popup on a click.
	static ImageObject WithPopup(GameScene gs, GameObject popup)
	{
		gs.popupCollider = new GameObject("PopupCollider").AddComponent<PopupCollider>();
		// The collider starts inactive. The test expects it to be turned on while a popup is open.
		gs.popupCollider.gameObject.SetActive(false);
		ImageObject io = Kit.Image("Dog", Vector3.zero);
		io.elementInfo.showPopupOnClick = true;
		io.elementInfo.popup = popup;
		popup.SetActive(false);
		return io;
	}

	[Fact]
	public void ClickAnimatesOnceAtATimeWithSoundParticlesAndPopupThatClosesAndRestores()
	{
		ImageObject io = null;
		GameObject popup = null;
		Kit.Built(gs =>
		{
			io = WithPopup(gs, popup = Kit.Ui("Popup"));
			ElementInfo e = io.elementInfo;
			e.clickAnimation.animation = ImplementedAnimations.Pulsate;
			e.clickAnimation.animationTime = 0.5f;
			e.clickSound.clip = Kit.Clip(1f);
			e.onClick.particleObject = Kit.ParticlePrefab("Stars");
			e.popupShowAnimation.animationUI = ImplementedUIAnimations.FadeIn;
			e.popupShowAnimation.animationTime = 0.2f;
			e.popupHideAnimation.animationUI = ImplementedUIAnimations.BounceOut;
			e.popupHideAnimation.animationTime = 0.3f;
		});
		StandIn.Frame();
		Kit.Send(io, "OnMouseDown");
		Assert.True(io.GetComponent<AudioSource>().isPlaying);
		Assert.True(io.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.True(popup.activeSelf);
		// FadeIn opens the popup at alpha 0, and the popup reaches 1 after its 0.2 s.
		Assert.Equal(0f, popup.GetComponent<CanvasGroup>().alpha);
		StandIn.RunSeconds(0.6f);
		Assert.Equal(1f, popup.GetComponent<CanvasGroup>().alpha, 3);

		PopupCollider pc = GameScene.instance.popupCollider;
		Assert.True(pc.gameObject.activeSelf);
		Kit.Send(pc, "OnMouseDown");
		// At 0.16 s of the 0.3 s BounceOut the popup is partly shrunk. At 0.32 s it is hidden,
		// with its scale reset to 1 for the next opening.
		StandIn.RunSeconds(0.16f);
		Assert.InRange(popup.transform.localScale.x, 0.01f, 0.99f);
		StandIn.RunSeconds(0.16f);
		Assert.False(popup.activeSelf);
		Assert.False(pc.gameObject.activeSelf);
		Assert.Equal(1f, popup.transform.localScale.x);

		Kit.Send(io, "OnMouseDown");
		StandIn.RunSeconds(0.1f);
		// The pulse lasts 0.5 s from the first click. Its top comes at 0.25 s and it is back to 1
		// at 0.55 s. Had the second click restarted it, the top would come at 0.35 s.
		Kit.Send(io, "OnMouseDown");	// while the pulse plays: no second pulse
		StandIn.RunSeconds(0.15f);
		Assert.Equal(1.2f, io.transform.localScale.x, 2);
		StandIn.RunSeconds(0.3f);
		Assert.Equal(1f, io.transform.localScale.x, 3);
		Assert.True(io.clickAnimationFinished);
	}

	[Fact]
	public void APopupWithoutACloseAnimationClosesAndOpensAgainAsItWas()
	{
		ImageObject io = null;
		GameObject popup = null;
		Kit.Built(gs =>
		{
			io = WithPopup(gs, popup = Kit.Ui("Popup"));
			popup.transform.position = new Vector3(2f, 1f, 0f);
		});
		StandIn.Frame();
		// With no hide animation, the close happens within the same call, so the popup can be
		// reopened straight away.
		Kit.Send(io, "OnMouseDown");
		Kit.Send(GameScene.instance.popupCollider, "OnMouseDown");
		Assert.False(popup.activeSelf);
		Kit.Send(io, "OnMouseDown");
		Assert.True(popup.activeSelf);
		Assert.Equal(1f, popup.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(Vector3.one, popup.transform.localScale);
		Assert.Equal(2f, popup.transform.position.x);
	}

	[Fact]
	public void APopupOpensInASceneWithoutAPopupCollider()
	{
		ImageObject io = null;
		GameObject popup = null;
		Kit.Built(gs => io = WithPopup(gs, popup = Kit.Ui("Popup")));
		// The collider is removed after Awake but before the first frame, so ImageObject must open
		// popups without it.
		GameScene.instance.popupCollider = null;
		StandIn.Frame();
		Kit.Send(io, "OnMouseDown");
		Assert.True(popup.activeSelf);
	}

	[Fact]
	public void ClickThatPausesIdleHoldsItUntilTheClickEnds()
	{
		ImageObject io = null;
		Kit.Built(gs =>
		{
			io = Kit.Image("Fan", Vector3.zero);
			io.elementInfo.idleAnimation.animation = ImplementedAnimations.RotateCW;
			io.elementInfo.clickAnimation.animation = ImplementedAnimations.Pulsate;
			io.elementInfo.clickAnimation.animationTime = 0.4f;
			io.elementInfo.clickAnimation.pauseIdle = true;
		});
		StandIn.RunSeconds(0.25f);	// idle turned about -90 degrees (one turn a second)
		Kit.Send(io, "OnMouseDown");
		// The angle at the click is what the idle rotation must hold while the pulse plays.
		float held = Kit.Angle(io.transform);
		StandIn.RunSeconds(0.3f);
		Assert.Equal(held, Kit.Angle(io.transform), 3);
		StandIn.RunSeconds(0.2f);
		// 0.1 s at one turn a second is 36 degrees, which the 32 to 40 degree window allows for.
		Assert.InRange(Kit.Angle(io.transform), held - 40f, held - 32f);	// 0.1 s of turning again since the click ended
	}
}
