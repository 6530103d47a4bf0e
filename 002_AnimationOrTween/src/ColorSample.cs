/*
 * Clicking this sprite reads the texture pixel under the mouse and passes its color to
 * GameScene.instance.setColor.
 */
using UnityEngine;

public class ColorSample : MonoBehaviour 
{
	SpriteRenderer spriteRenderer;

	void Start () 
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	float normalize(float value, float min, float max)
	{
		// Maps value onto 0..1 across the range; for example, 3 within 2..6 gives 0.25.
		return (value - min) / (max - min);
	}

	void OnMouseDown()
	{
		// Converts the click from screen pixels into world units, matching the sprite bounds
		// below.
		Vector3 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		float min_x = spriteRenderer.transform.position.x - spriteRenderer.bounds.extents.x;
		float max_x = spriteRenderer.transform.position.x + spriteRenderer.bounds.extents.x;
		// min_y is the bottom edge, as GetPixel counts y from the bottom.
		float min_y = spriteRenderer.transform.position.y - spriteRenderer.bounds.extents.y;
		float max_y = spriteRenderer.transform.position.y + spriteRenderer.bounds.extents.y;

		Vector2 normalizedPoint = new Vector2(normalize(point.x, min_x, max_x), normalize(point.y, min_y, max_y));

		Texture2D texture = spriteRenderer.sprite.texture;

		// Spreads the sprite bounds over the full texture; for example, 0.5 on a 256-wide texture
		// gives column 128.
		Vector2 texturePoint = new Vector2(Mathf.RoundToInt(normalizedPoint.x * texture.width), Mathf.RoundToInt(normalizedPoint.y * texture.height));
		
		GameScene.instance.setColor(texture.GetPixel((int)texturePoint.x, (int)texturePoint.y));
	}
}
