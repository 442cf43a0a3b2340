// Stand-in for UnityEngine's Random (Unity is not available here): one seeded System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        /// <summary>An int in [min, max); min when max is not above it.</summary>
        public static int Range(int min, int max) => max > min ? _rng.Next(min, max) : min;

        /// <summary>A float between min and max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)(_rng.Next(0, 1 << 24) / (double)((1 << 24) - 1));
    }
}
