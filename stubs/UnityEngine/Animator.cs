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
        float length;
        string playing, notPlaying;

        public void SetBool(string name, bool value)
        {
            bools.Remove(name);
            if (value)
            {
                bools.Add(name);
            }
        }

        public bool GetBool(string name) => bools.Contains(name);

        // Host side: the clip calls function (by SendMessage) when its time passes time.
        public void AddEvent(float time, string function)
        {
            int i = times.FindLastIndex(x => x <= time) + 1;
            times.Insert(i, time);
            functions.Insert(i, function);
        }

        // Host side: the clip loops every length seconds while the bool playing is set and notPlaying is not,
        // as a state that those bools lead into; otherwise it waits at its start.
        public void Loop(float length, string playing, string notPlaying)
        {
            this.length = length;
            this.playing = playing;
            this.notPlaying = notPlaying;
        }

        internal void Advance(float dt)
        {
            if (playing != null && (!GetBool(playing) || GetBool(notPlaying)))
            {
                time = 0;
                return;
            }
            float from = time;
            time += dt * speed;
            Fire(from, time);
            if (playing != null && time >= length)
            {
                time -= length;
                Fire(0, time);
            }
        }

        void Fire(float from, float to)
        {
            for (int i = 0; i < times.Count; i++)
            {
                if (times[i] >= from && times[i] < to)
                {
                    gameObject.SendMessage(functions[i]);
                }
            }
        }
    }
}
