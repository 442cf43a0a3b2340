// Part of the stand-in for the Unity engine (Unity is not available here): what Object.Instantiate does.
// It copies a GameObject tree the way Unity's serializer sees it: each component is a new instance that gets
// the original's serialized fields (public or [SerializeField]); lists, arrays and [Serializable] classes are
// copied, references into the copied tree point at the copies, references out of it stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10; // Unity's serializer stops nesting at about this depth
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is null || original._destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An asset (material, mesh, ...): a shallow copy under a new name.
                var copy = (Object)MemberwiseCloneMethod.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                copy._dontDestroyOnLoad = false;
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(pair.Key, pair.Value, map, 0);

            if (parent != null && !parent._destroyed) root.transform.Attach(parent);
            else
            {
                root.transform._localPosition = source.transform.position;
                root.transform._localRotation = source.transform.rotation;
                root.transform._localScale = source.transform.lossyScale;
            }
            root.RefreshTree();
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType());
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            map[source.transform] = go.transform;
            source.transform.CopyValuesTo(go.transform);
            foreach (var c in source._components.Skip(1))
                if (!c._destroyed) map[c] = go.AttachNew(c.GetType());
            foreach (var child in source.transform._children)
                if (!child._destroyed) CloneTree(child._gameObject, map).transform.Attach(go.transform);
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object unityObject: return map.TryGetValue(unityObject, out var clone) ? clone : unityObject;
                case string _: return value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum) return value;
            if (depth > MaxDepth) return null;
            if (t.IsValueType)
            {
                // 'value' is already a boxed copy; fix up its own fields in place.
                if (t.Namespace != "UnityEngine") CopyFields(value, value, map, depth + 1);
                return value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        /// <summary>The fields Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (FieldCache.TryGetValue(type, out var cached)) return cached;
            var fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(flags))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && IsSerializableType(f.FieldType))
                        fields.Add(f);
            return FieldCache[type] = fields.ToArray();
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return IsSerializableClass(t);
        }

        private static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
    }
}
