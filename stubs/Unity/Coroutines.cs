// Stand-in for the Unity engine: coroutines and the yield instructions (WaitForEndOfFrame,
// WaitForFixedUpdate, WaitForSeconds, WaitForSecondsRealtime, a nested Coroutine or IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// This stub derives the class from YieldInstruction, and Coroutines.Advance waits on waitTime
    /// against unscaled time, while Unity's WaitForSecondsRealtime is a CustomYieldInstruction
    /// enumerator that the coroutine runs as a nested routine.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
        internal int fixedTarget;
        internal int endTarget;
        internal List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            owner.routines.Add(c);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c.done)
            {
                return;
            }
            c.done = true;
            c.owner.routines.Remove(c);
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.ReportException(e);
                    more = false;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object y = c.routine.Current;
                if (y is IEnumerator)
                {
                    if (!c.owner.go.activeInHierarchy || c.owner.destroyed)
                    {
                        Stop(c);
                        return;
                    }
                    y = Start(c.owner, (IEnumerator)y);
                }
                if (y is Coroutine)
                {
                    Coroutine child = (Coroutine)y;
                    if (child.done)
                    {
                        continue;
                    }
                    c.wait = child;
                    child.waiters.Add(c);
                    return;
                }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds)
                {
                    c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForSecondsRealtime)
                {
                    c.resumeAt = Time.unscaledTime + ((WaitForSecondsRealtime)y).waitTime;
                }
                else if (y is WaitForFixedUpdate)
                {
                    c.fixedTarget = Engine.inFixedStep ? Engine.fixedSerial : Engine.fixedSerial + 1;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.endTarget = Engine.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            Stop(c);
            foreach (Coroutine w in c.waiters.ToArray())
            {
                if (!w.done && ReferenceEquals(w.wait, c))
                {
                    w.wait = null;
                    Advance(w);
                }
            }
        }

        internal static void ResumeFrame()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || c.wait is Coroutine || c.wait is WaitForFixedUpdate || c.wait is WaitForEndOfFrame)
                {
                    continue;
                }
                if (Time.frameCount <= c.waitFrame)
                {
                    continue;
                }
                if (c.wait is WaitForSeconds && Time.time < c.resumeAt - 1e-6)
                {
                    continue;
                }
                if (c.wait is WaitForSecondsRealtime && Time.unscaledTime < c.resumeAt - 1e-6)
                {
                    continue;
                }
                Advance(c);
            }
        }

        internal static void ResumeFixed()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (!c.done && c.wait is WaitForFixedUpdate && Engine.fixedSerial >= c.fixedTarget)
                {
                    Advance(c);
                }
            }
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (!c.done && c.wait is WaitForEndOfFrame && Time.frameCount >= c.endTarget)
                {
                    Advance(c);
                }
            }
        }

        internal static void Compact()
        {
            all.RemoveAll(c => c.done);
        }
    }
}
