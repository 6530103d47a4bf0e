/*
 * Drives the repair puzzle and the washing stage through scene builders and mouse input made by
 * hand, then checks part positions, sorting layers, colliders, money and component state. Scenes
 * registers three scene builders, loads the level select, calls its LoadLevelController.Load and
 * runs frames so that the puzzle scene is already live when a test begins. Part finds spawned
 * parts under the prefab clone. Drag gives a part the order of mouse state, frames and sent
 * messages that one touch produces. Each test starts from Garage.FreshStatics because the static
 * members read here, such as Win.currLevel, PauseController.isPressed and MoneyManager.instance,
 * are not tied to one scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 12: the repair puzzle (LoadLevelController, LoadController, LoadLevel, LoadPuzzle,
// BodyPartsController, ColliderController, PauseController, Win).
public class RepairTests : StandInTest
{
	public RepairTests()
	{
		Garage.FreshStatics();
	}

	// The puzzle prefab "Puzzle1": a door at (-3, 0) and a hood at (-3, 2) (layer 8, sorting layer
	// Front) with their slots at x 3, the sound on the root and its ColliderController. The scenes:
	// the level select (a button per puzzle), the puzzle scene (LoadController, Win, the pause panel
	// and button) and the other selector's "Puzzle" scene.
	static PauseController Scenes(int money)
	{
		GameObject prefab = StandIn.Prefab("Puzzle1", root =>
		{
			root.AddComponent<AudioSource>();
			// The door comes first and the hood second in the array that ColliderController
			// receives. Both are children of the prefab root, so Part(string) can find them by
			// name on the clone.
			GameObject[] parts = { Part(root, "Door", 0f), Part(root, "Hood", 2f) };
			root.AddComponent<ColliderController>().parts = parts;
		});
		// The resource has the same name as the two level-select objects, which are both called
		// Puzzle1. The tests therefore expect Win.currLevel to be Puzzle1 and a Puzzle1(Clone) to
		// appear.
		StandIn.AddResource("Puzzle1", prefab);
		PauseController pause = null;
		StandIn.RegisterScene("RepairLevelSelect", () =>
		{
			// The money is set inside the builder, so it takes effect each time the level select
			// loads, including when a test reloads it.
			Garage.Money(money);
			new GameObject("Puzzle1").AddComponent<LoadLevelController>();
			new GameObject("Puzzle1").AddComponent<LoadLevel>();
		});
		StandIn.RegisterScene("RepairPuzzle", () =>
		{
			Kit.Camera();
			new GameObject("Loader").AddComponent<LoadController>();
			new GameObject("Win").AddComponent<Win>();
			TweenPosition tp = Garage.Add<TweenPosition>(null, "PausePanel");
			// The panel starts at its tween's from point, 800 below centre. The pause test expects
			// it at zero after 0.6 s, which is longer than the 0.5 s duration, and back at -800
			// after a second toggle.
			tp.transform.localPosition = tp.from = new Vector3(0f, -800f, 0f);
			tp.duration = 0.5f;
			pause = new GameObject("Pause").AddComponent<PauseController>();
			pause.tp = tp;
			pause.pauseButton = new GameObject("PauseButton");
			// 150 x 150 is the size when not paused. The pause test expects 1920 x 1080 with
			// centre (-890, -470) while paused, then this size and a zero centre again.
			pause.pauseButton.AddComponent<BoxCollider>().size = new Vector3(150f, 150f, 0f);
		});
		StandIn.RegisterScene("Puzzle", () =>
		{
			Kit.Camera();
			new GameObject("Loader").AddComponent<LoadPuzzle>();
		});
		StandIn.LoadScene("RepairLevelSelect");
		// The first frame starts the level-select objects. Load then switches to RepairPuzzle, and
		// the second frame builds that scene.
		StandIn.Frame();
		Object.FindObjectOfType<LoadLevelController>().Load();
		StandIn.Frame();
		return Object.FindObjectOfType<PauseController>();
	}

	static GameObject Part(GameObject root, string name, float y)
	{
		// The slot is at x 3 and the part at x -3 on the same row y, so a correct drag moves the
		// part six units right. The slot's box collider is what Drag passes to OnTriggerEnter2D.
		GameObject slot = Garage.Child(root.transform, name + "Slot", 3f, y);
		slot.AddComponent<BoxCollider2D>();
		GameObject part = Garage.Child(root.transform, name, -3f, y);
		part.layer = 8;
		// The part starts on sorting layer Front. The tests expect Drag while it is held, Placed
		// once it is on its slot, and Front again after it returns.
		part.AddComponent<SpriteRenderer>().sortingLayerName = "Front";
		part.AddComponent<PolygonCollider2D>();
		BodyPartsController b = part.AddComponent<BodyPartsController>();
		b.target = slot;
		// 1 << 8 = 256 is the mask bit for layer 8, which is the part's own layer.
		b.myLayer = 1 << 8;
		return part;
	}

	static BodyPartsController Part(string name)
	{
		// The lookup goes through the spawned clone, so it only succeeds after the puzzle scene
		// has instantiated Puzzle1.
		return GameObject.Find("Puzzle1(Clone)").transform.Find(name).GetComponent<BodyPartsController>();
	}

	static void MouseAt(Vector3 world)
	{
		// Mouse input is given in screen pixels, so world points go through the main camera first.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		StandIn.SetMouse(p.x, p.y);
	}

	// The host's finger: pressed on the part, dragged to a point (over its slot when onSlot), and,
	// when release, let go there.
	static void Drag(BodyPartsController part, Vector3 to, bool onSlot, bool release = true)
	{
		MouseAt(part.transform.position);
		// The press is held for one frame at the part's position before the pointer moves, so the
		// move lands on a later frame than the press.
		StandIn.HoldMouse(0, true);
		StandIn.Frame();
		MouseAt(to);
		StandIn.Frame();
		part.SendMessage("OnMouseDrag");
		// The part's own target collider is the trigger argument, so onSlot always means contact
		// with this part's slot and never with another part's slot.
		if (onSlot) part.SendMessage("OnTriggerEnter2D", part.target.GetComponent<Collider2D>());
		StandIn.Frame();
		// When release is false the button stays down and the part is left mid-drag. The caller
		// can inspect it and then release it.
		if (!release) return;
		StandIn.HoldMouse(0, false);
		part.SendMessage("OnMouseUp");
		StandIn.Frame();
	}

	[Fact]
	public void TheChosenPuzzleSpawnsAndPlacingEveryPartCreditsThePuzzleRewardOnce()
	{
		Scenes(10);
		Assert.Equal("RepairPuzzle", Application.loadedLevelName);
		Assert.Equal("Puzzle1", Win.currLevel);
		BodyPartsController door = Part("Door"), hood = Part("Hood");
		// The drop point is 0.2 above the slot, and the door is expected to snap to exactly (3,
		// 0).
		Drag(door, new Vector3(3f, 0.2f, 0f), true);
		Garage.Near(new Vector3(3f, 0f, 0f), door.transform.position);
		Assert.True(door.IsOnPlace);
		Assert.Equal("Placed", door.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.True(door.GetComponentInParent<AudioSource>().isPlaying);
		// One part of two is placed and the money is unchanged, so the reward waits for the hood.
		Assert.Equal(10, MoneyManager.instance.GetMoney());
		Drag(hood, new Vector3(2.8f, 2f, 0f), true);
		// Three more frames run before the reward check. The balance is expected to be 10 +
		// RewardPerPuzzle, credited only once.
		StandIn.RunFrames(3);
		Assert.Equal(10 + MoneyManager.RewardPerPuzzle, MoneyManager.instance.GetMoney());
		Garage.NoExceptions();
	}

	[Fact]
	public void TheOtherSelectorSpawnsItsPuzzleInThePuzzleScene()
	{
		Scenes(0);
		// Scenes has already moved to the puzzle scene. Reloading the level select lets this test
		// use the LoadLevel selector instead.
		StandIn.LoadScene("RepairLevelSelect");
		StandIn.Frame();
		Object.FindObjectOfType<LoadLevel>().Load();
		StandIn.Frame();
		Assert.Equal("Puzzle", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Puzzle1(Clone)"));
		Assert.Equal("Puzzle1", Win.currLevel);
	}

	[Fact]
	public void APartReleasedElsewhereReturnsAndFrontCollidersAreOffWhileItIsDragged()
	{
		Scenes(0);
		BodyPartsController door = Part("Door"), hood = Part("Hood");
		// The door is held at (0, -3) without release, so its mid-drag sorting layer and the
		// hood's collider can be checked.
		Drag(door, new Vector3(0f, -3f, 0f), false, false);
		Garage.Near(new Vector3(0f, -3f, 0f), door.transform.position);
		Assert.Equal("Drag", door.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.False(hood.GetComponent<PolygonCollider2D>().enabled);

		// The door is released away from its slot, so it is expected back at (-3, 0) with Front
		// restored and no money paid.
		StandIn.HoldMouse(0, false);
		door.SendMessage("OnMouseUp");
		StandIn.Frame();
		Garage.Near(new Vector3(-3f, 0f, 0f), door.transform.position);
		Assert.False(door.IsOnPlace);
		Assert.Equal("Front", door.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.True(hood.GetComponent<PolygonCollider2D>().enabled);
		Assert.Equal(0, MoneyManager.instance.GetMoney());
	}

	[Fact]
	public void PausePanelMovesInAndOutAndTheButtonCoversTheScreenWhileIn()
	{
		PauseController pause = Scenes(0);
		BoxCollider button = pause.pauseButton.GetComponent<BoxCollider>();
		pause.AppearOnScreen();
		// 0.6 s outlasts the 0.5 s panel tween.
		StandIn.RunSeconds(0.6f);
		Garage.Near(Vector3.zero, pause.tp.transform.localPosition);
		Garage.Near(new Vector3(1920f, 1080f, 0f), button.size);
		Garage.Near(new Vector3(-890f, -470f, 0f), button.center);
		Assert.True(PauseController.isPressed);

		// While paused a part does not follow the finger.
		BodyPartsController door = Part("Door");
		// While paused, the held door is expected to stay at (-3, 0) even though the pointer is at
		// (0, -3).
		Drag(door, new Vector3(0f, -3f, 0f), false, false);
		Garage.Near(new Vector3(-3f, 0f, 0f), door.transform.position);

		// A second call hides the panel and clears the paused flag.
		pause.AppearOnScreen();
		StandIn.RunSeconds(0.6f);
		Garage.Near(new Vector3(0f, -800f, 0f), pause.tp.transform.localPosition);
		Garage.Near(new Vector3(150f, 150f, 0f), button.size);
		Garage.Near(Vector3.zero, button.center);
		Assert.False(PauseController.isPressed);
	}

	[Fact]
	public void RestartPuzzleRespawnsTheSamePuzzleAndExitGoesToTheLevelSelect()
	{
		PauseController pause = Scenes(0);
		GameObject first = GameObject.Find("Puzzle1(Clone)");
		Drag(Part("Door"), new Vector3(3f, 0f, 0f), true);
		pause.AppearOnScreen();
		// Restart is called while paused. After 0.6 s the panel is expected back at -800 with the
		// flag cleared.
		pause.RestartPuzzle();
		StandIn.RunSeconds(0.6f);
		// The == operator uses Unity's overload, which is true for a destroyed object. The C#
		// reference itself is not null.
		Assert.True(first == null);
		BodyPartsController door = Part("Door");
		Garage.Near(new Vector3(-3f, 0f, 0f), door.transform.position);
		Assert.False(door.IsOnPlace);
		// Exactly one ColliderController means the old puzzle is gone and only one new clone was
		// spawned.
		Assert.Single(Object.FindObjectsOfType<ColliderController>());
		Assert.False(PauseController.isPressed);
		Garage.Near(new Vector3(0f, -800f, 0f), pause.tp.transform.localPosition);

		pause.AppearOnScreen();
		// Exit is also called while paused. One frame later the level select is loaded and the
		// flag is clear.
		pause.ExitToMainMenu();
		StandIn.Frame();
		Assert.Equal("RepairLevelSelect", Application.loadedLevelName);
		Assert.False(PauseController.isPressed);
	}
}

// Job 11: washing (BrokenPartRemoval with WashingController and WashDragController).
public class WashingTests : StandInTest
{
	[Fact]
	public void TappingEveryBrokenPartClearsItAndShowsTheWashStageWithItsItemsDraggable()
	{
		GameObject[] parts = null, items = null;
		GameObject root = null;
		// Car holds Broken (child 0) and an inactive Wash (child 1). The test expects Wash to
		// activate only when every broken part is cleared.
		StandIn.Build(() =>
		{
			Kit.Camera();
			new GameObject("Washing").AddComponent<WashingController>();
			root = new GameObject("Car");
			root.AddComponent<AudioSource>();
			GameObject broken = Garage.Child(root.transform, "Broken"), wash = Garage.Child(root.transform, "Wash");
			wash.SetActive(false);
			// Parts 0 and 1 have sprite names ending in _broken and part 2 does not. Tapping part
			// 2 is expected to change nothing and count nothing.
			string[] sprites = { "door_broken", "hood_broken", "roof" };
			parts = new GameObject[3];
			items = new GameObject[3];
			// Each part's children are Crack (0), Sparks (1) and Rust (2). The asserts below index
			// them in that order.
			for (int i = 0; i < 3; i++)
			{
				parts[i] = Garage.Child(broken.transform, "Part" + i, i, 0f);
				parts[i].AddComponent<SpriteRenderer>().sprite = Garage.Sprite(sprites[i]);
				parts[i].AddComponent<BoxCollider2D>();
				parts[i].AddComponent<BrokenPartRemoval>();
				Garage.Child(parts[i].transform, "Crack");
				// Sparks are stopped at build time, so isPlaying after a tap shows that the tap
				// started them.
				Garage.Add<ParticleSystem>(parts[i].transform, "Sparks").Stop();
				Garage.Child(parts[i].transform, "Rust");
				items[i] = Garage.Child(wash.transform, "Sponge" + i, i, -2f);
				items[i].AddComponent<BoxCollider2D>();
				items[i].AddComponent<WashDragController>();
			}
		});
		StandIn.Frame();

		parts[2].SendMessage("OnMouseDown");
		Assert.Equal("roof", parts[2].GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0, WashingController.Instance.RemovedRepairObjects);

		parts[0].SendMessage("OnMouseDown");
		StandIn.Frame();
		Assert.Null(parts[0].GetComponent<SpriteRenderer>().sprite);
		Assert.False(parts[0].transform.GetChild(0).gameObject.activeSelf || parts[0].transform.GetChild(2).gameObject.activeSelf);
		Assert.True(parts[0].transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
		Assert.True(root.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, WashingController.Instance.RemovedRepairObjects);
		Assert.Null(parts[0].GetComponent<BrokenPartRemoval>());
		// After one of the two broken parts is cleared, the Wash stage is still hidden.
		Assert.False(root.transform.GetChild(1).gameObject.activeSelf);

		parts[1].SendMessage("OnMouseDown");
		// The second broken part brings the count to two and shows Wash with no frame in between.
		Assert.True(root.transform.GetChild(1).gameObject.activeSelf);

		// The host drags sponge 0 (freed) and sponge 2 (its part was never broken) two units right.
		foreach (int i in new[] { 0, 2 })
		{
			Vector3 at = Camera.main.WorldToScreenPoint(items[i].transform.position);
			StandIn.SetMouse(at.x, at.y);
			items[i].SendMessage("OnMouseDown");
			// The pointer moves 144 pixels right. The expected two-unit move means 72 pixels per
			// world unit under this camera.
			StandIn.SetMouse(at.x + 144f, at.y);
			items[i].SendMessage("OnMouseDrag");
		}
		Garage.Near(new Vector3(2f, -2f, 0f), items[0].transform.position);
		Garage.Near(new Vector3(2f, -2f, 0f), items[2].transform.position);
		Garage.NoExceptions();
	}
}
