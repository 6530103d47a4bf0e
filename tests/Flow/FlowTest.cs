using System;
using System.Linq;
using UnityEngine;

// Shared host helpers for the flow tests (boot, levels, navigation, money, garage, notifications).
public abstract class FlowTest : StandInTest
{
	// Scenes the code loads; empty ones are enough when only the load is seen.
	protected static void Scenes(params string[] names)
	{
		foreach (string name in names) StandIn.RegisterScene(name, () => { });
	}

	// Loads a scene at once, as the player starts it, and runs one frame (Start).
	protected static void Open(string name)
	{
		StandIn.LoadScene(name);
		StandIn.Frame();
	}

	protected static T Add<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	protected static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		return go;
	}

	// The menu scene holds LoadLevelNames with the levels L1..L3; each level scene holds what level builds.
	protected static void LevelScenes(Action level = null)
	{
		StandIn.RegisterScene("Menu", () => Add<LoadLevelNames>("Levels").scenes = new[] { "L1", "L2", "L3" });
		foreach (string name in new[] { "L1", "L2", "L3" }) StandIn.RegisterScene(name, level ?? (() => { }));
	}

	// A mini-game scene's controller with its fade sprite.
	protected static GameScene AddGameScene()
	{
		GameScene game = Add<GameScene>("GameScene");
		game.fade = Add<SpriteRenderer>("Fade");
		return game;
	}

	protected static string LastHit()
	{
		GoogleAnalytics.Hit h = GoogleAnalytics.SentHits.Last();
		return h.category + "/" + h.action + "/" + h.label;
	}
}
