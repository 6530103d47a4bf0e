// Stand-in for Unity's particle components (nothing is emitted or drawn): ParticleSystem and the
// legacy ParticleAnimator keep their settings and play state only.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		float rate = 10f;

		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public bool isPlaying { get { return playing; } }

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		// With children (the default), the child systems play or stop too.
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.playing = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.playing = false;
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		// Unity plays a playOnAwake system when it wakes.
		protected internal override void OnAdded()
		{
			base.OnAdded();
			if (playOnAwake && gameObject.activeInHierarchy)
				playing = true;
		}

		// A view on the system's emission settings: writes go through to the system.
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public MinMaxCurve rateOverTime
			{
				get { return new MinMaxCurve(system.rate); }
				set { system.rate = value.constant; }
			}
		}

		// A constant value only.
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant)
			{
				this.constant = constant;
			}

			public float constant { get; set; }

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force { get; set; }
	}
}
