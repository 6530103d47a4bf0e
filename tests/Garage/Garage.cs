using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene pieces of the garage, race, washing and repair scenes as the scenes hold them.
static class Garage
{
	// A fresh player start: the game's statics as at launch.
	public static void FreshStatics()
	{
		PauseController.isPressed = false;
		LoadLevelController.selectedLevel = string.Empty;
		LoadLevel.selectedLevel = string.Empty;
		Win.currLevel = string.Empty;
	}

	public static MoneyManager Money(int amount)
	{
		PlayerPrefs.SetInt("playerMoney", amount);
		return new GameObject("MoneyManager").AddComponent<MoneyManager>();
	}

	public static GameObject Child(Transform parent, string name, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		go.transform.position = new Vector3(x, y, 0f);
		return go;
	}

	public static T Add<T>(Transform parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	// A price (or other) label: a holder whose first child holds the Text.
	public static Text Label(Transform parent, string name, string text)
	{
		Text t = Add<Text>(Child(parent, name).transform, "Text");
		t.text = text;
		return t;
	}

	public static Sprite Sprite(string name)
	{
		Sprite s = Kit.Sprite();
		s.name = name;
		return s;
	}

	// Car n: Cars/CarN (sibling n)/[Spot, Car]; Car: [Centre, Body, ...]; the body (TuningParts) holds
	// wheels 0 and 1 (each with its mud sprite), rocket, spoiler, flag, sticker, dirt (two sprites)
	// and smoke, in that order. A race car also has its CarMove, bodies, joints and sounds.
	public static GameObject Car(Transform cars, int n, bool race)
	{
		GameObject holder = Child(cars, "Car" + n);
		Child(holder.transform, "Spot");
		GameObject car = Child(holder.transform, "Car");
		GameObject centre = Child(car.transform, "Centre");
		GameObject body = Child(car.transform, "Body");
		body.AddComponent<SpriteRenderer>();
		GameObject[] wheels = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			wheels[i] = Child(body.transform, "Wheel" + i, i * 2f - 1f, 0f);
			wheels[i].AddComponent<SpriteRenderer>();
			Add<SpriteRenderer>(wheels[i].transform, "Mud").color = new Color(0.4f, 0.3f, 0.2f, 0f);
		}
		foreach (string part in new[] { "Rocket", "Spoiler", "Flag", "Sticker" })
			Add<SpriteRenderer>(body.transform, part);
		GameObject dirt = Child(body.transform, "Dirt");
		for (int i = 0; i < 2; i++)
			Add<SpriteRenderer>(dirt.transform, "Mud" + i).color = new Color(0.4f, 0.3f, 0.2f, 0f);
		Add<ParticleSystem>(body.transform, "Smoke");
		body.AddComponent<TuningParts>();
		if (!race)
			return car;

		Rigidbody2D rb = body.AddComponent<Rigidbody2D>();
		body.AddComponent<WheelJoint2D>();
		body.AddComponent<WheelJoint2D>();
		foreach (GameObject w in wheels)
		{
			w.AddComponent<Rigidbody2D>();
			w.AddComponent<CircleCollider2D>().radius = 0.5f;
		}
		car.AddComponent<AudioSource>();
		CarMove move = car.AddComponent<CarMove>();
		move.Car = car;
		move.CarBody = body;
		move.rigidbody = rb;
		move.Wheels = wheels;
		move.CenterOfMassCenter = Child(centre.transform, "Mid").transform;
		move.CenterOfMassForward = Child(centre.transform, "Front", 0.5f, 0f).transform;
		move.CenterOfBackward = Child(centre.transform, "Back", -0.5f, 0f).transform;
		move.Smoke = Add<ParticleAnimator>(car.transform, "Dust").gameObject;
		move.engineSound = Add<AudioSource>(car.transform, "Engine");
		move.nosSound = Add<AudioSource>(car.transform, "NosSound");
		move.nos = Add<ParticleSystem>(car.transform, "Nos");
		move.followTarget = body.transform;
		move.UserControlled = true;
		move.rotationForce = 10f;
		holder.transform.GetChild(1).gameObject.SetActive(false);
		return car;
	}

	// Positions compare as Unity's == does (within 1e-5).
	public static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(expected == actual, "expected " + expected + ", got " + actual);
	}

	public static void NoExceptions()
	{
		Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("Exception"));
	}

	public static Collider2D Player()
	{
		GameObject p = new GameObject("PlayerBody");
		p.tag = "Player";
		return p.AddComponent<BoxCollider2D>();
	}
}
