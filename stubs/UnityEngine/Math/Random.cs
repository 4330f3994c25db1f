// Stand-in for Unity's Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        /// <summary>Int in [minInclusive, maxExclusive); min when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
            if (minInclusive == maxExclusive) return minInclusive;
            return rng.Next(maxExclusive + 1, minInclusive + 1);
        }
    }
}
