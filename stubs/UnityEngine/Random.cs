// Stand-in for the engine's Random (UnityEngine): System.Random; Range(int) excludes max, Range(float)
// includes it; InitState reseeds.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }
		public static float value { get { return (float)(s_Rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive >= maxExclusive) return minInclusive;
			return s_Rng.Next(minInclusive, maxExclusive);
		}
		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
	}
}
