using UnityEngine;

public class SnapToViewport : MonoBehaviour {

	public Vector2 viewPortPosition;

	// Use this for initialization
	void Start () {
	
		// Viewport coordinates run from 0 to 1 across the main camera, so (0.5, 0.5) is the centre
		// of the screen. The object keeps its own distance from the camera.
		transform.position = Camera.main.ViewportToWorldPoint (new Vector3 (viewPortPosition.x, viewPortPosition.y, transform.position.z - Camera.main.transform.position.z));
	}


}
