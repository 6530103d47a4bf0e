// Stand-in for Unity's Renderer and SpriteRenderer (nothing is drawn): state only, plus bounds
// worked out from the sprite and the transform.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material shared;
		bool instanced;

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; instanced = false; }
		}

		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					shared = shared != null ? new Material(shared) : new Material();
					instanced = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		// World axis-aligned box around the sprite's corners as placed by the transform.
		public override Bounds bounds
		{
			get
			{
				if (sprite == null)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Bounds local = sprite.bounds;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				for (int i = 0; i < 4; i++)
				{
					Vector3 corner = new Vector3(
						(i & 1) == 0 ? local.min.x : local.max.x,
						(i & 2) == 0 ? local.min.y : local.max.y,
						local.center.z);
					Vector3 w = transform.TransformPoint(corner);
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}
}
