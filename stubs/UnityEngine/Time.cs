// Stand-in for Unity's engine written for this project (not Unity's code): frame time.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }
}
