// Stand-in for Unity's UnityEngine.JsonUtility (engine stand-in): JSON of the public and [SerializeField]
// fields (not properties) of [Serializable] classes and structs, with arrays, List<T>, enums as numbers.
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
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
                }
            }
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray && t.GetArrayRank() == 1 || IsList(t))
                return true;
            if (typeof(Object).IsAssignableFrom(t) || t == typeof(object))
                return false;
            if (t.IsGenericType || t.IsAbstract || t.IsInterface)
                return false;
            return t.IsSerializable || t.IsValueType && t.Assembly == typeof(Object).Assembly;
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteObject(w, obj, obj.GetType(), 0);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            if (depth < 10)
            {
                foreach (FieldInfo f in Fields(type))
                {
                    if (!Supported(f.FieldType))
                        continue;
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string))
                w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool))
                w.WriteBooleanValue((bool)v);
            else if (t.IsEnum)
                w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float))
                w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double))
                w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char))
                w.WriteNumberValue((char)v);
            else if (t.IsPrimitive)
                w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray || IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null && Supported(et))
                {
                    foreach (object item in (IEnumerable)v)
                        WriteValue(w, item, et, depth + 1);
                }
                w.WriteEndArray();
            }
            else
            {
                if (v == null)
                    v = New(t);
                WriteObject(w, v, t, depth);
            }
        }

        static object New(Type t)
        {
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            // New builds any type here, including MonoBehaviour and ScriptableObject subclasses,
            // while Unity's FromJson throws an ArgumentException for those types and requires
            // FromJsonOverwrite on an existing instance.
            object obj = New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        /// <summary>
        /// Unity's JsonUtility exposes FromJsonOverwrite as a public method, but here it is
        /// private, so callers of this stub can only use FromJson.
        /// </summary>
        static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                Fill(objectToOverwrite, doc.RootElement);
            }
        }

        static void Fill(object obj, JsonElement e)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!Supported(f.FieldType) || !e.TryGetProperty(f.Name, out JsonElement v))
                    continue;
                if (Read(v, f.FieldType, f.GetValue(obj), out object r))
                    f.SetValue(obj, r);
            }
        }

        static bool Read(JsonElement v, Type t, object current, out object result)
        {
            result = null;
            try
            {
                if (t == typeof(string))
                {
                    result = v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText();
                    return true;
                }
                if (t == typeof(bool))
                {
                    if (v.ValueKind != JsonValueKind.True && v.ValueKind != JsonValueKind.False)
                        return false;
                    result = v.GetBoolean();
                    return true;
                }
                if (t.IsEnum)
                {
                    if (v.ValueKind == JsonValueKind.Number)
                        result = Enum.ToObject(t, v.GetInt64());
                    else if (v.ValueKind == JsonValueKind.String)
                        result = Enum.Parse(t, v.GetString(), true);
                    else
                        return false;
                    return true;
                }
                if (t.IsPrimitive)
                {
                    string text = v.ValueKind == JsonValueKind.Number ? v.GetRawText() : v.ValueKind == JsonValueKind.String ? v.GetString() : null;
                    if (text == null)
                        return false;
                    result = t == typeof(char) ? (object)(char)int.Parse(text) :
                        Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                    return true;
                }
                if (t.IsArray || IsList(t))
                {
                    if (v.ValueKind != JsonValueKind.Array)
                        return false;
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                    foreach (JsonElement item in v.EnumerateArray())
                        list.Add(Read(item, et, null, out object ev) ? ev : (et.IsValueType ? Activator.CreateInstance(et) : null));
                    if (IsList(t))
                    {
                        result = list;
                        return true;
                    }
                    Array arr = Array.CreateInstance(et, list.Count);
                    list.CopyTo(arr, 0);
                    result = arr;
                    return true;
                }
                if (v.ValueKind != JsonValueKind.Object)
                    return false;
                object o = current ?? New(t);
                Fill(o, v);
                result = o;
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException || ex is ArgumentException)
            {
                return false;
            }
        }
    }
}
