// Example host: does the Unity player's part. It loads a scene, then runs the input lines from
// stdin ("FRAMES [AXIS=VALUE]... [KEY]...", # starts a comment) and prints what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Counts frames stepped, starting at 1 once the scene loads; each report line prints it.
    /// </summary>
    static int frame;
    /// <summary>
    /// The number of AkSoundEngine.posted entries printed so far, so each report prints only newer
    /// ones.
    /// </summary>
    static int posted;
    /// <summary>
    /// Keeps texts in first-seen order so output order stays stable. shown holds each text's last
    /// printed value, or null while it is hidden.
    /// </summary>
    static List<Text> texts = new List<Text>();
    static Dictionary<Text, string> shown = new Dictionary<Text, string>();
    /// <summary>
    /// The last printed item index for each menu.
    /// </summary>
    static Dictionary<MenuSelection, int> items = new Dictionary<MenuSelection, int>();

    public static void Main(string[] args)
    {
        // With invariant culture, float.Parse reads "0.5" and the "0.00" formats print a dot on
        // any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.path = "game.prefs";
        // The first argument picks the scene and defaults to 0; a non-number there makes int.Parse
        // throw.
        Scenes.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        frame = 1;
        Report();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        HashSet<KeyCode> keys = new HashSet<KeyCode>();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            string[] parts = (hash < 0 ? line : line.Substring(0, hash)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank and comment-only lines are skipped without stepping or reporting.
            if (parts.Length == 0)
            {
                continue;
            }
            Dictionary<string, float> newAxes = new Dictionary<string, float>();
            HashSet<KeyCode> newKeys = new HashSet<KeyCode>();
            for (int i = 1; i < parts.Length; i++)
            {
                int eq = parts[i].IndexOf('=');
                // eq > 0 requires a name before '='. Any other token, including "=1", goes to
                // Enum.Parse, which throws on a name that is not a KeyCode.
                if (eq > 0)
                {
                    newAxes[parts[i].Substring(0, eq)] = float.Parse(parts[i].Substring(eq + 1));
                }
                else
                {
                    newKeys.Add(Enum.Parse<KeyCode>(parts[i]));
                }
            }
            // Inputs held by the previous line but missing now are released first, so each line
            // states the full input held. After "30 Horizontal=1 Space", a line "10" runs 10
            // frames with nothing held.
            foreach (string a in axes.Keys)
            {
                if (!newAxes.ContainsKey(a))
                {
                    Input.SetAxis(a, 0);
                }
            }
            foreach (KeyCode k in keys)
            {
                if (!newKeys.Contains(k))
                {
                    Input.SetKey(k, false);
                }
            }
            foreach (KeyValuePair<string, float> a in newAxes)
            {
                Input.SetAxis(a.Key, a.Value);
            }
            foreach (KeyCode k in newKeys)
            {
                Input.SetKey(k, true);
            }
            axes = newAxes;
            keys = newKeys;
            // The frame count is read after the inputs are applied. A count of 0 only reports, and
            // a quit request stops mid-line.
            int n = int.Parse(parts[0]);
            for (int i = 0; i < n && !Application.quitRequested; i++)
            {
                Engine.Frame(1f / 60);
                frame++;
            }
            Report();
        }
    }

    static void Report()
    {
        Console.WriteLine("frame " + frame + " scene " + SceneManager.loadedScene);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!shown.ContainsKey(t))
            {
                texts.Add(t);
                // A newly seen text starts as null, so one that first appears hidden prints
                // nothing.
                shown[t] = null;
            }
        }
        // Destroyed texts compare equal to null under Unity's check and are dropped.
        texts.RemoveAll(t => t == null);
        string gone = "";
        foreach (Text t in texts)
        {
            // A text counts as shown only while the component is enabled and the object is active.
            // A change to hidden is listed under "gone".
            string now = t.enabled && t.gameObject.activeInHierarchy ? t.text : null;
            if (now != shown[t])
            {
                if (now == null)
                {
                    gone += " " + t.name;
                }
                else
                {
                    Console.WriteLine("  text " + t.name + ": \"" + now + "\"");
                }
            }
            shown[t] = now;
        }
        if (gone != "")
        {
            Console.WriteLine("  gone" + gone);
        }
        foreach (MenuSelection m in UnityEngine.Object.FindObjectsOfType<MenuSelection>())
        {
            int before;
            // A menu prints when it is first seen active or when its item changes. A hidden menu
            // keeps its stored index, so reshowing it on the same item prints nothing.
            if (m.enabled && m.gameObject.activeInHierarchy && (!items.TryGetValue(m, out before) || before != m.currentItem))
            {
                Console.WriteLine("  menu " + m.name + ": " + m.myMenuList[m.currentItem].name);
                items[m] = m.currentItem;
            }
        }
        List<string> sounds = AkSoundEngine.posted;
        if (posted < sounds.Count)
        {
            Console.WriteLine("  sound " + string.Join(" ", sounds.GetRange(posted, sounds.Count - posted)));
            posted = sounds.Count;
        }
        PlayerMovement p = PlayerMovement.pMovement;
        // The player line appears only in scenes 2 and 3 while a player exists.
        if ((SceneManager.loadedScene == 2 || SceneManager.loadedScene == 3) && p != null)
        {
            Vector3 pos = p.transform.position;
            EmbarrassmentMeter e = EmbarrassmentMeter.pEmbarrassment;
            Console.WriteLine(string.Format("  player {0:0.00} {1:0.00} embarrassment {2} x{3} pants {4}{5}{6}",
                pos.x, pos.z, e.embarrassmentCurrent, e.multiplier, Inventory.playerInventory.myPants.Count,
                p.inBush ? " hidden" : "", p.flaming ? " flaming" : ""));
        }
    }
}
