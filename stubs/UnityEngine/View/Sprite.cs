// Stand-in for Unity's Sprite: a region of a texture with a pivot and a pixels-per-unit scale.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }		// in pixels, as in Unity
		public float pixelsPerUnit { get; private set; } = 100f;

		// pivot is normalized (0..1), as in Unity's Sprite.Create.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit;
			if (texture != null)
			{
				s.name = texture.name;
			}
			return s;
		}

		// Local bounds in world units, centre offset from the pivot.
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				Vector3 center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
