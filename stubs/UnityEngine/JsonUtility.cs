// Stand-in for the Unity engine: JSON of plain objects by the engine's rules (public and [SerializeField]
// instance fields, base class first; enums as numbers; arrays and Lists; nested plain classes and structs;
// null strings written "", null arrays [], null nested objects as new ones; engine objects, properties,
// static, readonly and [NonSerialized] fields skipped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        /// <summary>
        /// This stub writes compact JSON only, unlike Unity, which also has ToJson(obj,
        /// prettyPrint) for indented output.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions()))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object obj = NewInstance(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        /// <summary>
        /// This method is private in this stub, unlike Unity, where FromJsonOverwrite is public, so
        /// a script of the game can't call it here.
        /// </summary>
        static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            try
            {
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                ReadInto(doc.RootElement, objectToOverwrite, 0);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // ---- fields and types

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    yield return f;
                }
        }

        static bool IsScalar(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);

        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        /// <summary>
        /// Unity serializes a nested class or struct only when it carries [Serializable], but this
        /// test does not look for that attribute, so such a type without it is still written and
        /// read here.
        /// </summary>
        static bool IsPlain(Type t) =>
            !t.IsAbstract && !t.IsInterface && !t.IsPointer && !t.IsGenericTypeDefinition
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(object) && !t.IsArray;

        static bool Serializable(Type t)
        {
            if (IsScalar(t)) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && (IsScalar(e) || IsPlain(e));
            return IsPlain(t);
        }

        static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth < MaxDepth)
                foreach (FieldInfo f in Fields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.FieldType, f.GetValue(obj), depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type type, object value, int depth)
        {
            if (type == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (type == typeof(char)) { w.WriteNumberValue((char)value); return; }
            if (type.IsEnum) { WriteInteger(w, Convert.ChangeType(value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture)); return; }
            if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (type == typeof(float)) w.WriteNumberValue((float)value);
                else w.WriteNumberValue(d);
                return;
            }
            if (type == typeof(decimal)) { w.WriteNumberValue((decimal)value); return; }
            if (type.IsPrimitive) { WriteInteger(w, value); return; }
            Type element = ElementType(type);
            if (element != null)
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(w, element, item, depth + 1);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, value ?? NewInstance(type), depth + 1);
        }

        static void WriteInteger(Utf8JsonWriter w, object value)
        {
            if (value is ulong u) w.WriteNumberValue(u);
            else w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }

        // ---- reading (values of the wrong kind are skipped, leaving the field as it was)

        static void ReadInto(JsonElement json, object obj, int depth)
        {
            if (depth >= MaxDepth) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!json.TryGetProperty(f.Name, out JsonElement value)) continue;
                if (TryRead(value, f.FieldType, depth, out object result)) f.SetValue(obj, result);
            }
        }

        static bool TryRead(JsonElement json, Type type, int depth, out object result)
        {
            result = null;
            try
            {
                if (type == typeof(string))
                {
                    if (json.ValueKind == JsonValueKind.String) result = json.GetString();
                    else if (json.ValueKind == JsonValueKind.Number) result = json.GetRawText();
                    return result != null;
                }
                if (type == typeof(bool))
                {
                    if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False) result = json.GetBoolean();
                    else if (json.ValueKind == JsonValueKind.Number) result = json.GetDouble() != 0;
                    return result != null;
                }
                if (type.IsEnum)
                {
                    if (json.ValueKind == JsonValueKind.Number) result = Enum.ToObject(type, json.GetInt64());
                    else if (json.ValueKind == JsonValueKind.String) result = Enum.Parse(type, json.GetString(), true);
                    return result != null;
                }
                if (type.IsPrimitive || type == typeof(decimal))
                {
                    double d;
                    if (json.ValueKind == JsonValueKind.Number) d = json.GetDouble();
                    else if (json.ValueKind == JsonValueKind.String) d = double.Parse(json.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                    else return false;
                    if (type == typeof(float)) result = (float)d;
                    else if (type == typeof(double)) result = d;
                    else if (type == typeof(char)) result = (char)(int)d;
                    else if (type == typeof(long) && json.ValueKind == JsonValueKind.Number && json.TryGetInt64(out long l)) result = l;
                    else if (type == typeof(ulong) && json.ValueKind == JsonValueKind.Number && json.TryGetUInt64(out ulong ul)) result = ul;
                    else result = Convert.ChangeType(Math.Truncate(d), type, CultureInfo.InvariantCulture);
                    return true;
                }
                Type element = ElementType(type);
                if (element != null)
                {
                    if (json.ValueKind != JsonValueKind.Array) return false;
                    var items = new List<object>();
                    foreach (JsonElement item in json.EnumerateArray())
                        items.Add(TryRead(item, element, depth + 1, out object v) ? v : DefaultOf(element));
                    if (type.IsArray)
                    {
                        Array array = Array.CreateInstance(element, items.Count);
                        for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                        result = array;
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(type);
                        foreach (object v in items) list.Add(v);
                        result = list;
                    }
                    return true;
                }
                if (json.ValueKind != JsonValueKind.Object) return false;
                result = NewInstance(type);
                ReadInto(json, result, depth + 1);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentException)
            {
                return false;
            }
        }

        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? "" : NewInstance(t);
    }
}
