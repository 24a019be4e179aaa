// Engine stand-in: MonoBehaviour with coroutines and Invoke, run by the frame loop of EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_MethodName;
        internal bool m_Done;
        // What the coroutine waits for before its next step.
        internal object m_Wait;
        internal float m_ResumeTime;
        internal int m_ResumeFrame;
        internal bool m_EndOfFrame;

        internal Coroutine() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal readonly List<InvokeEntry> m_Invokes = new List<InvokeEntry>();
        internal bool m_Started;

        internal sealed class InvokeEntry
        {
            public string method;
            public float time;
            public float repeat;
        }

        /// <summary>
        /// In this stub the flag is only stored and has no effect, while in Unity setting it to
        /// false skips the GUI layout phase of OnGUI.
        /// </summary>
        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine returns null here, while Unity throws a NullReferenceException for
            // it.
            if (routine == null) return null;
            return StartCoroutineNamed(routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            int parameters;
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, out parameters);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = parameters == 1 ? new[] { value } : null;
            IEnumerator routine = m.Invoke(this, args) as IEnumerator;
            return routine == null ? null : StartCoroutineNamed(routine, methodName);
        }

        [Obsolete("StartCoroutine_Auto has been deprecated. Use StartCoroutine instead")]
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (m_GameObject == null || !m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = this, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            m_Coroutines.Add(c);
            EngineHost.AddCoroutine(c);
            EngineHost.Advance(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_MethodName == methodName) EngineHost.Stop(c);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) EngineHost.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) EngineHost.Stop(c);
        }

        // ---- invoke ----

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, repeat = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_Invokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke() { m_Invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(e => e.method == methodName); }
        public bool IsInvoking() { return m_Invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return m_Invokes.Exists(e => e.method == methodName); }
    }
}
