// Stand-in for the Unity engine (UnityEngine): EngineHost, the host-driven frame loop, life cycle messages, destruction and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a host-stepped imitation of Unity's frame loop. Each Frame runs Start for queued
    /// behaviours, then fixed steps with FixedUpdate and physics, then Update, coroutines and
    /// invokes, then LateUpdate, and last any pending level load. Destruction asked for during a
    /// frame or callback is queued and flushed after each phase. While a scene or prefabs are being
    /// built, Awake and OnEnable wait, and SyncAll brings everything up to date once the build
    /// returns.
    /// </summary>
    public static class EngineHost
    {
        // Host side: builds the named scene (objects, components, wired fields); Awake waits until it returns.
        public static Action<string> SceneBuilder;

        // Exceptions thrown by script callbacks (each is also logged through Debug.LogError).
        public static List<Exception> Exceptions = new List<Exception>();

        internal sealed class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
        internal static readonly List<Collider> s_colliders = new List<Collider>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();
        internal static readonly List<KeyValuePair<Object, double>> s_timedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static int s_defer;       // > 0 while a scene or prefabs are built (Awake waits)
        internal static int s_callDepth;   // > 0 while a script callback runs
        static bool s_inFrame;
        static bool s_flushing;

        // ---- host API ----

        public static void LoadSceneNow(string name) { LoadLevelNow(name, null); }

        public static void Frame(float dt = 1f / 60f)
        {
            if (s_inFrame)
            {
                throw new InvalidOperationException("EngineHost.Frame called during a frame");
            }
            s_inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();

                RunStarts();
                FlushDestroys();

                // Unity caps the fixed steps per frame through its maximum allowed timestep, but
                // here the loop runs every step that elapsed time allows, so a large dt gives many
                // steps.
                while (Time.fixedDeltaTime > 0f && Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-9)
                {
                    float step = Time.fixedDeltaTime;
                    Time.s_fixedTime += step;
                    Time.s_inFixedStep = true;
                    try
                    {
                        RunMessage("FixedUpdate");
                        Physics.Step(step);
                    }
                    finally
                    {
                        Time.s_inFixedStep = false;
                    }
                    FlushDestroys();
                }

                RunMessage("Update");
                FlushDestroys();

                RunCoroutines();
                RunInvokes();
                FlushDestroys();

                RunMessage("LateUpdate");
                FlushDestroys();

                Input.EndFrame();

                string level = Application.s_pendingLevel;
                if (level != null)
                {
                    AsyncOperation op = Application.s_pendingOp;
                    Application.s_pendingLevel = null;
                    Application.s_pendingOp = null;
                    LoadLevelNow(level, op);
                }
                FlushDestroys();
            }
            finally
            {
                s_inFrame = false;
            }
        }

        // Destroys every object (DontDestroyOnLoad ones and registered prefabs too) and puts the engine
        // back to its start: empty Resources registry, time 0, timeScale 1, no input, no level loaded.
        public static void Reset()
        {
            s_inFrame = false;
            s_defer = 0;
            for (int pass = 0; pass < 5 && s_objects.Count > 0; pass++)
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    DestroyNow(go);
                }
                FlushDestroys();
            }
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_bodies.Clear();
            s_colliders.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_timedDestroys.Clear();
            s_pendingStart.Clear();
            s_pendingDestroy.Clear();
            s_callDepth = 0;
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Physics.Reset();
            Exceptions.Clear();
        }

        // Runs build with Awake deferred; objects created there and registered through
        // Resources.Register never get a life cycle, the others wake up when build returns.
        public static void BuildPrefabs(Action build)
        {
            s_defer++;
            try
            {
                build();
            }
            finally
            {
                s_defer--;
            }
            SyncAll();
        }

        // ---- level load ----

        static void LoadLevelNow(string name, AsyncOperation op)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && !go.m_isAsset && !go.m_dontDestroy && go.m_transform.m_parent == null)
                {
                    DestroyNow(go);
                }
            }
            FlushDestroys();

            Application.loadedLevelName = name;
            Application.loadedLevel = Application.LevelIndex(name);

            s_defer++;
            try
            {
                if (SceneBuilder != null)
                {
                    SceneBuilder(name);
                }
            }
            finally
            {
                s_defer--;
            }
            SyncAll();

            int level = Application.loadedLevel;
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (!b.m_destroyed && b.m_enableCalled)
                {
                    Send(b, "OnLevelWasLoaded", level);
                }
            }
            if (op != null)
            {
                op.isDone = true;
            }
            FlushDestroys();
        }

        // ---- frame phases ----

        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && s_pendingStart.Count > 0; pass++)
            {
                MonoBehaviour[] list = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (MonoBehaviour b in list)
                {
                    b.m_startQueued = false;
                    if (b.m_destroyed || b.m_started || !b.m_enableCalled)
                    {
                        continue;
                    }
                    b.m_started = true;
                    Send(b, "Start", NoArg);
                }
            }
        }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_destroyed || !b.m_started || !b.m_enabled || b.m_gameObject.m_isAsset || !b.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                Send(b, message, NoArg);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                MonoBehaviour owner = co.m_owner;
                if (owner.m_destroyed || owner.m_gameObject.m_isAsset || !owner.m_gameObject.activeInHierarchy)
                {
                    co.Stop();
                    continue;
                }
                if (co.Ready)
                {
                    co.Step();
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer t in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(t))
                {
                    continue;
                }
                if (t.owner.m_destroyed)
                {
                    s_invokes.Remove(t);
                    continue;
                }
                if (Time.s_time + 1e-6 < t.due)
                {
                    continue;
                }
                if (t.repeat > 0f)
                {
                    t.due += t.repeat;
                }
                else
                {
                    s_invokes.Remove(t);
                }
                if (!Send(t.owner, t.method, NoArg))
                {
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                }
            }

            foreach (KeyValuePair<Object, double> d in s_timedDestroys.ToArray())
            {
                if (Time.s_time + 1e-6 >= d.Value)
                {
                    s_timedDestroys.Remove(d);
                    Destroy(d.Key, false);
                }
            }
        }

        // ---- life cycle ----

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                s_behaviours.Add(b);
            }
            else if (c is Rigidbody rb)
            {
                s_bodies.Add(rb);
            }
            else if (c is Collider col)
            {
                s_colliders.Add(col);
            }
        }

        static void Unregister(Component c)
        {
            if (c is MonoBehaviour b)
            {
                s_behaviours.Remove(b);
                s_pendingStart.Remove(b);
                StopCoroutines(b);
                s_invokes.RemoveAll(i => i.owner == b);
            }
            else if (c is Rigidbody rb)
            {
                s_bodies.Remove(rb);
            }
            else if (c is Collider col)
            {
                s_colliders.Remove(col);
            }
        }

        static void SyncAll()
        {
            if (s_defer > 0)
            {
                return;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed)
                {
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed)
                    {
                        c.Sync();
                    }
                }
            }
        }

        // Brings every component of the object and its children in line with their active state.
        internal static void SyncTree(GameObject go)
        {
            if (s_defer > 0 || go == null || go.m_dying)
            {
                return;
            }
            List<Component> list = new List<Component>();
            CollectComponents(go, list);
            foreach (Component c in list)
            {
                if (!c.m_destroyed)
                {
                    c.Sync();
                }
            }
        }

        static void CollectComponents(GameObject go, List<Component> list)
        {
            list.AddRange(go.m_components);
            foreach (Transform child in go.m_transform.m_children)
            {
                CollectComponents(child.gameObject, list);
            }
        }

        // Awake when the object is first active; OnEnable/OnDisable as its active and enabled state
        // changes; Start queued for the next frame; coroutines end when the object goes inactive.
        internal static void SyncBehaviour(MonoBehaviour b)
        {
            if (s_defer > 0 || b.m_destroyed || b.m_gameObject == null || b.m_gameObject.m_dying)
            {
                return;
            }
            GameObject go = b.m_gameObject;
            bool active = !go.m_isAsset && go.activeInHierarchy;
            if (active && !b.m_awoken)
            {
                b.m_awoken = true;
                Send(b, "Awake", NoArg);
                if (b.m_destroyed || go.m_dying)
                {
                    return;
                }
                active = !go.m_isAsset && go.activeInHierarchy;
            }
            bool enable = active && b.m_enabled;
            if (enable && !b.m_enableCalled)
            {
                b.m_enableCalled = true;
                if (!b.m_started && !b.m_startQueued)
                {
                    b.m_startQueued = true;
                    s_pendingStart.Add(b);
                }
                Send(b, "OnEnable", NoArg);
            }
            else if (!enable && b.m_enableCalled)
            {
                b.m_enableCalled = false;
                Send(b, "OnDisable", NoArg);
            }
            if (!active)
            {
                StopCoroutines(b);
            }
        }

        static void StopCoroutines(MonoBehaviour b)
        {
            for (int i = s_coroutines.Count - 1; i >= 0; i--)
            {
                if (s_coroutines[i].m_owner == b)
                {
                    s_coroutines[i].m_done = true;
                    s_coroutines.RemoveAt(i);
                }
            }
        }

        // ---- messages ----

        // Marks a message sent without an argument: only a method without parameters takes it.
        internal static readonly object NoArg = new object();

        // The method of that name (public or not, searched up the class hierarchy) without parameters,
        // or, for a message with an argument, with one parameter or none.
        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, withArg ? name + "(arg)" : name);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (withArg && n == 1)))
                    {
                        found = m;
                        if (n == 1 || !withArg)
                        {
                            break;
                        }
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        // Calls a message on one behaviour; returns whether it has such a method. A coroutine returned
        // by the method (Start may be one) is started.
        internal static bool Send(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name, arg != NoArg);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            s_callDepth++;
            try
            {
                object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Unity starts a coroutine only for messages allowed to be one, such as Start, and
                // not for Awake or Update, but here an IEnumerator from any message is started.
                if (result is IEnumerator routine && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                EndCall();
            }
            return true;
        }

        // Calls a message on every MonoBehaviour of the object; returns whether any had the method.
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour b && !b.m_destroyed)
                {
                    found |= Send(b, name, arg);
                }
            }
            return found;
        }

        internal static void EndCall()
        {
            s_callDepth--;
            if (s_callDepth == 0 && !s_inFrame)
            {
                FlushDestroys();
            }
        }

        // Logs an exception from a script as Unity does, with the first line of its stack trace.
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            string stack = e.StackTrace ?? "";
            int nl = stack.IndexOf('\n');
            string first = (nl >= 0 ? stack.Substring(0, nl) : stack).Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (first.Length > 0 ? "\n" + first : ""));
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, bool immediate)
        {
            if ((object)obj == null || obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject asset && asset.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            // Unity always delays Destroy, but here a call from host code outside a frame or
            // script callback destroys the object at once.
            if (!immediate && (s_inFrame || s_callDepth > 0))
            {
                if (!s_pendingDestroy.Contains(obj))
                {
                    s_pendingDestroy.Add(obj);
                }
                return;
            }
            DestroyNow(obj);
        }

        static void FlushDestroys()
        {
            if (s_flushing)
            {
                return;
            }
            s_flushing = true;
            try
            {
                while (s_pendingDestroy.Count > 0)
                {
                    Object[] list = s_pendingDestroy.ToArray();
                    s_pendingDestroy.Clear();
                    foreach (Object o in list)
                    {
                        DestroyNow(o);
                    }
                }
            }
            finally
            {
                s_flushing = false;
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component c)
            {
                DisableAndNotify(c);
                c.m_destroyed = true;
                if (c.m_gameObject != null)
                {
                    c.m_gameObject.m_components.Remove(c);
                }
                Unregister(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        // OnDisable (for enabled behaviours) and then OnDestroy (for awoken ones), children included;
        // after that the objects count as null.
        static void DestroyGameObject(GameObject root)
        {
            if (root.m_dying)
            {
                return;
            }
            List<Component> comps = new List<Component>();
            CollectComponents(root, comps);
            List<GameObject> tree = new List<GameObject>();
            foreach (Component c in comps)
            {
                if (c is Transform t)
                {
                    tree.Add(t.gameObject);
                    t.gameObject.m_dying = true;
                }
            }
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour b && b.m_enableCalled)
                {
                    b.m_enableCalled = false;
                    Send(b, "OnDisable", NoArg);
                }
                else if (!(c is MonoBehaviour) && c.m_engineActive)
                {
                    c.m_engineActive = false;
                    c.OnEngineDisable();
                }
            }
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour b && b.m_awoken && !b.m_destroyed)
                {
                    Send(b, "OnDestroy", NoArg);
                }
            }
            Transform parent = root.m_transform.m_parent;
            if (parent != null)
            {
                parent.m_children.Remove(root.m_transform);
            }
            foreach (GameObject go in tree)
            {
                go.m_destroyed = true;
                s_objects.Remove(go);
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                    Unregister(c);
                }
            }
        }

        static void DisableAndNotify(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.m_enableCalled)
                {
                    b.m_enableCalled = false;
                    Send(b, "OnDisable", NoArg);
                }
                if (b.m_awoken)
                {
                    Send(b, "OnDestroy", NoArg);
                }
            }
            else if (c.m_engineActive)
            {
                c.m_engineActive = false;
                c.OnEngineDisable();
            }
        }
    }
}
