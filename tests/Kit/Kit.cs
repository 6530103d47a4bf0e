using System;
using System.Reflection;
using UnityEngine;

// Scene pieces of the mini-game kit as its scenes hold them (2D, orthographic main camera of size 5 at
// z -10 on the 1280x720 screen: 72 pixels a world unit, the view spans x ±8.89 and y ±5).
static class Kit
{
	public static Camera Camera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		return cam;
	}

	// A sprite of size w x h world units (100 pixels a unit) on a blank texture.
	public static Sprite Sprite(float w = 1f, float h = 1f)
	{
		Texture2D tex = new Texture2D((int)(w * 100), (int)(h * 100));
		return UnityEngine.Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
	}

	// The camera, the scene's GameScene (with its fade sprite) and the "scene" SceneOrder resource.
	public static GameScene Stage(Action<GameScene> set = null, params SceneNode[] order)
	{
		Camera();
		SceneOrder so = ScriptableObject.CreateInstance<SceneOrder>();
		so.sceneNodes = order;
		StandIn.AddResource("scene", so);
		GameScene gs = new GameObject("GameScene").AddComponent<GameScene>();
		gs.fade = new GameObject("Fade").AddComponent<SpriteRenderer>();
		set?.Invoke(gs);
		return gs;
	}

	// The camera, the GameScene and what build adds, built as one scene (Awake when all is set).
	public static GameScene Built(Action<GameScene> build = null)
	{
		GameScene gs = null;
		StandIn.Build(() =>
		{
			gs = Stage();
			build?.Invoke(gs);
		});
		return gs;
	}

	public static SceneNode Node(int id, string name, params int[] next)
	{
		SceneNode n = new SceneNode(id, name, new Rect());
		if (next.Length > 0)
		{
			n.selectedNodeId.Clear();
			n.selectedNodeId.AddRange(next);
		}
		return n;
	}

	// A sprite object with a collider and an ImageObject (nothing to animate by default).
	public static ImageObject Image(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = Sprite();
		go.AddComponent<BoxCollider2D>();
		ImageObject io = go.AddComponent<ImageObject>();
		io.elementInfo = new ElementInfo();
		return io;
	}

	// A UI object (RectTransform) with a CanvasGroup.
	public static GameObject Ui(string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.AddComponent<CanvasGroup>();
		return go;
	}

	public static GameObject ParticlePrefab(string name)
	{
		return StandIn.Prefab(name, go => go.AddComponent<ParticleSystem>());
	}

	public static AudioClip Clip(float seconds)
	{
		return AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);
	}

	// The mouse over a world point (left button held), as the player touches the screen there.
	public static void MouseAt(float x, float y)
	{
		StandIn.SetMouse(640f + x * 72f, 360f + y * 72f);
		StandIn.HoldMouse(0, true);
	}

	public static void Send(Component to, string message, object arg = null)
	{
		if (arg == null)
			to.gameObject.SendMessage(message);
		else
			to.gameObject.SendMessage(message, arg);
	}

	// A private field of the game's object (the counters the scene keeps to itself).
	public static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	public static int Count()
	{
		return Get<int>(GameScene.instance, "objectsCount");
	}

	public static float Angle(Transform t)
	{
		return Mathf.DeltaAngle(0f, t.localEulerAngles.z);
	}
}
