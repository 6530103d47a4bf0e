/*
 * Clears isDragging on the frame the left mouse button is released.
 */
using UnityEngine;

public class ToolDrag : MonoBehaviour {
	
	public bool isDragging;


	void LateUpdate()
	{
		if (isDragging && Input.GetMouseButtonUp (0)) 
		{
			isDragging = false;
		}
	}
}
