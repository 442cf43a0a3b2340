// Stand-in for UnityEngine's Object, the base of everything the engine owns (Unity is not available here).
using System;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool _destroyed;
        internal bool _dontDestroyOnLoad;

        public virtual string name
        {
            get => _name;
            set => _name = value ?? "";
        }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        private static bool IsNull(Object o) => o is null || o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) =>
            other is Object o ? this == o : other is null && IsNull(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = (T)Cloner.Clone(original, null);
            Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        /// <summary>Marks the object for destruction at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj._destroyed) return;
            Engine.PendingDestroy.Add(obj);
        }

        /// <summary>Keeps the object (a root object and its children) alive when a scene is loaded; as in Unity,
        /// an object that is not a root is not kept.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) { if (go.transform.parent == null) go._dontDestroyOnLoad = true; }
            else if (target != null) target._dontDestroyOnLoad = true;
        }
    }
}
