// Stand-in for Unity's AudioSource (no sound): state only. A source plays from Play until Stop (also
// for a clip that is not looped); disabling it stops it, enabling it again plays it when playOnAwake.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float maxDistance { get; set; } = 500f;

		public bool isPlaying
		{
			get { return playing && enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public override bool enabled
		{
			get { return base.enabled; }
			set
			{
				bool was = base.enabled;
				base.enabled = value;
				if (was && !value)
					playing = false;
				else if (!was && value && playOnAwake && clip != null && gameObject != null && gameObject.activeInHierarchy)
					playing = true;
			}
		}

		// As Unity, a disabled source (or one on an inactive object) does not play.
		public void Play()
		{
			if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		// Unity plays a playOnAwake source with a clip when it wakes.
		protected internal override void OnAdded()
		{
			base.OnAdded();
			if (playOnAwake && clip != null && enabled && gameObject.activeInHierarchy)
				playing = true;
		}
	}
}
