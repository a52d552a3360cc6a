// Stand-in for Unity's engine written for this project (not Unity's code): game objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool self = true, prefab, kept;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => self;

        public bool activeInHierarchy => self && (transform.p is null || transform.p.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy)
            {
                Engine.Propagate(this);
            }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.all.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (c is MonoBehaviour b)
            {
                Engine.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    l.Add(t);
                }
            }
            return l.ToArray();
        }

        // Like Unity's, these look at this object and its descendants that are active.
        public T GetComponentInChildren<T>()
        {
            T[] a = GetComponentsInChildren<T>();
            return a.Length > 0 ? a[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var l = new List<T>();
            Collect(l);
            return l.ToArray();
        }

        void Collect<T>(List<T> l)
        {
            if (activeInHierarchy)
            {
                l.AddRange(GetComponents<T>());
            }
            foreach (Transform t in transform)
            {
                t.gameObject.Collect(l);
            }
        }

        // Calls the method on every MonoBehaviour here, disabled ones too; an IEnumerator method runs as a coroutine.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // No receiver gives no error here, whereas Unity's SendMessage by default logs an
            // error when nothing on the object has the method.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Engine.Call(b, methodName, value);
                }
            }
        }

        /// <summary>
        /// Only exact names match here, whereas Unity treats a name containing a slash as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => First(g => g.name == name);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => First(g => g.tag == tag);

        // The first live object in the scene that fits.
        static GameObject First(System.Predicate<GameObject> fits)
        {
            foreach (GameObject g in Engine.objects)
            {
                if (fits(g) && Engine.Live(g.transform))
                {
                    return g;
                }
            }
            return null;
        }
    }
}
