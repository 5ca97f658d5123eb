// Stand-in for Unity (UnityEngine): MonoBehaviour with its messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>A message method found by name at any access level, on the type or a base type.</summary>
        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            if (methods.TryGetValue((type, methodName), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            return methods[(type, methodName)] = found;
        }

        internal void SendMessage(string methodName)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Engine.ReportException(e.InnerException); }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool stopped, done;
        internal int yieldFrame;
        internal double resumeAt;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready()
        {
            if (Engine.frameCount <= yieldFrame) return false;
            if (waitFor != null) return waitFor.done || waitFor.stopped;
            return Time.timeAsDouble >= resumeAt - Time.Epsilon;
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.ReportException(e); more = false; }
            if (!more) { done = true; return; }
            yieldFrame = Engine.frameCount;
            // Only a yielded Coroutine is waited for, and only WaitForSeconds sets a resume time.
            // Anything else, including a yielded IEnumerator that Unity would run as a nested
            // coroutine, resumes on the next frame here.
            waitFor = routine.Current as Coroutine;
            resumeAt = routine.Current is WaitForSeconds w ? Time.timeAsDouble + w.seconds : 0;
        }
    }
}
