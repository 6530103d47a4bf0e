using UnityEngine;
using Xunit;

public class CarDemoTests : StandInTest
{
	// Gui's touch buttons on the default 1280x720 screen, in mouse coordinates (y up from the bottom).
	internal const int LeftX = 1090, RightX = 1200, MoveY = 110, HandbrakeY = 210, FlipX = 1200, ResetX = 1090, TopY = 310;

	// A fresh start: the scene "Demo" at build index 1 (after "Menu"), loaded.
	static Move LoadDemo(params float[] wheelRadii)
	{
		Gui.TouchButtonsEnabledGlobal = false;
		StandIn.RegisterScene("Menu", () => { });
		CarDemoScene.Register("Demo", wheelRadii);
		StandIn.LoadScene("Demo");
		return Object.FindObjectOfType<Move>();
	}

	// Holds (or lets go) the key, or, when x > 0, the mouse on that touch button with touch mode on
	// (the 2D demo starts in it).
	internal static void Hold(KeyCode key, int x, int y, bool held)
	{
		if (x == 0)
		{
			StandIn.HoldKey(key, held);
			return;
		}
		Gui gui = Object.FindObjectOfType<Gui>();
		if (gui) gui.TouchButtonsEnabledLocal = true;
		StandIn.SetMouse(x, y);
		StandIn.HoldMouse(0, held);
	}

	// A tap on a GUI.Button: down on one frame, up on the next.
	static void Tap(int x, int y)
	{
		StandIn.SetMouse(x, y);
		StandIn.HoldMouse(0, true);
		StandIn.Frame();
		StandIn.HoldMouse(0, false);
		StandIn.Frame();
	}

	// The torque about z the wheel took in one frame (one fixed step).
	static float TorqueOneFrame(GameObject wheel)
	{
		Rigidbody body = wheel.GetComponent<Rigidbody>();
		float before = body.angularVelocity.z;
		StandIn.Frame();
		return (body.angularVelocity.z - before) * body.mass / Time.fixedDeltaTime;
	}

	// The host sends the contact message every frame for the given seconds, until the body is gone.
	internal static void Touch(GameObject body, string message, object hit, float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f) && body; i++)
		{
			body.SendMessage(message, hit);
			StandIn.Frame();
		}
	}

	[Fact]
	public void AxisDrivesWheelTorqueScaledByRadius()
	{
		Move move = LoadDemo(0.5f, 0.25f);
		StandIn.SetAxis("Horizontal", 1f);
		StandIn.RunFrames(10);
		float big = move.Wheels[0].GetComponent<Rigidbody>().angularVelocity.z;
		float small = move.Wheels[1].GetComponent<Rigidbody>().angularVelocity.z;
		// back * (15 * 1 * 0.02 * 10 / 0.5) * 10 = -60 a step, over 10 fixed steps of 0.02 s.
		Assert.Equal(-12f, big, 3);
		Assert.Equal(2f, small / big, 3);
		Assert.True(Move.CarMoveRight);
		Assert.Contains("Label: Current speed: 0 Km/h", StandIn.Drawn);
	}

	[Theory]
	[InlineData(-1f, true, false)]
	[InlineData(0f, false, false)]
	public void KeyboardModeSetsMoveFlagsFromAxis(float axis, bool left, bool right)
	{
		LoadDemo(0.5f);
		StandIn.SetAxis("Horizontal", axis);
		StandIn.Frame();
		Move.CarMoveLeft = !left;
		Move.CarMoveRight = !right;
		StandIn.Frame();
		Assert.Equal(left, Move.CarMoveLeft);
		Assert.Equal(right, Move.CarMoveRight);
	}

	[Fact]
	public void GuiDrawsSpeedFromBodyVelocityAndHelpBox()
	{
		Move move = LoadDemo(0.5f);
		move.CarBody.GetComponent<Rigidbody>().velocity = new Vector3(6f, 8f, 0f);
		StandIn.Frame();
		Assert.Contains("Label: Current speed: 36 Km/h", StandIn.Drawn);
		Assert.Contains("Box: Steering", StandIn.Drawn);
		Assert.Contains("Label: 'Space' - Handbrake", StandIn.Drawn);
		Assert.Contains("Label: 'Z' - Flip the car", StandIn.Drawn);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(RightX, HandbrakeY)]
	public void HandbrakeFreezesWheelsWhileHeld(int x, int y)
	{
		Move move = LoadDemo(0.5f, 0.5f);
		StandIn.SetAxis("Horizontal", 1f);
		Hold(KeyCode.Space, x, y, true);
		StandIn.RunFrames(3);
		foreach (GameObject wheel in move.Wheels)
		{
			Assert.True(wheel.GetComponent<Rigidbody>().freezeRotation);
			Assert.Equal(0f, wheel.GetComponent<Rigidbody>().angularVelocity.z);
		}
		Hold(KeyCode.Space, x, y, false);
		StandIn.Frame();
		Assert.Equal(-60f, TorqueOneFrame(move.Wheels[0]), 3);
		Assert.False(move.Wheels[1].GetComponent<Rigidbody>().freezeRotation);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(FlipX, TopY)]
	public void FlipLiftsCarAndRightsEnsemble(int x, int y)
	{
		Move move = LoadDemo(0.5f);
		FlipRights(x, y, move.Car, move.Ensemble);
	}

	// Flip held by key or button: a tilted ensemble is righted and the car lifted 0.2 on the next step.
	internal static void FlipRights(int x, int y, GameObject car, GameObject ensemble)
	{
		Hold(KeyCode.Z, x, y, true);
		StandIn.RunFrames(2);
		ensemble.transform.rotation = Quaternion.Euler(0f, 0f, 150f);
		float height = car.transform.position.y;
		StandIn.Frame();
		Assert.Equal(height + 0.2f, car.transform.position.y, 4);
		Assert.True(ensemble.transform.up == Vector3.up);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(ResetX, TopY)]
	public void ResetReloadsTheLoadedLevel(int x, int y)
	{
		Reloads(x, y, LoadDemo(0.5f), "Demo");
	}

	// Reset tapped by key or button: the car's scene is loaded again, with a new car.
	internal static void Reloads(int x, int y, Component car, string scene)
	{
		Hold(KeyCode.R, x, y, true);
		StandIn.Frame();
		Hold(KeyCode.R, x, y, false);
		StandIn.Frame();
		Assert.False(car);
		Assert.True(Object.FindObjectOfType(car.GetType()));
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Theory]
	[InlineData(LeftX, -1f, true, false)]
	[InlineData(RightX, 1f, false, true)]
	[InlineData(640, 0f, false, false)]
	public void TouchMoveButtonsSetAxisAndFlags(int x, float axis, bool left, bool right)
	{
		LoadDemo(0.5f);
		Hold(KeyCode.None, x, MoveY, true);
		StandIn.RunFrames(2);
		Move.axisH = 5f;
		Move.CarMoveLeft = Move.CarMoveRight = true;
		StandIn.Frame();
		Assert.Equal(axis, Move.axisH);
		Assert.Equal(left, Move.CarMoveLeft);
		Assert.Equal(right, Move.CarMoveRight);
	}

	[Fact]
	public void MissingTextureLogsErrorAndSkipsTouchButtons()
	{
		LoadDemo(0.5f);
		Object.FindObjectOfType<Gui>().FlipBtnTexture = null;
		Hold(KeyCode.None, LeftX, MoveY, true);
		StandIn.RunFrames(2);
		Assert.Contains("Error: Please assign all button textures in the inspector!", StandIn.Logs);
		Assert.DoesNotContain(StandIn.Drawn, d => d.StartsWith("RepeatButton"));
		Assert.False(Move.CarMoveLeft);
	}

	[Fact]
	public void TouchSwitchButtonsChangeMoveInputMode()
	{
		Move move = LoadDemo(0.5f);
		Tap(1095, 45);   // "Touch btn on"
		StandIn.SetMouse(RightX, MoveY);
		StandIn.HoldMouse(0, true);
		StandIn.Frame();
		Assert.Equal(-60f, TorqueOneFrame(move.Wheels[0]), 3);
		StandIn.HoldMouse(0, false);
		StandIn.Frame();
		Tap(1195, 45);   // "Touch btn off"
		Assert.DoesNotContain("RepeatButton: LeftBtn", StandIn.Drawn);
		Move.axisH = 1f;   // a touch value left over; keyboard mode reads only the axis (0)
		Assert.Equal(0f, TorqueOneFrame(move.Wheels[0]));
		Assert.False(Move.CarMoveRight);
	}

	[Fact]
	public void EnginePitchRisesWhileMovingToMaxAndFallsWhenIdle()
	{
		Move move = LoadDemo(0.5f);
		AudioSource engine = move.GetComponent<AudioSource>();
		StandIn.SetAxis("Horizontal", -1f);
		StandIn.RunFrames(10);
		Assert.Equal(1.2f, engine.pitch, 3);   // 10 steps of 0.02 / TimeToIncrease 1
		StandIn.SetAxis("Horizontal", 1f);
		StandIn.RunSeconds(2f);
		Assert.InRange(engine.pitch, 1.8f - 1e-4f, 1.82f + 1e-4f);
		float top = engine.pitch;
		StandIn.SetAxis("Horizontal", 0f);
		StandIn.RunFrames(7);
		Assert.Equal(top - 0.2f, engine.pitch, 3);   // 7 steps of 0.02 / TimeToDecrease 0.7
		StandIn.RunSeconds(2f);
		Assert.InRange(engine.pitch, 1f - 0.03f, 1f);
	}

	[Fact]
	public void FiveSecondsOfCollisionReloadTheLevel()
	{
		Move move = LoadDemo(0.5f);
		var hit = new Collision(new GameObject("Ground").AddComponent<BoxCollider>());
		Touch(move.CarBody, "OnCollisionStay", hit, 4.8f);
		move.CarBody.SendMessage("OnCollisionExit", hit);
		Touch(move.CarBody, "OnCollisionStay", hit, 4.8f);
		Assert.True(move);
		Touch(move.CarBody, "OnCollisionStay", hit, 0.4f);
		Assert.False(move);
		Assert.Equal("Demo", Application.loadedLevelName);
		Assert.Contains("GameOver!", StandIn.Logs);
	}
}
