// Replacement for DOTween (DG.Tweening): the static entry points and the list of playing tweens,
// advanced once a frame by the stand-in (StandIn.UpdateTweens) with scaled time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		internal static readonly List<Tween> active = new List<Tween>();

		// Nothing to set up: tweens always play with scaled time.
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Tweens.Vector(getter, setter, endValue, duration, null);
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		// One frame: every playing tween moves on by deltaTime; a tween whose target was
		// destroyed is dropped.
		internal static void Step(float deltaTime)
		{
			foreach (Tween t in active.ToArray())
			{
				if (t.killed || t.paused)
					continue;
				if (t.TargetGone())
				{
					t.Kill();
					continue;
				}
				t.elapsed += deltaTime;
				t.Goto(t.elapsed);
			}
		}

		internal static void KillAll()
		{
			foreach (Tween t in active)
				t.killed = true;
			active.Clear();
		}

		// Pauses or plays the playing tweens of that target; returns how many.
		internal static int SetPaused(object target, bool paused)
		{
			int n = 0;
			foreach (Tween t in active)
			{
				if (t.target == target && !t.killed && t.paused != paused)
				{
					t.paused = paused;
					n++;
				}
			}
			return n;
		}
	}

	// Builders of the typed tweens.
	internal static class Tweens
	{
		internal static TweenerCore<float> Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, object target)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, target, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		internal static TweenerCore<Vector3> Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target)
		{
			return new TweenerCore<Vector3>(getter, setter, endValue, duration, target, Lerp, Add);
		}

		internal static TweenerCore<Color> Colour(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration, object target)
		{
			return new TweenerCore<Color>(getter, setter, endValue, duration, target,
				(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
				(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
		}

		internal static TweenerCore<Quaternion> Rotation(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration, object target)
		{
			return new TweenerCore<Quaternion>(getter, setter, endValue, duration, target, Quaternion.SlerpUnclamped, (a, b) => a * b);
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		internal static Vector3 Add(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}
}
