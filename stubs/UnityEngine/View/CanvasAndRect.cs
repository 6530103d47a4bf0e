// Stand-in for Unity's UI layout pieces in UnityEngine (nothing is drawn): Canvas, CanvasGroup,
// RectTransform and RectTransformUtility, without layout: a rect sits around its transform.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public float planeDistance = 100f;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		// No anchors/layout here: the anchored position is the local position's x and y.
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// Local rect around the pivot.
		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			return RectangleContainsScreenPoint(rect, screenPoint, null);
		}

		// The rect in world space is its local rect scaled by lossyScale around the position;
		// without a camera (overlay canvas) world units are screen pixels.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null)
			{
				return false;
			}
			Rect r = rect.rect;
			Vector3 s = rect.lossyScale;
			Vector3 p = rect.position;
			Vector2 a = WorldToScreenPoint(cam, new Vector3(p.x + r.xMin * s.x, p.y + r.yMin * s.y, p.z));
			Vector2 b = WorldToScreenPoint(cam, new Vector3(p.x + r.xMax * s.x, p.y + r.yMax * s.y, p.z));
			return screenPoint.x >= Mathf.Min(a.x, b.x) && screenPoint.x <= Mathf.Max(a.x, b.x)
				&& screenPoint.y >= Mathf.Min(a.y, b.y) && screenPoint.y <= Mathf.Max(a.y, b.y);
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
			{
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			Vector3 sp = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(sp.x, sp.y);
		}
	}
}
