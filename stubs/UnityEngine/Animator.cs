// Stand-in for Unity's engine written for this project (not Unity's code): an animator with one clip of events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        float time;
        List<string> bools = new List<string>();
        List<float> times = new List<float>();
        List<string> functions = new List<string>();

        public void SetBool(string name, bool value)
        {
            bools.Remove(name);
            if (value)
            {
                bools.Add(name);
            }
        }

        public bool GetBool(string name) => bools.Contains(name);

        // Host side: the clip calls function (by SendMessage) when its time passes time; it does not loop.
        public void AddEvent(float time, string function)
        {
            int i = times.FindLastIndex(x => x <= time) + 1;
            times.Insert(i, time);
            functions.Insert(i, function);
        }

        internal void Advance(float dt)
        {
            float from = time;
            time += dt * speed;
            for (int i = 0; i < times.Count; i++)
            {
                if (times[i] >= from && times[i] < time)
                {
                    gameObject.SendMessage(functions[i]);
                }
            }
        }
    }
}
