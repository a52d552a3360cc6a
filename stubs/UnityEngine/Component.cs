// Stand-in for Unity's engine written for this project (not Unity's code): components and script behaviours.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                on = value;
                (this as MonoBehaviour)?.Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        // Brings OnEnable/OnDisable in line with being awake, enabled and active.
        internal void Refresh()
        {
            bool on = awoken && enabled && Engine.Live(this);
            if (on != live)
            {
                live = on;
                Engine.Call(this, on ? "OnEnable" : "OnDisable", null);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            // An inactive object gives null silently here, whereas Unity also logs an error that
            // the coroutine couldn't be started.
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            MethodInfo m = Engine.Method(GetType(), methodName);
            if (m == null)
            {
                Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
            }
            return Engine.Start(this, Engine.Invoke(this, m, value) as IEnumerator, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.routines)
            {
                if (c.owner == this && c.name == methodName)
                {
                    c.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.routines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }

        /// <summary>
        /// Writes to standard error here, while Unity's print logs through Debug.Log.
        /// </summary>
        public static void print(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
