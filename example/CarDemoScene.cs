using UnityEngine;

// The host's part for the 3D car demo of 001_part: the scene's objects, built in code as the scene
// holds them (car, body, centre of mass, smoke, ensemble, wheels, Gui and the engine sound).
public static class CarDemoScene
{
	public static void Register(string name, float[] wheelRadii)
	{
		StandIn.RegisterScene(name, () =>
		{
			var car = new GameObject("Car");
			var ensemble = new GameObject("Ensemble");
			ensemble.transform.SetParent(car.transform);
			var body = new GameObject("Body");
			body.transform.SetParent(ensemble.transform);
			body.AddComponent<Rigidbody>();
			body.AddComponent<CheckForGameOver>();
			var com = new GameObject("CoM");
			com.transform.SetParent(body.transform);
			com.transform.localPosition = new Vector3(0f, -0.3f, 0f);
			var smoke = new GameObject("Smoke");
			smoke.transform.SetParent(body.transform);
			smoke.AddComponent<ParticleAnimator>();
			var wheels = new GameObject[wheelRadii.Length];
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i] = new GameObject("Wheel" + i);
				wheels[i].transform.SetParent(ensemble.transform);
				wheels[i].AddComponent<SphereCollider>().radius = wheelRadii[i];
			}
			Move move = car.AddComponent<Move>();
			move.Car = car;
			move.CarBody = body;
			move.CenterOfMass = com;
			move.Smoke = smoke;
			move.Ensemble = ensemble;
			move.Wheels = wheels;
			foreach (GameObject wheel in wheels) wheel.AddComponent<Rigidbody>();
			car.AddComponent<AudioSource>();
			car.AddComponent<CarSoundController>();
			Gui gui = new GameObject("GUI").AddComponent<Gui>();
			gui.TransparentStyle = new GUIStyle();
			gui.LeftBtnTexture = Blank("LeftBtn");
			gui.RightBtnTexture = Blank("RightBtn");
			gui.HandbrakeBtnTexture = Blank("HandbrakeBtn");
			gui.FlipBtnTexture = Blank("FlipBtn");
			gui.ResetBtnTexture = Blank("ResetBtn");
		});
	}

	// Missing art: a blank placeholder texture.
	static Texture2D Blank(string name)
	{
		return new Texture2D(80, 80) { name = name };
	}
}
