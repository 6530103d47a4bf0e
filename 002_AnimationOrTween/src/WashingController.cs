using UnityEngine;

/// <summary>
/// Counts the broken parts of the washing scene. BrokenPartRemoval raises RemovedRepairObjects
/// and shows the wash stage when it reaches AllRepairObjects.
/// </summary>
public class WashingController : MonoBehaviour {

	public static WashingController Instance;
	public int AllRepairObjects;
	public int RemovedRepairObjects;

	void Awake ()
	{
		Instance = this;
		RemovedRepairObjects = 0;
	}

	void Start ()
	{
		// Only parts whose sprite name contains "broken" can be removed, so only those count.
		AllRepairObjects = 0;
		foreach (BrokenPartRemoval part in FindObjectsOfType<BrokenPartRemoval>())
		{
			SpriteRenderer sr = part.GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null && sr.sprite.name.Contains("broken"))
			{
				AllRepairObjects++;
			}
		}
	}
}
