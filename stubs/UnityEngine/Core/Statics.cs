// Stand-in for Unity's static services: Time, Input and Screen (set by the host through StandIn),
// Application and SceneManager (scene loading through StandIn), PlayerPrefs (kept in a file),
// Resources (a registry the host fills), Debug (printed and kept), ScriptableObject and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void ResetForStandIn()
		{
			time = deltaTime = unscaledTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledTime += frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
		}
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3];

		public static Vector3 mousePosition { get; internal set; }

		internal static void ResetForStandIn()
		{
			axes.Clear();
			keys.Clear();
			keysBefore.Clear();
			Array.Clear(buttons, 0, 3);
			Array.Clear(buttonsBefore, 0, 3);
			mousePosition = Vector3.zero;
		}

		internal static void EndFrame()
		{
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			Array.Copy(buttons, buttonsBefore, 3);
		}

		// Host side (StandIn.SetAxis, HoldKey, HoldMouse).
		internal static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void HoldKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
		internal static void HoldMouse(int button, bool held) { buttons[button] = held; }

		/// <summary>
		/// An axis name the host never set gives 0 here, unlike Unity, which throws an
		/// ArgumentException for an axis not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed starting sizes that only the host changes; Unity reports the real window
		/// size.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static string bundleIdentifier = "com.example.game";

		internal static void ResetForStandIn()
		{
			loadedLevel = 0;
			loadedLevelName = "";
		}

		public static void LoadLevel(int index) { StandIn.RequestLoad(index, null); }
		public static void LoadLevel(string name) { StandIn.RequestLoad(StandIn.SceneIndex(name), null); }
		public static AsyncOperation LoadLevelAsync(int index) { var op = new AsyncOperation(); StandIn.RequestLoad(index, op); return op; }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(StandIn.SceneIndex(name)); }
		/// <summary>
		/// The address is only recorded for the host, where Unity would open it.
		/// </summary>
		public static void OpenURL(string url) { StandIn.OpenedUrls.Add(url); }
		/// <summary>
		/// Only a flag is raised and the program keeps running, unlike a Unity player, which quits.
		/// </summary>
		public static void Quit() { StandIn.QuitCalled = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

		// Host side: the file the prefs are kept in (null keeps them in memory only).
		public static string FilePath;

		internal static void Load()
		{
			values = new Dictionary<string, JsonElement>();
			if (FilePath != null && File.Exists(FilePath) && new FileInfo(FilePath).Length > 0)
				values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
		}

		static void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			// Every set writes the whole file at once, where Unity writes prefs to disk only on
			// Save or on quitting.
			Save();
		}

		public static void Save()
		{
			if (FilePath != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		// Written with a decimal point so that a whole float (12f) still reads back as a float.
		public static void SetFloat(string key, float value)
		{
			string s = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
			values[key] = JsonDocument.Parse(s.Contains('.') || s.Contains('E') ? s : s + ".0").RootElement.Clone();
			Save();
		}
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && !v.TryGetInt32(out _) ? v.GetSingle() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return StandIn.GetResource(path); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = StandIn.GetResource(path);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		/// <summary>
		/// Nothing is unloaded, and the operation is already done on return, unlike Unity's.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	public static class Debug
	{
		static void Keep(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			StandIn.Logs.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Keep("", message); }
		public static void Log(object message, Object context) { Keep("", message); }
		public static void LogWarning(object message) { Keep("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Keep("Warning: ", message); }
		public static void LogError(object message) { Keep("Error: ", message); }
		public static void LogError(object message, Object context) { Keep("Error: ", message); }
		public static void LogException(Exception exception) { Keep("Exception: ", exception); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs; unlike Unity, no Awake or OnEnable is called on the new
		/// instance.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset() : this("") { }
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel }; }
	}
}
