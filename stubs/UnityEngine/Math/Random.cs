// Stand-in for Unity's UnityEngine.Random (engine stand-in): a seeded generator with Unity's range rules
// (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        public static float value { get { return (float)s_Rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive > maxExclusive) return maxExclusive + 1 + s_Rng.Next(minInclusive - maxExclusive);
            return s_Rng.Next(minInclusive, maxExclusive);
        }
    }
}
