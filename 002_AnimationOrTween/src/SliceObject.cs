using UnityEngine;

/// <summary>
/// Only holds a sprite renderer reference; its Update is empty.
/// </summary>
public class SliceObject : MonoBehaviour {

	public SpriteRenderer spriteRenderer;

	// Update is called once per frame
	void Update () {
	
	}


}
