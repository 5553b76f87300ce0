// Stands in for the Unity engine: coroutines (null, WaitForSeconds on scaled time,
// WaitForSecondsRealtime, WaitForFixedUpdate, WaitForEndOfFrame, nested IEnumerator, Coroutine, WWW)
// and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Coroutines
    {
        public enum Phase { FixedUpdate, Update, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        public static void Clear() { running.Clear(); }

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            running.Add(c);
            Step(c);
            return c;
        }

        // Advances a coroutine until it yields something that is not yet over.
        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) { c.waitFor = Time.time + (double)((WaitForSeconds)y).seconds; return; }
                c.waitFor = y;
                return;
            }
        }
        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.waitFor;
            if (w is WaitForFixedUpdate) return phase == Phase.FixedUpdate;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (w == null) return c.lastFrame < Time.frameCount;
            if (w is double) return Time.time >= (double)w;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).isDone;
            return c.lastFrame < Time.frameCount;
        }

        public static void Resume(Phase phase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || !Ready(c, phase)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                Step(c);
            }
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray()) if (c.owner == owner && c.root == routine) Finish(c);
        }
        public static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in running.ToArray()) if (c.owner == owner && c.methodName == methodName) Finish(c);
        }
        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) Finish(c);
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public double time; }
        static readonly List<Entry> entries = new List<Entry>();

        public static void Clear() { entries.Clear(); }
        public static void Add(MonoBehaviour owner, string method, float delay)
        {
            entries.Add(new Entry { owner = owner, method = method, time = Time.time + delay });
        }
        public static void Cancel(MonoBehaviour owner)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner));
        }
        public static void Run()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (!entries.Contains(e) || Time.time < e.time) continue;
                entries.Remove(e);
                if (!e.owner) continue;
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                try { m.Invoke(e.owner, null); }
                catch (Exception ex) { Engine.LogException(ex); }
            }
        }
    }
}
