// Stand-in for Unity's engine (UnityEngine.Random): seeded pseudo-random numbers (reseeded by Engine.Reset).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(12345);

        internal static void Reseed(int seed)
        {
            rng = new System.Random(seed);
        }

        // [0, 1] inclusive like Unity
        public static float value
        {
            get { return (float)(rng.Next(0, 16777217) / 16777216.0); }
        }

        // Float overload: max inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Int overload: max exclusive (returns min when the range is empty).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return rng.Next(minInclusive, maxExclusive);
        }
    }
}
