using UnityEngine;

/// <summary>
/// A wash item; once BrokenPartRemoval sets CanBeDragged it follows the mouse drag, keeping the
/// grab offset and its own z.
/// </summary>
public class WashDragController : MonoBehaviour {

	public bool CanBeDragged;
	private Vector3 offset;

	void OnMouseDown ()
	{
		if (CanBeDragged)
		{
			offset = transform.position - MouseWorldPosition();
		}
	}

	void OnMouseDrag ()
	{
		if (CanBeDragged)
		{
			transform.position = MouseWorldPosition() + offset;
		}
	}

	private Vector3 MouseWorldPosition ()
	{
		Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		p.z = transform.position.z;
		return p;
	}
}
