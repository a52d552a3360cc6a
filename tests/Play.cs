using UnityEngine;
using Xunit;

// The engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene through the example's own builders, as the program does, and plays frames with input.
public static class Play
{
    public static void Scene(int scene)
    {
        Engine.Reset();
        PlayerPrefs.path = null;
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        Scenes.Start(scene);
    }

    // Holds the given axes ("Horizontal", 1f, ...) for that many frames, then releases them.
    public static void Frames(int frames, params object[] axes)
    {
        for (int i = 0; i < axes.Length; i += 2)
        {
            Input.SetAxis((string)axes[i], (float)axes[i + 1]);
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(1f / 60);
        }
        for (int i = 0; i < axes.Length; i += 2)
        {
            Input.SetAxis((string)axes[i], 0);
        }
    }
}
