// Stand-in for UnityEngine.Random: one shared System.Random, reseeded by InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int pSeed) => _random = new System.Random(pSeed);
        internal static void Reset() => _random = new System.Random();
        // Max excluded.
        public static int Range(int pMin, int pMax) => pMin >= pMax ? pMin : _random.Next(pMin, pMax);
        /// <summary>
        /// NextDouble excludes pMax, barring float rounding; Unity's float Range includes it.
        /// </summary>
        public static float Range(float pMin, float pMax) => pMin + (float)_random.NextDouble() * (pMax - pMin);
    }
}
