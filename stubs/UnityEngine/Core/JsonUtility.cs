// Stand-in for UnityEngine's JsonUtility (Unity is not available here): the fields Unity serializes
// (public or [SerializeField]; nested [Serializable] classes, lists, arrays, Vector/Color structs) to and
// from JSON with System.Text.Json. References to engine objects are not resolved, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // ScriptableObject types are created and filled here, whereas Unity's FromJson throws
            // for types derived from UnityEngine.Object and only FromJsonOverwrite can fill them.
            object target = NewInstance(type);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using var doc = JsonDocument.Parse(json);
            ReadInto(doc.RootElement, objectToOverwrite, 0);
        }

        // ---- writing ----

        private static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (var f in Cloner.SerializedFields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                // Every reference to an engine object is written with instanceID 0, whereas Unity
                // writes the referenced object's actual instance ID.
                w.WriteNumber("instanceID", 0);
                w.WriteEndObject();
                return;
            }
            if (type == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (type == typeof(float)) { w.WriteNumberValue((float)value); return; }
            if (type == typeof(double)) { w.WriteNumberValue((double)value); return; }
            if (type.IsEnum || type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = ElementType(type);
                w.WriteStartArray();
                if (value != null && depth <= MaxDepth)
                    foreach (var item in (IEnumerable)value) WriteValue(w, item, element, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (depth > MaxDepth) { w.WriteNullValue(); return; }
            WriteObject(w, value ?? NewInstance(type), depth);
        }

        // ---- reading ----

        private static void ReadInto(JsonElement json, object target, int depth)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Cloner.SerializedFields(target.GetType()))
            {
                if (!TryGetField(json, f, out var value)) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(target, ReadValue(value, f.FieldType, depth + 1));
            }
        }

        private static bool TryGetField(JsonElement json, FieldInfo f, out JsonElement value)
        {
            if (json.TryGetProperty(f.Name, out value)) return true;
            foreach (var old in f.GetCustomAttributes<Serialization.FormerlySerializedAsAttribute>())
                if (json.TryGetProperty(old.oldName, out value)) return true;
            return false;
        }

        private static object ReadValue(JsonElement v, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type)) return null;
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True;
            if (type == typeof(float)) return v.GetSingle();
            if (type == typeof(double)) return v.GetDouble();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(v.GetDecimal(), type);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = ElementType(type);
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (var item in v.EnumerateArray()) items.Add(ReadValue(item, element, depth + 1));
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            object obj = NewInstance(type);
            if (depth <= MaxDepth) ReadInto(v, obj, depth);
            return obj;
        }

        private static Type ElementType(Type listOrArray) =>
            listOrArray.IsArray ? listOrArray.GetElementType() : listOrArray.GetGenericArguments()[0];

        private static object NewInstance(Type type) =>
            typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type)
            : type.IsValueType ? Activator.CreateInstance(type)
            : Activator.CreateInstance(type, true);
    }
}
