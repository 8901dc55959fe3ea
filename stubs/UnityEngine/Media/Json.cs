// Stand-in for Unity's engine (JsonUtility): written from the project's callers, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Maps JSON onto the fields Unity serializes (public and [SerializeField], of serializable
    /// types) by exact name. Keys without a field are ignored; fields without a key keep the values
    /// the type's constructor gave them. Nested objects, arrays and List&lt;T&gt; of serializable
    /// classes are filled the same way.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            JsonDocument document;
            try { document = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // Unity throws an ArgumentException when T derives from UnityEngine.Object, such
                // as a MonoBehaviour. This stub makes no such check and builds T with
                // Activator.CreateInstance, which also runs a non-public parameterless
                // constructor.
                object target = Activator.CreateInstance(typeof(T), true);
                Fill(target, document.RootElement);
                return (T)target;
            }
        }

        static void Fill(object target, JsonElement json)
        {
            FieldInfo[] fields = Serialization.SerializedFields(target.GetType());
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo field = Array.Find(fields, f => f.Name == property.Name);
                if (field != null && TryRead(property.Value, field.FieldType, out object value)) field.SetValue(target, value);
            }
        }

        /// <summary>Converts a JSON value to a field's type; false when it does not fit (the field is left alone).</summary>
        static bool TryRead(JsonElement json, Type type, out object value)
        {
            value = null;
            if (typeof(Object).IsAssignableFrom(type)) return false;
            if (type == typeof(string))
            {
                if (json.ValueKind == JsonValueKind.String) value = json.GetString();
                else if (json.ValueKind == JsonValueKind.Number) value = json.GetRawText();
                else return json.ValueKind == JsonValueKind.Null;
                return true;
            }
            if (json.ValueKind == JsonValueKind.Null) return false;
            if (type == typeof(bool))
            {
                if (json.ValueKind != JsonValueKind.True && json.ValueKind != JsonValueKind.False) return false;
                value = json.GetBoolean();
                return true;
            }
            if (type.IsEnum || (type.IsPrimitive && type != typeof(char) && type != typeof(IntPtr) && type != typeof(UIntPtr)))
            {
                if (json.ValueKind != JsonValueKind.Number) return false;
                try
                {
                    if (type.IsEnum) value = Enum.ToObject(type, json.TryGetInt64(out long e) ? e : (long)json.GetDouble());
                    else if (type == typeof(float) || type == typeof(double)) value = Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
                    else value = Convert.ChangeType(json.TryGetInt64(out long n) ? n : (long)json.GetDouble(), type, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (OverflowException) { return false; }
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (json.ValueKind != JsonValueKind.Array) return false;
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in json.EnumerateArray())
                    items.Add(TryRead(item, element, out object itemValue) ? itemValue : (element.IsValueType ? Activator.CreateInstance(element) : null));
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    value = array;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object item in items) list.Add(item);
                    value = list;
                }
                return true;
            }
            if (json.ValueKind != JsonValueKind.Object) return false;
            object nested = Activator.CreateInstance(type, true);
            Fill(nested, json);
            value = nested;
            return true;
        }
    }
}
