// Stand-in for Unity's Random: Unity's xorshift128 generator, seedable with InitState.
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;

		static Random()
		{
			InitState(System.Environment.TickCount);
		}

		public static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return minInclusive + (int)(Next() % (uint)(maxExclusive - minInclusive));
			}
			if (minInclusive > maxExclusive)
			{
				return minInclusive - (int)(Next() % (uint)(minInclusive - maxExclusive));
			}
			return minInclusive;
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = (Next() & 0x7FFFFF) / 8388607f;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}
	}
}
