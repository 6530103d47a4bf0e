// NOT Unity's: the host side of the Unity stand-in. Tests and the example play the host through this
// class: reset the world, register scenes and resources, set input and screen size, run frames, read
// what was logged or opened. It also holds the world the engine stand-in runs on (objects, the frame
// loop, coroutines, destroys and scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class StandIn
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static List<GameObject> deferred;
		static int pendingLevel = -1;
		static AsyncOperation pendingOperation;
		static double fixedClock;

		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled;
		public static int FrameCount { get; private set; }
		// Seconds of unscaled time one Frame() takes.
		public static float FrameTime = 0.02f;
		// Raised every frame after Update and the coroutines; cleared by Reset.
		public static event Action Updating;

		static partial void ResetTweens();
		static partial void UpdateTweens();
		static partial void ResetPeriphery();
		static partial void FrameStartPeriphery();
		static partial void ResetLibraries();
		static partial void UpdateLibraries();

		// A fresh world: no objects, scenes or resources; time, input and logs cleared; PlayerPrefs read
		// back from PlayerPrefs.FilePath (set it before Reset to keep prefs between two starts).
		public static void Reset()
		{
			// The old world's objects end with it: what the game kept of them in statics reads as null.
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			scenes.Clear();
			resources.Clear();
			deferred = null;
			pendingLevel = -1;
			pendingOperation = null;
			fixedClock = 0;
			Logs.Clear();
			OpenedUrls.Clear();
			QuitCalled = false;
			FrameCount = 0;
			FrameTime = 0.02f;
			Updating = null;
			Time.ResetForStandIn();
			Input.ResetForStandIn();
			Screen.width = 1280;
			Screen.height = 720;
			Application.ResetForStandIn();
			PlayerPrefs.Load();
			Random.ResetForStandIn();
			ResetTweens();
			ResetPeriphery();
			ResetLibraries();
		}

		// ---- host: scenes, resources, building ----

		// Scenes are numbered in registration order, as in the build settings.
		public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

		// Loads a registered scene at once, as the player does at its start.
		public static void LoadScene(string name) { DoLoad(scenes.FindIndex(s => s.name == name), name); }

		// Runs build with Awake/OnEnable held back until it ends, as a scene or prefab is built in Unity.
		public static void Build(Action build)
		{
			bool outer = deferred == null;
			if (outer) deferred = new List<GameObject>();
			try { build(); }
			finally
			{
				if (outer)
				{
					List<GameObject> built = deferred;
					deferred = null;
					Activate(built);
				}
			}
		}

		// A prefab: a GameObject outside the scene (no messages, not found), to Instantiate from.
		public static GameObject Prefab(string name, Action<GameObject> build = null)
		{
			GameObject go = null;
			Build(() =>
			{
				go = new GameObject(name);
				go.isAsset = true;
				build?.Invoke(go);
			});
			return go;
		}

		public static void AddResource(string path, Object asset) { resources[path] = asset; }
		internal static Object GetResource(string path) { return resources.TryGetValue(path, out Object o) ? o : null; }

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

		// ---- host: input and screen ----

		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }
		public static void HoldKey(KeyCode key, bool held = true) { Input.HoldKey(key, held); }
		public static void HoldMouse(int button, bool held = true) { Input.HoldMouse(button, held); }
		public static void SetMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0f); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		// ---- host: frames ----

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void RunSeconds(float seconds)
		{
			float end = Time.unscaledTime + seconds - FrameTime * 0.5f;
			while (Time.unscaledTime < end) Frame();
		}

		public static void Frame()
		{
			FrameCount++;
			FrameStartPeriphery();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				DoLoad(level, scenes[level].name);
			}
			Time.Advance(FrameTime);
			StartPending();
			fixedClock += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedClock >= Time.fixedDeltaTime - 1e-5)
			{
				fixedClock -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			Time.deltaTime = frameDelta;
			StartPending();
			Broadcast("Update");
			UpdateTweens();
			StepCoroutines(false);
			UpdateLibraries();
			Updating?.Invoke();
			Broadcast("LateUpdate");
			// OnGUI is called once a frame here, whereas Unity calls it at least twice a frame (a
			// Layout and a Repaint event) and again for input events.
			Broadcast("OnGUI");
			StepCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		// ---- world ----

		internal static int Register(GameObject go)
		{
			objects.Add(go);
			return objects.Count;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => !go.destroyed && !go.isAsset).ToArray();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.live && !mb.destroyed) yield return mb;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Live().ToArray())
				if (mb.live && mb.started && !mb.destroyed) Call(mb, message, null);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in Live().ToArray())
			{
				if (mb.started || !mb.live || mb.destroyed) continue;
				mb.started = true;
				object result = CallReturning(mb, "Start", null);
				if (result is IEnumerator e) StartCoroutine(mb, e, "Start");
			}
		}

		// Awake and OnEnable for newly built or activated objects (held back inside Build).
		internal static void Activate(List<GameObject> built)
		{
			if (deferred != null) { deferred.AddRange(built); return; }
			foreach (GameObject go in built)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb) Refresh(mb);
		}

		internal static void RefreshTree(GameObject root)
		{
			var all = new List<GameObject>();
			Collect(root.transform, all);
			Activate(all);
		}

		static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children.ToArray()) Collect(child, into);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (deferred != null) { deferred.Add(mb.gameObject); return; }
			GameObject go = mb.gameObject;
			if (go == null || go.isAsset || mb.destroyed) return;
			bool active = go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			bool shouldLive = active && mb.enabledField && !mb.destroyed;
			if (shouldLive == mb.live) return;
			mb.live = shouldLive;
			if (!active) StopCoroutines(mb, co => true);
			Call(mb, shouldLive ? "OnEnable" : "OnDisable", null);
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
			methods[(type, name, args)] = m;
			return m;
		}

		// A message: a method returning IEnumerator runs as a coroutine, as Unity does.
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			bool found = false;
			object result = Invoke(mb, name, arg, ref found);
			if (result is IEnumerator e) StartCoroutine(mb, e, name);
			return found;
		}

		internal static object CallReturning(MonoBehaviour mb, string name, object arg)
		{
			bool found = false;
			return Invoke(mb, name, arg, ref found);
		}

		static object Invoke(MonoBehaviour mb, string name, object arg, ref bool found)
		{
			MethodInfo m = (arg != null ? Find(mb.GetType(), name, 1) : null) ?? Find(mb.GetType(), name, 0) ?? Find(mb.GetType(), name, 1);
			if (m == null) return null;
			found = true;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : new object[0];
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
				return null;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = FrameCount;
			co.waitingOn = null;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception ex)
			{
				Debug.LogException(ex);
				more = false;
			}
			if (!more || co.done || co.owner.destroyed)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object current = co.routine.Current;
			if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
			else if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				current = StartCoroutine(co.owner, nested, null);
			co.waitingOn = current;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingOn;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
			if (w is Coroutine c) return c.done;
			if (w is CustomYieldInstruction y) return !y.keepWaiting;
			if (w is AsyncOperation op) return op.isDone;
			return co.steppedFrame != FrameCount;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && !co.owner.destroyed && Ready(co, endOfFrame)) Step(co);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add((obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (var d in destroys.ToArray())
			{
				if (d.at > Time.time + 1e-5f) continue;
				destroys.Remove(d);
				if (d.obj) DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(obj is Transform))
			{
				DestroyComponent(c);
				c.gameObject.RemoveComponent(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable", null);
				}
				StopCoroutines(mb, co => true);
				if (mb.awoken) Call(mb, "OnDestroy", null);
			}
			if (!(c is Transform)) c.destroyed = true;
		}

		// ---- scenes ----

		internal static void RequestLoad(int level, AsyncOperation operation)
		{
			if (level < 0 || level >= scenes.Count)
			{
				Debug.LogError("Scene '" + level + "' couldn't be loaded because it has not been added to the build settings.");
				if (operation != null) operation.done = true;
				return;
			}
			pendingLevel = level;
			pendingOperation = operation;
		}

		static void DoLoad(int level, string name)
		{
			if (level < 0)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects())
				if (go.transform.parentField == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
			Application.loadedLevel = level;
			Application.loadedLevelName = scenes[level].name;
			Build(scenes[level].build);
			if (pendingOperation != null) { pendingOperation.done = true; pendingOperation = null; }
			foreach (MonoBehaviour mb in Live().ToArray())
				Call(mb, "OnLevelWasLoaded", level);
		}
	}
}
