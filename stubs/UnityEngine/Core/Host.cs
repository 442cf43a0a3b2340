// Part of the stand-in for the Unity engine (Unity is not available here): the frame driver that the start
// program and the tests call in place of Unity's player loop. The game's code never calls it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Raised at the end of Reset, so other stand-ins can clear their static state.</summary>
        public static event Action OnReset;

        /// <summary>Registers the code that builds a scene, for LoadScene here and SceneManager.LoadScene.</summary>
        public static void RegisterScene(string name, Action build) => SceneManagement.SceneManager.Builders[name] = build;

        /// <summary>Makes the named scene the active one and builds it now.</summary>
        public static void LoadScene(string name) => SceneManagement.SceneManager.Build(name);

        /// <summary>One frame: Start for new scripts, Update, due coroutines and Invokes, trigger messages,
        /// LateUpdate, end-of-frame coroutines, then pending destruction and a pending scene load.</summary>
        public static void Frame(float deltaTime) => Engine.Frame(deltaTime);

        /// <summary>Start for scripts that have not started yet. In Unity a tap reaches the scene from the
        /// EventSystem's Update, after Start has run for every script of the frame; the host calls this first.</summary>
        public static void StartPending() => Engine.StartNewBehaviours();

        /// <summary>Frames of 1/fps seconds until the given time has passed; by default at the game's
        /// Application.targetFrameRate, as a device runs it (60 when the game sets none).</summary>
        public static void Run(float seconds, float fps = 0f)
        {
            if (fps <= 0) fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60f;
            float step = 1f / fps;
            int frames = Math.Max(1, (int)Math.Round(seconds * fps));
            for (int i = 0; i < frames; i++) Frame(step);
        }

        /// <summary>Forgets every object (no messages), the registered scenes, everything scheduled, the time
        /// and the cached preferences, then raises OnReset.</summary>
        public static void Reset()
        {
            Engine.Reset();
            SceneManagement.SceneManager.ResetState();
            PlayerPrefs.Forget();
            Resources.Forget();
            OnReset?.Invoke();
        }

        /// <summary>Every live GameObject, roots and children.</summary>
        public static IEnumerable<GameObject> AllObjects() => Engine.Objects.Where(g => !g._destroyed).ToList();

        /// <summary>The first component of type T (a base type or interface will do) on an object active in the
        /// hierarchy that is not a switched-off Behaviour; null if none.</summary>
        public static T FindActive<T>()
        {
            foreach (var go in Engine.Objects)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go._components)
                    if (!c._destroyed && c is T t && !(c is Behaviour b && !b.enabled)) return t;
            }
            return default;
        }
    }
}
