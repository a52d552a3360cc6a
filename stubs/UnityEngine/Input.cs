// Stand-in for Unity's engine written for this project (not Unity's code): input, as the host sets it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape, UpArrow, DownArrow, LeftShift, P
    }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // Called at the start of each frame: a key is "down" on the first frame it is held.
        internal static void Advance()
        {
            down = new HashSet<KeyCode>(held);
            down.ExceptWith(last);
            last = new HashSet<KeyCode>(held);
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            last.Clear();
            down.Clear();
        }
    }
}
