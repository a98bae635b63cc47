// Stand-in for UnityEngine.Random (Unity engine, not rebuilt): random numbers from System.Random.
namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * (float)rng.NextDouble();
		public static int Range(int minInclusive, int maxExclusive) =>
			minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) :
			minInclusive > maxExclusive ? minInclusive - rng.Next(minInclusive - maxExclusive) : minInclusive;
	}
}
