// Stand-in for Unity's engine written for this project (not Unity's code): coroutines and what they wait for.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int frame;
        object wait;
        double until;

        internal bool Ready()
        {
            if (wait is WaitForSeconds)
            {
                return Time.t >= until;
            }
            if (wait is WaitForSecondsRealtime)
            {
                return Time.ut >= until;
            }
            // Anything else yielded, a Coroutine included, resumes on the next frame here, whereas
            // Unity waits for a yielded Coroutine to finish.
            return true;
        }

        // Runs to the next yield; a coroutine stopped meanwhile (even by itself) goes no further.
        internal void Step()
        {
            frame = Engine.frame;
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Log(e);
            }
            if (done || !more)
            {
                done = true;
                return;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds s)
            {
                until = Time.t + s.seconds - 1e-6;
            }
            else if (wait is WaitForSecondsRealtime r)
            {
                until = Time.ut + r.seconds - 1e-6;
            }
        }
    }
}
