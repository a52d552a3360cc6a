// Stand-in for Unity's engine written for this project (not Unity's code): the base of every engine object.
namespace UnityEngine
{
    public class Object
    {
        internal bool gone;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.gone;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (Engine.inFrame)
            {
                Engine.doomed.Add(obj);
            }
            else
            {
                Engine.Kill(obj);
                Engine.Prune();
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject ?? ((Component)target).gameObject).transform;
            // Unlike Unity, which keeps only a root object and warns when given a child, this
            // walks up to the root and keeps the whole hierarchy from there.
            while (!(t.p is null))
            {
                t = t.p;
            }
            t.gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (Component c in Engine.all)
            {
                if (c is T t && Engine.Live(c))
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, position, rotation);
        }
    }
}
