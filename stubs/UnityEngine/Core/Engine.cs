// Part of the stand-in for the Unity engine (Unity is not available here): the state behind the frame driver
// (live objects, scripts, colliders, coroutines, invokes, pending destruction) and the per-frame steps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> Colliders = new List<Collider>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();

        internal static int FrameCount;
        internal static double Time;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Name;
            public double Due;
            public bool Cancelled;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
            if (c is Collider col) Colliders.Add(col);
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour target, string name, float delay) =>
            Invokes.Add(new InvokeEntry { Target = target, Name = name, Due = Time + delay });

        internal static void CancelInvokes(MonoBehaviour target, string name)
        {
            foreach (var e in Invokes)
                if (e.Target == (object)target && (name == null || e.Name == name)) e.Cancelled = true;
        }

        private static void RunDueInvokes()
        {
            var due = Invokes.Where(e => !e.Cancelled && e.Due <= Time).OrderBy(e => e.Due).ToList();
            foreach (var e in due)
            {
                Invokes.Remove(e);
                if (e.Cancelled || e.Target._destroyed) continue;
                if (!Messages.Send(e.Target, e.Name))
                    Debug.LogError($"Trying to Invoke method: {e.Target.GetType().Name}.{e.Name} couldn't be called.");
            }
        }

        // ---- coroutines ----

        internal static void Step(Coroutine co)
        {
            if (co._done) return;
            if (co._owner._destroyed) { co._done = true; return; }
            bool more;
            try { more = co._routine.MoveNext(); }
            catch (Exception e) { Messages.Report(e); more = false; }
            if (!more) { co._done = true; return; }
            co._yieldFrame = FrameCount;
            switch (co._routine.Current)
            {
                case WaitForSeconds w:
                    co._wait = Coroutine.Wait.Seconds;
                    co._resumeAt = Time + w._seconds;
                    break;
                case WaitForEndOfFrame _:
                    co._wait = Coroutine.Wait.EndOfFrame;
                    break;
                case Coroutine other:
                    co._wait = Coroutine.Wait.Other;
                    co._other = other;
                    break;
                case System.Collections.IEnumerator nested:
                    var child = co._owner.StartCoroutine(nested);
                    co._wait = child != null ? Coroutine.Wait.Other : Coroutine.Wait.NextFrame;
                    co._other = child;
                    break;
                default:
                    co._wait = Coroutine.Wait.NextFrame;
                    break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in Coroutines)
                if (co._owner == (object)owner) co._done = true;
        }

        // ---- life cycle ----

        private static bool Runs(MonoBehaviour mb) => !mb._destroyed && mb._onEnabled;

        internal static void StartNewBehaviours()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var fresh = Behaviours.Where(mb => Runs(mb) && !mb._started).ToList();
                if (fresh.Count == 0) return;
                foreach (var mb in fresh)
                {
                    if (!Runs(mb) || mb._started) continue;
                    mb._started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        private static void SendToRunning(string message)
        {
            foreach (var mb in Behaviours.ToArray())
                if (Runs(mb) && mb._started) Messages.Send(mb, message);
        }

        /// <summary>
        /// Unlike Unity, no FixedUpdate is sent, and trigger messages go out after Update,
        /// coroutines and invokes, where Unity delivers them in the physics step before Update.
        /// </summary>
        internal static void Frame(float deltaTime)
        {
            FrameCount++;
            Time += deltaTime;
            UnityEngine.Time.deltaTime = deltaTime;

            StartNewBehaviours();
            SendToRunning("Update");
            foreach (var co in Coroutines.Where(c => c.DueAfterUpdate()).ToList()) Step(co);
            RunDueInvokes();
            Triggers.Step();
            SendToRunning("LateUpdate");
            foreach (var co in Coroutines.Where(c => !c._done && c._wait == Coroutine.Wait.EndOfFrame).ToList()) Step(co);
            EndOfFrame();
        }

        // ---- destruction and scene loading ----

        private static void EndOfFrame()
        {
            DestroyPending();
            string scene = SceneManagement.SceneManager._pendingLoad;
            if (scene != null)
            {
                SceneManagement.SceneManager._pendingLoad = null;
                foreach (var go in Objects.ToArray())
                    if (!go._destroyed && go.transform._parent == null && !go._dontDestroyOnLoad) DestroyNow(go);
                DestroyPending();
                Compact();
                SceneManagement.SceneManager.Build(scene);
            }
            Compact();
        }

        private static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        private static void SendDestroyMessages(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb._onEnabled)
            {
                mb._onEnabled = false;
                Messages.Send(mb, "OnDisable");
            }
            if (mb._awoken) Messages.Send(mb, "OnDestroy");
        }

        private static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            switch (o)
            {
                case GameObject go:
                    var tree = go.Subtree();
                    foreach (var g in tree)
                        foreach (var c in g._components.ToArray()) SendDestroyMessages(c);
                    foreach (var g in tree)
                    {
                        g._destroyed = true;
                        foreach (var c in g._components)
                        {
                            c._destroyed = true;
                            if (c is MonoBehaviour mb) StopCoroutines(mb);
                        }
                    }
                    go.transform.Attach(null);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the Transform component of a GameObject is not permitted.");
                    break;
                case Component comp:
                    SendDestroyMessages(comp);
                    comp._destroyed = true;
                    if (comp is MonoBehaviour m) StopCoroutines(m);
                    comp._gameObject?._components.Remove(comp);
                    break;
                default:
                    o._destroyed = true;
                    break;
            }
        }

        private static void Compact()
        {
            Objects.RemoveAll(g => g._destroyed);
            Behaviours.RemoveAll(b => b._destroyed);
            Colliders.RemoveAll(c => c._destroyed);
            Coroutines.RemoveAll(c => c._done || c._owner._destroyed);
            Invokes.RemoveAll(e => e.Cancelled || e.Target._destroyed);
        }

        /// <summary>Forgets every object and everything scheduled, without messages.</summary>
        internal static void Reset()
        {
            foreach (var go in Objects)
            {
                go._destroyed = true;
                foreach (var c in go._components) c._destroyed = true;
            }
            Objects.Clear();
            Behaviours.Clear();
            Colliders.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Triggers.Reset();
            FrameCount = 0;
            Time = 0;
            UnityEngine.Time.deltaTime = 0f;
        }
    }

    /// <summary>Finds message methods (Awake, Update, OnTriggerEnter, ...) by name on a script's type and its bases.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

        private static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (Cache.TryGetValue(key, out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            Cache[key] = found;
            return found;
        }

        internal static bool Has(Type type, string name, int parameterCount) => Find(type, name, parameterCount) != null;

        /// <summary>Calls the method if the script has it (returns false if not); an exception is logged, as Unity does.</summary>
        internal static bool Send(MonoBehaviour target, string name, object argument = null, bool withArgument = false)
        {
            var method = Find(target.GetType(), name, withArgument ? 1 : 0);
            if (method == null) return false;
            try
            {
                // Any message whose method returns an IEnumerator is run as a coroutine here,
                // Update and LateUpdate included. Unity runs Start and event messages this way but
                // rejects Update and LateUpdate coroutines with an error.
                object result = method.Invoke(target, withArgument ? new[] { argument } : null);
                if (result is System.Collections.IEnumerator routine && !target._destroyed && target.gameObject.activeInHierarchy)
                    target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return true;
        }

        internal static void Report(Exception e) => Debug.LogError(e.ToString());
    }
}
