// Replacement for DOTween (DG.Tweening): the shortcut tweens on Transform, SpriteRenderer and
// CanvasGroup that the game starts. Each targets the object it is called on.
using System;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// In this stub, the move shortcuts accept snapping but ignore it, so values are never rounded;
	/// DOTween instead rounds the tweened values to whole numbers when snapping is true.
	/// </summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweens.Vector(() => target.position, v => target.position = v, endValue, duration, target);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.Float(() => target.position.x, v => target.position = With(target.position, 0, v), endValue, duration, target);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.Float(() => target.position.y, v => target.position = With(target.position, 1, v), endValue, duration, target);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweens.Vector(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.Float(() => target.localPosition.x, v => target.localPosition = With(target.localPosition, 0, v), endValue, duration, target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.Float(() => target.localPosition.y, v => target.localPosition = With(target.localPosition, 1, v), endValue, duration, target);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweens.Vector(() => target.localScale, v => target.localScale = v, endValue, duration, target);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Tweens.Float(() => target.localScale.x, v => target.localScale = With(target.localScale, 0, v), endValue, duration, target);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Tweens.Float(() => target.localScale.y, v => target.localScale = With(target.localScale, 1, v), endValue, duration, target);
		}

		// Fast: the shortest way to the given world angles.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			if (mode == RotateMode.LocalAxisAdd)
				return AxisAdd(target, endValue, duration);
			return Tweens.Rotation(() => target.rotation, q => target.rotation = q, Quaternion.Euler(endValue), duration, target);
		}

		// LocalAxisAdd: turns by the given angles about the object's own axes, from where it is
		// when the tween starts (360 is a full turn).
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			if (mode == RotateMode.LocalAxisAdd)
				return AxisAdd(target, endValue, duration);
			return Tweens.Rotation(() => target.localRotation, q => target.localRotation = q, Quaternion.Euler(endValue), duration, target);
		}

		static Tweener AxisAdd(Transform target, Vector3 angles, float duration)
		{
			Quaternion baseRotation = Quaternion.identity;
			TweenerCore<Vector3> t = Tweens.Vector(() => new Vector3(0f, 0f, 0f), v => target.localRotation = baseRotation * Quaternion.Euler(v), angles, duration, target);
			t.onStart = () => baseRotation = target.localRotation;
			return t;
		}

		// Shakes localPosition around where it starts: about vibrato random offsets a second
		// within strength, fading to none, ending where it started.
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10)
		{
			Vector3 basePosition = target.localPosition;
			Vector3[] offsets = null;
			TweenerCore<float> t = Tweens.Float(() => 0f, v =>
			{
				int n = offsets.Length - 1;
				float f = Mathf.Clamp(v, 0f, 1f) * n;
				int i = Math.Min((int)f, n - 1);
				target.localPosition = Tweens.Add(basePosition, Tweens.Lerp(offsets[i], offsets[i + 1], f - i));
			}, 1f, duration, target);
			t.onStart = () =>
			{
				basePosition = target.localPosition;
				int n = Math.Max(2, (int)(vibrato * duration));
				offsets = new Vector3[n + 1];
				for (int i = 1; i < n; i++)
				{
					float fade = 1f - (float)i / n;
					offsets[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x * fade, UnityEngine.Random.Range(-1f, 1f) * strength.y * fade, UnityEngine.Random.Range(-1f, 1f) * strength.z * fade);
				}
			};
			return t;
		}

		// A straight-line path at even speed from the start localPosition through the points.
		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			Vector3[] points = null;
			float[] lengths = null;	// path length up to each point
			TweenerCore<float> t = Tweens.Float(() => 0f, v =>
			{
				float d = Mathf.Clamp(v, 0f, 1f) * lengths[lengths.Length - 1];
				int i = 1;
				while (i < points.Length - 1 && lengths[i] < d)
					i++;
				float leg = lengths[i] - lengths[i - 1];
				target.localPosition = Tweens.Lerp(points[i - 1], points[i], leg > 0f ? (d - lengths[i - 1]) / leg : 1f);
			}, 1f, duration, target);
			t.onStart = () =>
			{
				points = new Vector3[path.Length + 1];
				points[0] = target.localPosition;
				path.CopyTo(points, 1);
				lengths = new float[points.Length];
				for (int i = 1; i < points.Length; i++)
				{
					Vector3 s = points[i] - points[i - 1];
					lengths[i] = lengths[i - 1] + Mathf.Sqrt(s.x * s.x + s.y * s.y + s.z * s.z);
				}
			};
			return t;
		}

		// Pause or play again the tweens started on this object; returns how many changed.
		public static int DOPause(this Component target)
		{
			return DOTween.SetPaused(target, true);
		}

		public static int DOPlay(this Component target)
		{
			return DOTween.SetPaused(target, false);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return Tweens.Colour(() => target.color, c => target.color = c, endValue, duration, target);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Tweens.Float(() => target.color.a, a =>
			{
				Color c = target.color;
				target.color = new Color(c.r, c.g, c.b, a);
			}, endValue, duration, target);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Tweens.Float(() => target.alpha, a => target.alpha = a, endValue, duration, target);
		}

		static Vector3 With(Vector3 v, int axis, float value)
		{
			if (axis == 0)
				v.x = value;
			else
				v.y = value;
			return v;
		}
	}
}
