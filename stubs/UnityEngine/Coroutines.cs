// Stands in for Unity's engine: coroutines, yield instructions and Invoke scheduling.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string name;
        internal float due;
        internal int frame;
    }

    static class Coroutines
    {
        internal static List<Coroutine> running = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (var c in running) if (match(c)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.wait = y;
                c.frame = Time.frameCount;
                c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (c.wait)
            {
                case Coroutine n: return n.done;
                case AsyncOperation a: return a.isDone;
                case WaitForSeconds _: return Time.frameCount > c.frame && Time.time >= c.until;
                default: return Time.frameCount > c.frame;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done && Ready(c, endOfFrame)) Step(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!i.owner)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (Time.frameCount <= i.frame || Time.time < i.due || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                Player.Invoke(i.owner, Player.FindMethod(i.owner.GetType(), i.name, 0), null);
            }
        }
    }
}
