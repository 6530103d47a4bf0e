using UnityEngine;

public class TapCorrect : MonoBehaviour {

	[HideInInspector] public bool isCorrect;

	// Use this for initialization
	void Start () {
	
		// Every correct object adds to the count when it appears and takes away from it when
		// first tapped.
		if (isCorrect) 
		{
			GameScene.instance.incrObjectCount();
		}
	}
	
	/// <summary>
	/// OnMouseDown needs a collider on this object.
	/// </summary>
	void OnMouseDown () 
	{

		if (isCorrect) 
		{
			GameScene.instance.decrObjectCount();
			isCorrect = false;
		}
	}
}
