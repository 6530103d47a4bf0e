// Stand-in for Unity's 2D colliders (no simulation): shapes and world bounds (the transform's
// position and lossy scale; rotation is ignored). Physics2D.Raycast tests against these bounds.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		public virtual Bounds bounds
		{
			get
			{
				Vector2 min, max;
				LocalBox(out min, out max);
				Vector3 p = transform.position;
				Vector3 s = transform.lossyScale;
				float x0 = (offset.x + min.x) * s.x, x1 = (offset.x + max.x) * s.x;
				float y0 = (offset.y + min.y) * s.y, y1 = (offset.y + max.y) * s.y;
				Vector3 center = new Vector3(p.x + (x0 + x1) / 2f, p.y + (y0 + y1) / 2f, p.z);
				return new Bounds(center, new Vector3(Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0), 0f));
			}
		}

		// The shape's box around its offset, before scaling.
		protected virtual void LocalBox(out Vector2 min, out Vector2 max)
		{
			min = Vector2.zero;
			max = Vector2.zero;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		// The world radius: radius times the larger scale axis.
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 p = transform.position;
				Vector3 s = transform.lossyScale;
				float r = WorldRadius;
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), new Vector3(2f * r, 2f * r, 0f));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		protected override void LocalBox(out Vector2 min, out Vector2 max)
		{
			min = new Vector2(-size.x / 2f, -size.y / 2f);
			max = new Vector2(size.x / 2f, size.y / 2f);
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		// Local outline; a unit square until the host sets it.
		public Vector2[] points { get; set; } =
		{
			new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
		};

		protected override void LocalBox(out Vector2 min, out Vector2 max)
		{
			min = Vector2.zero;
			max = Vector2.zero;
			if (points == null || points.Length == 0)
				return;
			min = points[0];
			max = points[0];
			foreach (Vector2 p in points)
			{
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
		}
	}
}
