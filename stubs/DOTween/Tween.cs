// Replacement for DOTween (DG.Tweening): Tween, Tweener and Sequence, a small tween engine
// driven by the stand-in's frame loop (see DOTween.Step).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal float overshoot = 1.70158f;
		internal float period;
		internal bool relative, isFrom, paused, killed, started, done;
		internal Sequence parent;
		internal TweenCallback onComplete, onStepComplete;
		internal float elapsed;		// time played, for a tween not in a sequence
		internal int stepsDone;		// loops ended so far

		internal Tween()
		{
			DOTween.active.Add(this);
		}

		// Duration of one loop, or of all loops (infinity when looping forever).
		public float Duration(bool includeLoops = true)
		{
			if (!includeLoops)
				return duration;
			return loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		public void Kill(bool complete = false)
		{
			if (killed)
				return;
			if (complete && loops >= 0)
				Goto(duration * loops);
			killed = true;
			DOTween.active.Remove(this);
		}

		// Captures the start values; runs when the tween is first reached.
		internal virtual void Startup()
		{
		}

		// Sets the values for position p inside one loop (p already mirrored for yoyo).
		internal abstract void Apply(float p, int loop);

		// Back to the start values, as if never played (a sequence going back before it).
		internal void Rewind()
		{
			Apply(0f, 0);
			stepsDone = 0;
			done = false;
		}

		// Moves to time t (all loops) and fires the callbacks passed on the way.
		internal void Goto(float t)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			int loop, steps;
			float pos;
			bool end;
			if (duration <= 0f)
			{
				loop = 0; pos = 0f; end = true; steps = 1;
			}
			// Within 1e-5 of its end a tween is done, as a WaitForSeconds of its length is over then.
			else if (loops >= 0 && t >= duration * loops - 1e-5f)
			{
				loop = loops - 1; pos = duration; end = true; steps = loops;
			}
			else
			{
				loop = (int)(t / duration);
				pos = t - loop * duration;
				end = false;
				steps = loop;
			}
			if (steps < stepsDone)
				stepsDone = steps;
			if (!end)
				done = false;
			float p = loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - pos : pos;
			Apply(p, loopType == LoopType.Incremental ? loop : 0);
			while (stepsDone < steps && !killed)
			{
				stepsDone++;
				if (onStepComplete != null)
					onStepComplete();
			}
			if (end && !done && !killed)
			{
				done = true;
				if (onComplete != null)
					onComplete();
				if (parent == null)
					Kill();
			}
		}

		internal bool TargetGone()
		{
			return target is UnityEngine.Object o && o == null;
		}
	}

	public abstract class Tweener : Tween
	{
		internal abstract void MakeFrom();
	}

	// A tween of one value of type T through a getter and a setter.
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		T startValue, endValue;
		bool prepared;
		internal Action onStart;	// extra capture (base rotation, path start...)

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, object target, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.target = target;
			this.lerp = lerp;
			this.add = add;
		}

		void Prepare()
		{
			prepared = true;
			if (onStart != null)
				onStart();
		}

		internal override void Startup()
		{
			if (prepared)
				return;
			Prepare();
			startValue = getter();
			if (relative)
				endValue = add(startValue, endValue);
		}

		// The end value becomes the start: jump there now and go back to the current value.
		internal override void MakeFrom()
		{
			if (prepared)
				return;
			Prepare();
			isFrom = true;
			T current = getter();
			startValue = relative ? add(current, endValue) : endValue;
			endValue = current;
			setter(startValue);
		}

		internal override void Apply(float p, int loop)
		{
			float e = duration <= 0f ? 1f : Easing.Evaluate(ease, p / duration, overshoot, period);
			setter(lerp(startValue, endValue, loop + e));
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		readonly List<float> starts = new List<float>();
		float lastStart;

		internal Sequence()
		{
		}

		public Sequence Append(Tween t)
		{
			return Insert(duration, t);
		}

		public Sequence Join(Tween t)
		{
			return Insert(lastStart, t);
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.active.Remove(t);
			t.parent = this;
			if (t.loops < 0)
				t.loops = 1;
			children.Add(t);
			starts.Add(atPosition);
			lastStart = atPosition;
			duration = Math.Max(duration, atPosition + t.Duration());
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			for (int i = 0; i < starts.Count; i++)
				starts[i] += interval;
			lastStart += interval;
			duration += interval;
			return this;
		}

		// Children not reached go back to their start (last first), then the others play up to p.
		internal override void Apply(float p, int loop)
		{
			for (int i = children.Count - 1; i >= 0; i--)
			{
				Tween c = children[i];
				if (p < starts[i] && c.started && !c.killed && !c.TargetGone())
					c.Rewind();
			}
			for (int i = 0; i < children.Count; i++)
			{
				Tween c = children[i];
				if (p >= starts[i] && !c.killed && !c.TargetGone())
					c.Goto(p - starts[i]);
			}
		}
	}

	internal static class Easing
	{
		internal static float Evaluate(Ease ease, float t, float overshoot, float period)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InOutSine:
					return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
				case Ease.OutElastic:
					return OutElastic(t, overshoot, period);
				case Ease.InBounce:
					return 1f - OutBounce(1f - t);
				case Ease.OutBounce:
					return OutBounce(t);
				default:
					return t * (2f - t);
			}
		}

		static float OutBounce(float t)
		{
			const float k = 7.5625f;
			if (t < 1f / 2.75f)
				return k * t * t;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return k * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return k * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return k * t * t + 0.984375f;
		}

		// Decaying sine past the end value: amplitude (at least 1) and period (a fraction of
		// the duration; 0 means 0.3).
		static float OutElastic(float t, float amplitude, float period)
		{
			if (t <= 0f || t >= 1f)
				return t <= 0f ? 0f : 1f;
			double p = period > 0f ? period : 0.3;
			double a = amplitude;
			double s;
			if (a < 1.0)
			{
				a = 1.0;
				s = p / 4.0;
			}
			else
				s = p / (2.0 * Math.PI) * Math.Asin(1.0 / a);
			return (float)(a * Math.Pow(2.0, -10.0 * t) * Math.Sin((t - s) * 2.0 * Math.PI / p) + 1.0);
		}
	}

	public static class TweenSettingsExtensions
	{
		// 0 loops plays once; -1 loops forever (once inside a sequence).
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : (loops < 0 ? (t.parent != null ? 1 : -1) : loops);
			t.loopType = loopType;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			t.ease = ease;
			t.overshoot = amplitude;
			t.period = period;
			return t;
		}

		// The end value is added to the start value when the tween starts.
		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.relative = true;
			return t;
		}

		public static T From<T>(this T t) where T : Tweener
		{
			t.MakeFrom();
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStepComplete = action;
			return t;
		}
	}
}
