// Stand-in for Unity's AudioClip (no sound data): its name and size, so length is known.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		// Seconds: samples / frequency.
		public float length
		{
			get { return frequency > 0 ? (float)samples / frequency : 0f; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}
	}

	// Stand-in for Unity's AudioListener: the global volume only.
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
