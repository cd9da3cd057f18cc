// Stand-in for the game engine's MonoBehaviour, Invoke and coroutines (UnityEngine), for running the game's scripts headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        /// <summary>
        /// Any repeat rate is accepted here, with no check on it; Unity's InvokeRepeating throws
        /// when the repeat rate is zero or less.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.InvokeEntry { target = this, method = methodName, time = Time.t + time - 1e-5, repeat = repeatRate });
        }
        public void CancelInvoke() { EngineHost.invokes.ForEach(i => { if (ReferenceEquals(i.target, this)) i.cancelled = true; }); }
        public void CancelInvoke(string methodName) { EngineHost.invokes.ForEach(i => { if (ReferenceEquals(i.target, this) && i.method == methodName) i.cancelled = true; }); }
        public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => ReferenceEquals(i.target, this) && i.method == methodName && !i.cancelled); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }
        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (go == null || !go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, root = routine, methodName = methodName };
            c.stack.Push(routine);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && ReferenceEquals(routine.owner, this)) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { EngineHost.coroutines.ForEach(c => { if (ReferenceEquals(c.owner, this) && c.root == routine) c.done = true; }); }
        public void StopCoroutine(string methodName) { EngineHost.coroutines.ForEach(c => { if (ReferenceEquals(c.owner, this) && c.methodName == methodName) c.done = true; }); }
        public void StopAllCoroutines() { EngineHost.coroutines.ForEach(c => { if (ReferenceEquals(c.owner, this)) c.done = true; }); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A wait the coroutine keeps doing each frame while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int waitFrame;
        internal double resumeAt;
        internal Coroutine waitOn;

        internal bool Ready { get { return !endOfFrame && waitFrame < Time.frameCount && resumeAt <= Time.t && (waitOn == null || waitOn.done); } }

        // Runs the routine to its next yield and records what it waits for.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = e.Current;
                waitFrame = Time.frameCount; resumeAt = 0; endOfFrame = false; waitOn = null;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) resumeAt = Time.t + w.seconds - 1e-5;
                else if (y is WaitForEndOfFrame) endOfFrame = true;
                else if (y is Coroutine c) waitOn = c;
                return;
            }
        }
    }
}
