// Engine stand-in: the part of Unity's player that the host (stubs/Player) and the tests drive.
// It keeps the scene's objects, finds message methods by name, runs the frame loop (Start, Update,
// Invoke, coroutines, LateUpdate, end of frame, destruction) and hands level loading to the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), (MethodInfo method, int parameters)> s_Methods = new Dictionary<(Type, string), (MethodInfo method, int parameters)>();
        static string s_PendingLevel;
        static AsyncOperation s_PendingLevelOperation;

        /// <summary>Builds the named level's objects; set by the host (or a test).</summary>
        public static Action<string> LevelBuilder;

        /// <summary>The levels in build order, for Application.loadedLevel.</summary>
        public static readonly List<string> LevelNames = new List<string>();

        /// <summary>The object under the pointer, found by the host as a renderer's hit test would.</summary>
        public static GameObject PointerTarget;

        /// <summary>Exceptions thrown by scripts' messages and coroutines, logged as Unity does and kept here.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        // Unity's runtime carries the code-page encodings, such as GB2312, that the scripts ask for.
        static EngineHost() { System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) yield return go;
        }

        /// <summary>The root objects of the scene, in creation order.</summary>
        public static GameObject[] Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects()) if (go.transform.parent == null) roots.Add(go);
            return roots.ToArray();
        }

        /// <summary>Destroys every object and resets time, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots()) DestroyNow(go);
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_PendingLevel = null;
            s_PendingLevelOperation = null;
            Exceptions.Clear();
            PointerTarget = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Application.s_LoadedLevelName = string.Empty;
        }

        static bool s_ReferencesLoaded;

        internal static Type FindType(string name)
        {
            if (!s_ReferencesLoaded)
            {
                // Scripts are named by text before their assembly may have been loaded.
                s_ReferencesLoaded = true;
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null)
                    foreach (AssemblyName reference in entry.GetReferencedAssemblies())
                        try { Assembly.Load(reference); } catch (Exception) { }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types) if (t != null && t.Name == name) return t;
            }
            return null;
        }

        // ---- messages ----

        /// <summary>The message method of that name (with no parameter or one), or null; parameters is its parameter count.</summary>
        internal static MethodInfo FindMethod(Type type, string name, out int parameters)
        {
            (MethodInfo method, int parameters) cached;
            if (!s_Methods.TryGetValue((type, name), out cached))
            {
                MethodInfo found = null;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
                cached = (found, found == null ? 0 : found.GetParameters().Length);
                s_Methods[(type, name)] = cached;
            }
            parameters = cached.parameters;
            return cached.method;
        }

        /// <summary>Calls a message method on one component; returns whether it has one.</summary>
        internal static bool Send(Component c, string name, object arg = null)
        {
            int parameters;
            MethodInfo m = FindMethod(c.GetType(), name, out parameters);
            if (m == null) return false;
            object result = Call(c, m, parameters == 1 ? new[] { arg } : null);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = c as MonoBehaviour;
            if (routine != null && mb != null && name != "OnDestroy" && name != "OnDisable") mb.StartCoroutine(routine);
            return true;
        }

        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed) received |= Send(c, name, arg);
            return received;
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Report(e);
            }
            return null;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Awake the first time, then OnEnable, as a component becomes live.</summary>
        internal static void Activate(Component c)
        {
            if (c.m_Destroyed || !c.gameObject.IsLive) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake");
                if (c.m_Destroyed || !c.gameObject.IsLive) return;
            }
            Behaviour b = c as Behaviour;
            if (b != null) Enable(b);
        }

        /// <summary>OnEnable to an enabled behaviour not yet told (only scripts have the message).</summary>
        internal static void Enable(Behaviour b)
        {
            if (!b.m_Enabled || b.m_EnabledSent) return;
            b.m_EnabledSent = true;
            if (b is MonoBehaviour) Send(b, "OnEnable");
        }

        /// <summary>OnDisable to a behaviour told OnEnable before (only scripts have the message).</summary>
        internal static void Disable(Behaviour b)
        {
            if (!b.m_EnabledSent) return;
            b.m_EnabledSent = false;
            if (b is MonoBehaviour) Send(b, "OnDisable");
        }

        // ---- the frame ----

        /// <summary>Runs one frame of deltaTime real seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();

            RunStarts();
            ForEachLive("Update");
            RunInvokes();
            RunCoroutines(false);
            ForEachLive("LateUpdate");
            ProcessDestroys();
            RunCoroutines(true);
            ProcessDestroys();
            LoadPendingLevel();
            Input.EndFrame();
        }

        /// <summary>Runs frames of frameTime seconds for the given time.</summary>
        public static void Run(float seconds, float frameTime = 1f / 30f)
        {
            for (float t = 0f; t < seconds; t += frameTime) Step(frameTime);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.gameObject.IsLive) yield return mb;
                }
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (mb.m_Started) continue;
                    mb.m_Started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) break;
            }
        }

        static void ForEachLive(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.m_Started) Send(mb, message);
        }

        static void RunInvokes()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Invokes.Count == 0) continue;
                    foreach (MonoBehaviour.InvokeEntry e in mb.m_Invokes.ToArray())
                    {
                        if (e.time > Time.time || mb.m_Destroyed || !mb.m_Invokes.Contains(e)) continue;
                        if (e.repeat >= 0f) e.time += Mathf.Max(e.repeat, 0.0001f);
                        else mb.m_Invokes.Remove(e);
                        if (!Send(mb, e.method)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + e.method + " couldn't be called.");
                    }
                }
            }
        }

        // ---- coroutines ----

        internal static void AddCoroutine(Coroutine c) { s_Coroutines.Add(c); }

        internal static void Stop(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            if (c.m_Owner != null) c.m_Owner.m_Coroutines.Remove(c);
        }

        /// <summary>Runs a coroutine until its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Stop(c);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Stop(c); return; }
                    continue;
                }
                object current = top.Current;
                c.m_Wait = null;
                c.m_EndOfFrame = false;
                c.m_ResumeFrame = Time.frameCount + 1;
                c.m_ResumeTime = 0f;
                if (current is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds) c.m_ResumeTime = Time.time + ((WaitForSeconds)current).m_Seconds;
                else if (current is WaitForEndOfFrame) { c.m_EndOfFrame = true; c.m_ResumeFrame = Time.frameCount; }
                else if (current is Coroutine || current is WWW || current is AsyncOperation) c.m_Wait = current;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.m_EndOfFrame != endOfFrame || Time.frameCount < c.m_ResumeFrame || Time.time < c.m_ResumeTime) return false;
            object w = c.m_Wait;
            if (w == null) return true;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                MonoBehaviour owner = c.m_Owner;
                if (owner == null || owner.m_GameObject == null || !owner.m_GameObject.IsLive) { Stop(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, float> pair in s_PendingDestroy.ToArray())
            {
                if (pair.Value > Time.time) continue;
                s_PendingDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                bool live = go.IsLive;
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, live);
                if (go.transform.m_Parent != null) go.transform.SetParentRaw(null);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // A Transform is never destroyed here: the call returns without doing anything or
                // logging. Unity also keeps the Transform, but logs an error saying to destroy the
                // game object instead.
                if (comp is Transform) return;
                DestroyComponent(comp, comp.gameObject != null && comp.gameObject.IsLive);
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool live)
        {
            if (c.m_Destroyed) return;
            Behaviour b = c as Behaviour;
            if (live && b != null) Disable(b);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.m_Awoken) Send(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        // ---- levels ----

        internal static AsyncOperation RequestLevel(string name)
        {
            s_PendingLevel = name;
            s_PendingLevelOperation = new AsyncOperation();
            return s_PendingLevelOperation;
        }

        static void LoadPendingLevel()
        {
            if (s_PendingLevel == null) return;
            string name = s_PendingLevel;
            AsyncOperation op = s_PendingLevelOperation;
            s_PendingLevel = null;
            s_PendingLevelOperation = null;
            foreach (GameObject go in Roots()) if (!go.m_DontDestroyOnLoad) DestroyNow(go);
            Application.s_LoadedLevelName = name;
            if (LevelBuilder != null) LevelBuilder(name);
            else Debug.LogError("Level '" + name + "' couldn't be loaded: no level builder is set.");
            foreach (GameObject go in Roots()) go.BroadcastMessage("OnLevelWasLoaded", Application.loadedLevel, SendMessageOptions.DontRequireReceiver);
            if (op != null) op.Complete();
        }

        /// <summary>The level asked for by Application.LoadLevel and not loaded yet, or null.</summary>
        public static string PendingLevel { get { return s_PendingLevel; } }
    }
}
