// Stand-in for Audiokinetic Wwise's sound engine API, written for this project (not the maker's code).
// It plays nothing and keeps what it is told, for the host and the tests.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    public static List<string> posted = new List<string>();
    public static Dictionary<string, string> states = new Dictionary<string, string>();
    public static Dictionary<string, string> switches = new Dictionary<string, string>();
    public static Dictionary<string, float> rtpcValues = new Dictionary<string, float>();

    public static void PostEvent(string eventName, GameObject gameObject)
    {
        posted.Add(eventName);
    }

    public static void SetState(string group, string state)
    {
        states[group] = state;
    }

    public static void SetSwitch(string group, string sw, GameObject gameObject)
    {
        switches[group] = sw;
    }

    public static void SetRTPCValue(string name, float value, GameObject gameObject = null)
    {
        rtpcValues[name] = value;
    }
}
