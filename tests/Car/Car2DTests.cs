/*
 * Drives the 2D car demo through the StandIn host. Each test builds a fresh Demo2D scene with
 * Load2D, feeds input by axis, key or a mouse held on a touch button, steps frames, and then reads
 * the torque a wheel or the body took from its change in angular velocity. The flip, reset,
 * handbrake-hold and contact-timing checks come from CarDemoTests, so its button coordinates and
 * hold rules apply here too. Move2D.CurrentSpeed and Gui2D's global touch flag are static, and
 * Load2D clears them so no earlier test's value carries in.
 */
using UnityEngine;
using Xunit;

public class Car2DTests : StandInTest
{
	// A fresh start of the 2D demo: its scene at build index 1, Gui2D with touch buttons on.
	static Move2D Load2D(params float[] wheelRadii)
	{
		Gui2D.TouchButtonsEnabledGlobal = false;
		Move2D.CurrentSpeed = 0;
		StandIn.RegisterScene("Menu", () => { });
		// This builder runs on each load of Demo2D, including the reloads that reset and game over
		// cause, so every reload makes a new car from the same wheelRadii.
		StandIn.RegisterScene("Demo2D", () =>
		{
			var car = new GameObject("Car2D");
			var ensemble = new GameObject("Ensemble2D");
			ensemble.transform.SetParent(car.transform);
			var body = new GameObject("Body2D");
			body.transform.SetParent(ensemble.transform);
			body.AddComponent<Rigidbody2D>();
			body.AddComponent<BoxCollider2D>();
			body.AddComponent<CheckForGameOver2D>();
			var com = new GameObject("CoM2D");
			com.transform.SetParent(body.transform);
			var smoke = new GameObject("Smoke");
			smoke.transform.SetParent(body.transform);
			smoke.AddComponent<ParticleAnimator>();
			// One wheel per radius, in the given order, so move.Wheels[i] has radius
			// wheelRadii[i].
			var wheels = new GameObject[wheelRadii.Length];
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i] = new GameObject("Wheel" + i);
				wheels[i].transform.SetParent(ensemble.transform);
				// Move2D divides by this radius, so in the first test the 0.25 wheel takes twice
				// the torque of the 0.5 one (-24 against -12).
				wheels[i].AddComponent<CircleCollider2D>().radius = wheelRadii[i];
				wheels[i].AddComponent<Rigidbody2D>();
			}
			Move2D move = car.AddComponent<Move2D>();
			move.Car = car;
			move.CarBody = body;
			move.CenterOfMass = com;
			move.Smoke = smoke;
			move.Ensemble = ensemble;
			move.Wheels = wheels;
			// The lift-off test expects torque 4 from axis 1, which is this factor.
			move.rotationForce = 4f;
			car.AddComponent<AudioSource>();
			car.AddComponent<CarSoundController2D>();
			Gui2D gui = new GameObject("GUI").AddComponent<Gui2D>();
			gui.TransparentStyle = new GUIStyle();
			// Every button texture is assigned, all five sharing one 80x80 texture, so none is
			// null.
			gui.LeftBtnTexture = gui.RightBtnTexture = gui.HandbrakeBtnTexture = gui.FlipBtnTexture = gui.ResetBtnTexture = new Texture2D(80, 80);
			gui.TouchButtonsEnabledLocal = true;
		});
		StandIn.LoadScene("Demo2D");
		return Object.FindObjectOfType<Move2D>();
	}

	static void HoldButton(int x)
	{
		// MoveY is the row of the left and right buttons; x picks which one.
		StandIn.SetMouse(x, CarDemoTests.MoveY);
		StandIn.HoldMouse(0, true);
	}

	static Rigidbody2D Body(GameObject go)
	{
		return go.GetComponent<Rigidbody2D>();
	}

	// The torque the body took in one frame (one fixed step; Rigidbody2D turns in degrees).
	static float TorqueOneFrame(Rigidbody2D body)
	{
		float before = body.angularVelocity;
		StandIn.Frame();
		// The change in degrees per second is turned back into torque. For example, with mass 1
		// and fixedDeltaTime 0.02, a change of -13.75 deg/s gives -13.75 / (0.02 * 57.296) = -12.
		return (body.angularVelocity - before) * body.mass / (Time.fixedDeltaTime * Mathf.Rad2Deg);
	}

	[Fact]
	public void TouchRightButtonDrivesWheelsAndEngine()
	{
		Move2D move = Load2D(0.5f, 0.25f);
		// A speed of |(3, 4)| = 5 m/s is 5 * 3.6 = 18 km/h, the value the label must show.
		Body(move.CarBody).velocity = new Vector2(3f, 4f);
		HoldButton(CarDemoTests.RightX);
		// Two frames pass so the held button is read before torque is measured.
		StandIn.RunFrames(2);
		// Velocity 15 * 1 * 0.02 * 10 = 3; torque -0.2 * (3 / radius) * 10.
		Assert.Equal(-12f, TorqueOneFrame(Body(move.Wheels[0])), 3);
		Assert.Equal(-24f, TorqueOneFrame(Body(move.Wheels[1])), 3);
		Assert.Contains("Label: Current speed: 18 Km/h", StandIn.Drawn);
		AudioSource engine = move.GetComponent<AudioSource>();
		Assert.Equal(1.06f, engine.pitch, 3);   // 3 steps with CarMoveRight set, 0.02 each
		StandIn.HoldMouse(0, false);
		StandIn.RunFrames(6);
		Assert.InRange(engine.pitch, 1f - 0.03f, 1f);   // 1.08 down by 0.02 / 0.7 a step
	}

	[Fact]
	public void WithTouchModeOffTheAxisDrivesAndBrakes()
	{
		Move2D move = Load2D(0.5f);
		// With touch mode off, Move2D takes its drive from the Horizontal axis.
		Object.FindObjectOfType<Gui2D>().TouchButtonsEnabledLocal = false;
		Rigidbody2D wheel = Body(move.Wheels[0]);
		StandIn.SetAxis("Horizontal", 1f);
		StandIn.Frame();
		Assert.Equal(-12f, TorqueOneFrame(wheel), 3);
		StandIn.SetAxis("Horizontal", 0f);
		Assert.Equal(0f, TorqueOneFrame(wheel));
		// With the body moving right at 5 and the axis pushed left, input runs against motion, and
		// the wheel must lock rather than drive.
		Body(move.CarBody).velocity = new Vector2(5f, 0f);
		StandIn.SetAxis("Horizontal", -1f);
		StandIn.Frame();
		Assert.True(wheel.fixedAngle);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(CarDemoTests.RightX, CarDemoTests.HandbrakeY)]
	public void HandbrakeLocksTheWheelsWhileHeld(int x, int y)
	{
		Move2D move = Load2D(0.5f);
		Rigidbody2D wheel = Body(move.Wheels[0]);
		StandIn.SetAxis("Horizontal", 1f);
		// The axis stays at 1 throughout. The zero torque comes from the brake, and -12 returns
		// once it is released.
		CarDemoTests.Hold(KeyCode.Space, x, y, true);
		StandIn.RunFrames(2);
		Assert.True(wheel.fixedAngle);
		Assert.Equal(0f, TorqueOneFrame(wheel));
		CarDemoTests.Hold(KeyCode.Space, x, y, false);
		StandIn.Frame();
		Assert.Equal(-12f, TorqueOneFrame(wheel), 3);
		Assert.False(wheel.fixedAngle);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(CarDemoTests.FlipX, CarDemoTests.TopY)]
	public void FlipLiftsTheCarAndRightsTheEnsemble(int x, int y)
	{
		Move2D move = Load2D(0.5f);
		CarDemoTests.FlipRights(x, y, move.Car, move.Ensemble);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(CarDemoTests.ResetX, CarDemoTests.TopY)]
	public void ResetReloadsTheLevel(int x, int y)
	{
		CarDemoTests.Reloads(x, y, Load2D(0.5f), "Demo2D");
	}

	[Theory]
	[InlineData(5f, CarDemoTests.RightX, CarDemoTests.LeftX)]
	[InlineData(-5f, CarDemoTests.LeftX, CarDemoTests.RightX)]
	public void InputAgainstMotionLocksWheels(float vx, int drive, int brake)
	{
		Move2D move = Load2D(0.5f);
		Rigidbody2D wheel = Body(move.Wheels[0]);
		Body(move.CarBody).velocity = new Vector2(vx, 0f);
		// Driving along the motion first spins the wheel. The opposite button then locks it, and
		// letting go frees it within two frames.
		HoldButton(drive);
		StandIn.RunFrames(3);
		Assert.NotEqual(0f, wheel.angularVelocity);
		HoldButton(brake);
		StandIn.RunFrames(2);
		Assert.True(wheel.fixedAngle);
		Assert.Equal(0f, TorqueOneFrame(wheel));
		StandIn.HoldMouse(0, false);
		StandIn.RunFrames(2);
		Assert.False(wheel.fixedAngle);
	}

	[Fact]
	public void NoDriveAboveMaxSpeedUntilBoostRaisesIt()
	{
		Move2D move = Load2D(0.5f);
		Rigidbody2D wheel = Body(move.Wheels[0]);
		Body(move.CarBody).velocity = new Vector2(50f, 0f);   // 180 km/h, over MaxSpeed 130
		HoldButton(CarDemoTests.RightX);
		StandIn.RunFrames(2);
		// At 50 m/s the car is over MaxSpeed, so holding right gives no torque.
		Assert.Equal(0f, TorqueOneFrame(wheel));
		move.Boost(true);   // MaxSpeed 260, Acceleration 45: Velocity 9
		Assert.Equal(-36f, TorqueOneFrame(wheel), 3);
		// Boost off restores MaxSpeed 130 and Acceleration 15. With the car still over 130 km/h,
		// the drive is cut again.
		move.Boost(false);
		Assert.Equal(130, move.MaxSpeed);
		Assert.Equal(15f, move.Acceleration);
		Assert.Equal(0f, TorqueOneFrame(wheel));
	}

	[Fact]
	public void LiftOffMakesTheAxisTurnTheBody()
	{
		Move2D move = Load2D(0.5f);
		Rigidbody2D body = Body(move.CarBody);
		StandIn.SetAxis("Horizontal", 1f);
		StandIn.Frame();
		// While the car is grounded, the axis turns no torque into the body.
		Assert.Equal(0f, TorqueOneFrame(body));
		move.ValueChange(true);
		Assert.Equal(4f, TorqueOneFrame(body), 3);   // axis * rotationForce
		move.ValueChange(false);
		Assert.Equal(0f, TorqueOneFrame(body));
	}

	[Fact]
	public void BothMoveHandlersCancelTheAxis()
	{
		Move2D move = Load2D(0.5f);
		Rigidbody2D wheel = Body(move.Wheels[0]);
		// After the right flag alone, axis value 1 drives at -12. With both the left and right
		// flags set, the same value gives no torque.
		StandIn.Frame();
		move.MoveRight(true);
		move.ChangeAxisH(1f);
		Assert.Equal(-12f, TorqueOneFrame(wheel), 3);
		move.MoveRight(true);
		move.MoveLeft(true);
		move.ChangeAxisH(1f);
		Assert.Equal(0f, TorqueOneFrame(wheel));
	}

	[Fact]
	public void CollisionTimerResetsWhenContactEnds()
	{
		Move2D move = Load2D(0.5f);
		var hit = new Collision2D(new GameObject("Ground").AddComponent<BoxCollider2D>(), move.CarBody.GetComponent<BoxCollider2D>());
		// Four seconds is 200 frames of OnCollisionStay2D.
		CarDemoTests.Touch(move.CarBody, "OnCollisionStay2D", hit, 4f);
		// Ending contact restarts the timer, so the second 4 s run leaves the car in place. The
		// further 1.2 s crosses the limit, and the car is destroyed and Demo2D loaded again.
		move.CarBody.SendMessage("OnCollisionExit2D", hit);
		CarDemoTests.Touch(move.CarBody, "OnCollisionStay2D", hit, 4f);
		Assert.True(move);
		CarDemoTests.Touch(move.CarBody, "OnCollisionStay2D", hit, 1.2f);
		Assert.False(move);
		Assert.Equal("Demo2D", Application.loadedLevelName);
	}
}
