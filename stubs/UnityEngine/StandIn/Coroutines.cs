// Stand-in for Unity's coroutine scheduler: runs each coroutine's iterator stack by the frame phases.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Steps each coroutine as a stack of iterators, so a yielded IEnumerator runs inline. Unlike
    /// Unity, any yield other than WaitForSeconds, WaitForEndOfFrame, Coroutine or AsyncOperation
    /// resumes on the next frame, and no fixed-update step exists.
    /// </summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            var go = owner.gameObject;
            if (owner.m_Destroyed || go == null || !go.activeInHierarchy || !Engine.IsPlaying(go))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { Finish(c); return; }
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_ResumeFrame = Time.frameCount + 1;
                c.m_ResumeTime = y is WaitForSeconds w ? Engine.s_Time + w.m_Seconds : 0;
                if (y is WaitForEndOfFrame && Engine.s_Phase == 1) c.m_ResumeFrame = Time.frameCount;
                return;
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case WaitForEndOfFrame _: return false;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount >= c.m_ResumeFrame && Engine.s_Time + 1e-6 >= c.m_ResumeTime;
            }
        }

        internal static void RunFrame()
        {
            foreach (var c in s_All.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (Ready(c)) Advance(c);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (var c in s_All.ToArray())
                if (!c.m_Done && c.m_Wait is WaitForEndOfFrame && c.m_ResumeFrame <= Time.frameCount) Advance(c);
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_All.Remove(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (s_All.Count == 0) return;
            foreach (var c in s_All.ToArray()) if (ReferenceEquals(c.m_Owner, owner)) Finish(c);
        }

        internal static void Clear()
        {
            foreach (var c in s_All) c.m_Done = true;
            s_All.Clear();
        }
    }
}
