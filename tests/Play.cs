using UnityEngine;
using Xunit;

// The engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene through the example's own builders, as the program does, and plays frames with input.
public static class Play
{
    public static PlayerMovement P => PlayerMovement.pMovement;
    public static EmbarrassmentMeter M => EmbarrassmentMeter.pEmbarrassment;

    public static GameObject F(string name) => GameObject.Find(name);

    // Puts the player at (x, z) on the ground.
    public static void Put(float x, float z) => P.transform.position = new Vector3(x, 0.5f, z);

    // How many times the sound event has been posted.
    public static int Posts(string name) => AkSoundEngine.posted.FindAll(e => e == name).Count;

    public static void Wait(float seconds) => Frames((int)(seconds * 60));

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

    // Holds the key (and the axes) for that many frames, then releases it.
    public static void Key(KeyCode k, int frames, params object[] axes)
    {
        Input.SetKey(k, true);
        Frames(frames, axes);
        Input.SetKey(k, false);
    }

    // Taps the axis n times: two frames held, one released.
    public static void Tap(string axis, float v, int n = 1)
    {
        for (int i = 0; i < n; i++)
        {
            Frames(2, axis, v);
            Frames(1);
        }
    }

    // Jump on the highlighted menu item.
    public static void Select()
    {
        Frames(3, "Jump", 1f);
        Frames(3);
    }
}
