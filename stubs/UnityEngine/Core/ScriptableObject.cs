// Stand-ins for UnityEngine's ScriptableObject and Resources (Unity is not available here).
// Resources.Load reads <Application.dataPath>/Resources/<path>.json into a ScriptableObject with JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> Loaded = new Dictionary<(string, Type), Object>();

        /// <summary>The asset at path (the same instance on every call), or null if there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Loaded.TryGetValue((path, typeof(T)), out var cached) && cached != null) return (T)cached;
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file)) return null;
            var asset = ScriptableObject.CreateInstance(typeof(T));
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            asset.name = Path.GetFileName(path);
            Loaded[(path, typeof(T))] = asset;
            return (T)(Object)asset;
        }

        internal static void Forget() => Loaded.Clear();
    }
}
