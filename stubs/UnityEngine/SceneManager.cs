// Stand-in for Unity's engine written for this project (not Unity's code): scene loading through the host's builder.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action<int> sceneBuilder;
        public static int loadedScene = -1;
        internal static int pending = -1;

        // The load happens at the end of the frame (Engine.Frame).
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
