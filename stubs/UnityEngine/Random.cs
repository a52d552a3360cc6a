// Stand-in for Unity's Random, written for this project (not Unity's code).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // From 0 to 1, both ends included.
        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        public static float Range(float min, float max) => min + (max - min) * value;

        // The maximum is left out; an empty range gives min.
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }
}
