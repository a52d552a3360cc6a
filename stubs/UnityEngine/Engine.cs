// Stand-in for Unity's engine written for this project (not Unity's code): the frame loop and object lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> all = new List<Component>();
        internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static bool inFrame;
        internal static int frame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.t += Time.deltaTime;
            Time.ut += deltaTime;
            Input.Advance();
            inFrame = true;
            Flush();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i] is MonoBehaviour b && b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            // Physics advances once per frame by the scaled frame time, whereas Unity steps it at
            // a fixed timestep, zero or more times per frame, before Update.
            Physics.Step(Time.deltaTime);
            Each("Update");
            for (int i = 0, n = routines.Count; i < n; i++)
            {
                Coroutine c = routines[i];
                if (!c.done && c.frame != frame && c.Ready())
                {
                    c.Step();
                }
            }
            Each("LateUpdate");
            // Animators advance here after LateUpdate, so their animation events fire then,
            // whereas Unity runs its animation update between Update and LateUpdate.
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i] is Animator a && a.enabled && Live(a))
                {
                    a.Advance(Time.deltaTime);
                }
            }
            Destroys();
            if (SceneManager.pending >= 0)
            {
                Load();
            }
            inFrame = false;
        }

        static void Each(string message)
        {
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i] is MonoBehaviour b && b.live && b.started)
                {
                    Call(b, message, null);
                }
            }
        }

        static void Destroys()
        {
            for (int i = 0; i < doomed.Count; i++)
            {
                Kill(doomed[i]);
            }
            doomed.Clear();
            Prune();
        }

        static void Load()
        {
            int n = SceneManager.pending;
            SceneManager.pending = -1;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.p is null && !g.kept)
                {
                    Kill(g);
                }
            }
            Prune();
            SceneManager.loadedScene = n;
            inFrame = false;
            SceneManager.sceneBuilder?.Invoke(n);
            inFrame = true;
            Flush();
            Destroys();
        }

        // Wakes the components queued while the host was building (outside a frame).
        static void Flush()
        {
            MonoBehaviour[] list = pending.ToArray();
            pending.Clear();
            foreach (MonoBehaviour b in list)
            {
                Wake(b);
            }
        }

        internal static bool Live(Component c) => !c.gone && !c.gameObject.prefab && c.gameObject.activeInHierarchy;

        // Awake then OnEnable once the behaviour's object is active; outside a frame it waits for the next one.
        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken)
            {
                b.Refresh();
            }
            else if (!inFrame)
            {
                pending.Add(b);
            }
            else if (Live(b))
            {
                b.awoken = true;
                Call(b, "Awake", null);
                b.Refresh();
            }
        }

        // After an object's activity in the hierarchy changed.
        internal static void Propagate(GameObject g)
        {
            bool on = g.activeInHierarchy;
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    if (on)
                    {
                        Wake(b);
                    }
                    else
                    {
                        b.Refresh();
                        b.StopAllCoroutines();
                    }
                }
            }
            foreach (Transform t in g.transform)
            {
                Propagate(t.gameObject);
            }
        }

        internal static void Kill(Object o)
        {
            // Destroying a Transform is silently ignored here, whereas Unity refuses it with a
            // logged error.
            if (o.gone || o is Transform)
            {
                return;
            }
            if (o is GameObject g)
            {
                g.transform.p?.children.Remove(g.transform);
                g.transform.p = null;
                KillTree(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                End(c);
            }
            o.gone = true;
        }

        static void KillTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                End(c);
            }
            g.gone = true;
            foreach (Transform t in g.transform)
            {
                KillTree(t.gameObject);
            }
        }

        static void End(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable", null);
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy", null);
                }
            }
            c.gone = true;
        }

        internal static void Prune()
        {
            all.RemoveAll(c => c.gone);
            objects.RemoveAll(g => g.gone);
            routines.RemoveAll(r => r.done);
        }

        internal static Coroutine Start(MonoBehaviour b, IEnumerator routine, string name)
        {
            if (routine == null || !b.gameObject.activeInHierarchy)
            {
                return null;
            }
            var c = new Coroutine { owner = b, routine = routine, name = name };
            routines.Add(c);
            c.Step();
            return c;
        }

        // A message method by name, private or inherited, with at most one parameter (cached per type).
        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m))
            {
                return m;
            }
            for (Type k = t; m == null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                foreach (MethodInfo x in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (x.Name == name && x.GetParameters().Length < 2)
                    {
                        m = x;
                    }
                }
            }
            return methods[(t, name)] = m;
        }

        internal static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Log(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            // Any message method returning IEnumerator runs as a coroutine here, Awake included,
            // whereas in Unity Awake cannot act as a coroutine.
            if (Invoke(b, Method(b.GetType(), name), arg) is IEnumerator e)
            {
                Start(b, e, name);
            }
        }

        // A script's exception is reported and the game goes on, as in Unity.
        internal static void Log(Exception e) => Console.Error.WriteLine(e);

        public static void MakePrefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform t in go.transform)
            {
                MakePrefab(t.gameObject);
            }
        }

        // Copies original's whole object, pointing references into the original at the copy's own parts.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Shell(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Key is Component c && !(c is Transform))
                {
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        if (t != typeof(MonoBehaviour))
                        {
                            // Every instance field is copied here, private and non-serialized ones
                            // too, and other reference types stay shared, whereas Unity's
                            // Instantiate copies only serialized data and deep-copies serializable
                            // classes.
                            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            {
                                f.SetValue(kv.Value, Remap(f.GetValue(c), map));
                            }
                        }
                    }
                }
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (Object o in new List<Object>(map.Values))
            {
                if (o is MonoBehaviour b)
                {
                    Wake(b);
                }
            }
            return map[original];
        }

        static GameObject Shell(GameObject g, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, self = g.self };
            map[g] = n;
            map[g.transform] = n.transform;
            n.transform.localPosition = g.transform.localPosition;
            n.transform.localRotation = g.transform.localRotation;
            n.transform.localScale = g.transform.localScale;
            foreach (Component c in g.components)
            {
                if (!(c is Transform))
                {
                    var k = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.Attach(k);
                    map[c] = k;
                }
            }
            foreach (Transform t in g.transform)
            {
                Transform k = Shell(t.gameObject, map).transform;
                k.p = n.transform;
                n.transform.children.Add(k);
            }
            return n;
        }

        // Arrays and generic collections are copied, not shared, with their elements remapped.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o && map.TryGetValue(o, out Object k))
            {
                return k;
            }
            if (v is Array a)
            {
                a = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(Remap(a.GetValue(i), map), i);
                }
                return a;
            }
            Type t = v?.GetType();
            if (t != null && t.IsClass && t.IsGenericType && t.Namespace == "System.Collections.Generic")
            {
                v = Activator.CreateInstance(t, v);
                if (v is IList l)
                {
                    for (int i = 0; i < l.Count; i++)
                    {
                        l[i] = Remap(l[i], map);
                    }
                }
            }
            return v;
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.gone = true;
            }
            foreach (Component c in all)
            {
                c.gone = true;
            }
            foreach (Coroutine c in routines)
            {
                c.done = true;
            }
            objects.Clear();
            all.Clear();
            pending.Clear();
            doomed.Clear();
            routines.Clear();
            inFrame = false;
            frame = 0;
            Time.t = Time.ut = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            SceneManager.sceneBuilder = null;
            SceneManager.loadedScene = SceneManager.pending = -1;
            AkSoundEngine.posted.Clear();
            AkSoundEngine.states.Clear();
            AkSoundEngine.switches.Clear();
            AkSoundEngine.rtpcValues.Clear();
        }
    }
}
