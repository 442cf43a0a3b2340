// Stand-in for UnityEngine.SceneManagement (Unity is not available here). Scenes are built by code that
// the host registers under the scene's name (Host.RegisterScene).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static string _activeName = "";
        internal static string _pendingLoad;

        public static Scene GetActiveScene() => new Scene { name = _activeName };

        /// <summary>At the end of the current frame, destroys the scene's objects (not those kept with
        /// DontDestroyOnLoad) and builds the named scene.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Builders.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been registered.");
                return;
            }
            _pendingLoad = sceneName;
        }

        internal static void Build(string sceneName)
        {
            if (!Builders.TryGetValue(sceneName, out var build))
                throw new InvalidOperationException($"No scene registered under the name '{sceneName}'.");
            _activeName = sceneName;
            build();
        }

        internal static void ResetState()
        {
            Builders.Clear();
            _activeName = "";
            _pendingLoad = null;
        }
    }
}
