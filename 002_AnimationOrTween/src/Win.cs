using UnityEngine;

/// <summary>
/// Repair puzzle end: once every BodyPartsController of the puzzle is on its place, the puzzle
/// reward is credited once. currLevel is the Resources name of the spawned puzzle prefab, set
/// where it is spawned (LoadController, LoadPuzzle); PauseController respawns it from there.
/// </summary>
public class Win : MonoBehaviour {

	public static string currLevel = string.Empty;
	private bool rewarded;

	void Update ()
	{
		if (rewarded)
			return;
		// The parts under this object when it is the puzzle, else those in the scene.
		BodyPartsController[] parts = GetComponentsInChildren<BodyPartsController>();
		if (parts.Length == 0)
			parts = FindObjectsOfType<BodyPartsController>();
		if (parts.Length == 0)
			return;
		foreach (BodyPartsController part in parts)
		{
			if (!part.IsOnPlace)
				return;
		}
		rewarded = true;
		MoneyManager.instance.AddMoney(MoneyManager.RewardPerPuzzle);
	}
}
