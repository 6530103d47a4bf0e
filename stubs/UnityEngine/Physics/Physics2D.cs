// Stand-in for Unity's Physics2D queries (no simulation): a ray is tested against the world bounds of
// every enabled 2D collider on an active object whose layer is in the mask (circles as circles).
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -1;   // all layers

		// The nearest hit; a ray starting inside a collider hits it at distance 0. Empty when none.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
			{
				Collider2D c = o as Collider2D;
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				CircleCollider2D circle = c as CircleCollider2D;
				bool hit = circle != null
					? HitCircle(origin, dir, distance, circle.bounds.center, circle.WorldRadius, out t)
					: HitBox(origin, dir, distance, c.bounds, out t);
				if (hit && t < bestT)
				{
					bestT = t;
					best = new RaycastHit2D { collider = c, point = origin + dir * t, distance = t };
				}
			}
			return best;
		}

		static bool HitBox(Vector2 o, Vector2 d, float maxT, Bounds b, out float t)
		{
			float tMin = 0f, tMax = maxT;
			Vector3 min = b.min, max = b.max;
			t = 0f;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (Mathf.Abs(da) < 1e-9f)
				{
					if (oa < lo || oa > hi)
						return false;
					continue;
				}
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				tMin = Mathf.Max(tMin, t1);
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			t = tMin;
			return true;
		}

		static bool HitCircle(Vector2 o, Vector2 d, float maxT, Vector2 c, float r, out float t)
		{
			Vector2 m = o - c;
			t = 0f;
			float cc = m.sqrMagnitude - r * r;
			if (cc <= 0f)
				return true;   // starts inside
			float b = m.x * d.x + m.y * d.y;
			float disc = b * b - cc;
			if (b > 0f || disc < 0f)
				return false;
			t = -b - (float)System.Math.Sqrt(disc);
			return t <= maxT;
		}
	}
}
