// Stands in for Unity's Random (a seeded System.Random; the host or a test sets the seed).
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		// Setting the seed restarts the sequence, so runs with the same seed repeat.
		public static int seed {
			get { return s_Seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed) {
			s_Seed = seed;
			s_Rng = new System.Random(seed);
		}

		// 0..1, both ends included.
		public static float value {
			get { return s_Rng.Next(0x1000001) / (float)0x1000000; }
		}

		// min..max, both ends included.
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}

		// min..max-1 (max excluded); min when both are equal; max+1..min when max < min.
		public static int Range(int min, int max) {
			if (max > min)
				return (int)s_Rng.NextInt64(min, max);
			if (max < min)
				return (int)s_Rng.NextInt64(max + 1L, min + 1L);
			return min;
		}
	}
}
