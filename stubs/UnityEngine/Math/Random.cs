// Stand-in for Unity's Random, backed by System.Random. It starts from a fixed seed (not from the
// clock as Unity does) so runs are repeatable; InitState(seed) restarts the sequence.
namespace UnityEngine
{
	public static class Random
	{
		const int StandInSeed = 12345;
		static System.Random s_Rng = new System.Random(StandInSeed);

		public static void InitState(int seed)
		{
			s_Rng = new System.Random(seed);
		}

		// Called by the stand-in host on a world reset.
		internal static void ResetForStandIn()
		{
			InitState(StandInSeed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)s_Rng.Next(0, (1 << 24) + 1) / (1 << 24); }
		}

		// Min inclusive, max inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Min inclusive, max exclusive; min when they are equal; (max, min] when max < min.
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + s_Rng.NextInt64((long)max - min));
			if (min > max) return (int)(min - s_Rng.NextInt64((long)min - max));
			return min;
		}
	}
}
