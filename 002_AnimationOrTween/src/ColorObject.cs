/*
 * Clicking this sprite repaints it with the color GameScene currently reports as selected.
 */
using UnityEngine;

public class ColorObject : MonoBehaviour 
{
	SpriteRenderer spriteRenderer;
	
	void Start () 
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	void OnMouseDown()
	{
		spriteRenderer.color = GameScene.instance.getSelectedColor();
	}
}
