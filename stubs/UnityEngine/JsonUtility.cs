// Stand-in for Unity's engine API (JsonUtility with Unity's field rules), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // Public and [SerializeField] fields; nested classes/structs only if [Serializable]; arrays and List<T>; enums as numbers;
    // no properties, dictionaries or statics; a null nested object is written with its default values.
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var type = obj.GetType();
            // Primitives, strings, enums, arrays and lists throw an ArgumentException in this
            // stub; Unity instead serializes the instance fields of such a value, finds none and
            // returns an empty object.
            if (type.IsPrimitive || obj is string || type.IsArray || obj is IList || type.IsEnum)
                throw new ArgumentException("JsonUtility.ToJson does not support engine types or primitives; pass an object.");
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, type, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            if (obj is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (var f in Serialized.Fields(type))
            {
                if (!Writable(f.FieldType, depth)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static bool Writable(Type t, int depth)
        {
            if (IsList(t, out var e)) return !IsList(e, out _) && Writable(e, depth);
            if (Simple(t) || typeof(Object).IsAssignableFrom(t)) return true;
            return depth < MaxDepth && Serialized.IsSerializableType(t);
        }

        static bool Simple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);

        internal static bool IsList(Type t, out Type element)
        {
            element = null;
            if (t.IsArray && t.GetArrayRank() == 1) { element = t.GetElementType(); return true; }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { element = t.GetGenericArguments()[0]; return true; }
            return false;
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t == typeof(float)) { WriteFloat(w, (float)v); return; }
            if (t == typeof(double)) { var d = (double)v; if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture)); else w.WriteNumberValue(d); return; }
            if (t == typeof(decimal)) { w.WriteNumberValue((decimal)v); return; }
            if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (IsList(t, out var e))
            {
                w.WriteStartArray();
                if (v is IEnumerable items) foreach (var item in items) WriteValue(w, item, e, depth);
                w.WriteEndArray();
                return;
            }
            if (v == null) v = NewInstance(t);
            if (v == null) { w.WriteStartObject(); w.WriteEndObject(); return; }
            WriteObject(w, v, v.GetType() == t ? t : t, depth);
        }

        static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) { w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture)); return; }
            w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture), true);
        }

        static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.IsAbstract || t.IsInterface) return null;
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            using var doc = Parse(json);
            var obj = NewInstance(type);
            if (doc.RootElement.ValueKind == JsonValueKind.Object) obj = Fill(doc.RootElement, obj, type, 0);
            else throw new ArgumentException("JSON parse error: the root is not an object.");
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            using var doc = Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: the root is not an object.");
            Fill(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip, MaxDepth = 256 }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        static object Fill(JsonElement el, object target, Type type, int depth)
        {
            foreach (var f in Serialized.Fields(type))
            {
                if (!el.TryGetProperty(f.Name, out var v)) continue;
                if (!Writable(f.FieldType, depth)) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(target, Read(v, f.FieldType, f.GetValue(target), depth + 1));
            }
            if (target is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
            return target;
        }

        static object Read(JsonElement v, Type t, object current, int depth)
        {
            if (t == typeof(string))
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.String: return v.GetString();
                    case JsonValueKind.Null: return "";
                    case JsonValueKind.Number: return v.GetRawText();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return current ?? "";
                }
            }
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number && v.TryGetInt64(out var n)) return Enum.ToObject(t, n);
                if (v.ValueKind == JsonValueKind.String && Enum.TryParse(t, v.GetString(), true, out var ev)) return ev;
                return current;
            }
            if (t.IsPrimitive || t == typeof(decimal)) return ReadNumber(v, t, current);
            if (IsList(t, out var e))
            {
                var list = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (var item in v.EnumerateArray()) list.Add(Read(item, e, e.IsValueType ? Activator.CreateInstance(e) : null, depth));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(e, list.Count);
                    for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
                    return arr;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var o in list) l.Add(o);
                return l;
            }
            if (v.ValueKind != JsonValueKind.Object) return current ?? (e == null && t.IsValueType ? Activator.CreateInstance(t) : NewInstance(t));
            var target = current ?? NewInstance(t);
            if (target == null) return null;
            return Fill(v, target, t, depth);
        }

        static object ReadNumber(JsonElement v, Type t, object current)
        {
            object def = current ?? Activator.CreateInstance(t);
            try
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.True: return t == typeof(bool) ? true : Convert.ChangeType(1, t);
                    case JsonValueKind.False: return t == typeof(bool) ? false : Convert.ChangeType(0, t);
                    case JsonValueKind.Number:
                        if (t == typeof(bool)) return v.GetDouble() != 0;
                        if (t == typeof(float)) return v.GetSingle();
                        if (t == typeof(double)) return v.GetDouble();
                        if (t == typeof(decimal)) return v.GetDecimal();
                        if (t == typeof(ulong)) return v.TryGetUInt64(out var u) ? u : (ulong)v.GetDouble();
                        if (t == typeof(char)) return (char)v.GetInt32();
                        if (v.TryGetInt64(out var l)) return Convert.ChangeType(l, t);
                        return Convert.ChangeType(Math.Truncate(v.GetDouble()), t);
                    case JsonValueKind.String:
                        var s = v.GetString();
                        if (t == typeof(bool)) return bool.TryParse(s, out var b) ? b : def;
                        if (t == typeof(char)) return s.Length > 0 ? s[0] : def;
                        if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
                            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? Convert.ChangeType(d, t, CultureInfo.InvariantCulture) : def;
                        return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var li) ? Convert.ChangeType(li, t) : def;
                    default: return def;
                }
            }
            catch (OverflowException) { return def; }
        }
    }
}
