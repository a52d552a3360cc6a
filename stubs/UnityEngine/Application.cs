// Stand-in for Unity's Application, Screen, QualitySettings and Debug, written for this project (not the maker's code).
namespace UnityEngine
{
    public static class Application
    {
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Screen
    {
        public static bool fullScreen = true;
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
