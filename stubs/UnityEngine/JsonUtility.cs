// Stand-in for Unity's UnityEngine.JsonUtility (the engine can't be had here): public fields, arrays, lists.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                // Unity accepts only a class or struct at the top level, while this writes any
                // type, so a bare array or number becomes a JSON array or number.
                Write(writer, obj, obj.GetType());
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            return (T)Read(JsonNode.Parse(json), typeof(T));
        }

        static FieldInfo[] Fields(Type type)
        {
            // Private fields marked SerializeField are left out here, though Unity serializes
            // them; properties are skipped in both.
            return Array.FindAll(type.GetFields(BindingFlags.Public | BindingFlags.Instance), f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)));
        }

        static Type ItemType(Type type) => type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];

        static void Write(Utf8JsonWriter writer, object value, Type type)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type.IsPrimitive || type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (var item in (IList)value)
                    {
                        Write(writer, item, ItemType(type));
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                // As in Unity, a null nested object is written with its default fields.
                value = value ?? Activator.CreateInstance(type);
                writer.WriteStartObject();
                foreach (var field in Fields(type))
                {
                    writer.WritePropertyName(field.Name);
                    Write(writer, field.GetValue(value), field.FieldType);
                }
                writer.WriteEndObject();
            }
        }

        static object Read(JsonNode node, Type type)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return node.GetValue<string>();
            }
            if (type == typeof(bool))
            {
                return node.GetValue<bool>();
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<long>());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<decimal>(), type, CultureInfo.InvariantCulture);
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var items = node.AsArray();
                var list = type.IsArray ? Array.CreateInstance(ItemType(type), items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    var item = Read(items[i], ItemType(type));
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            var obj = Activator.CreateInstance(type);
            var members = node.AsObject();
            foreach (var field in Fields(type))
            {
                if (members.TryGetPropertyValue(field.Name, out var child))
                {
                    field.SetValue(obj, Read(child, field.FieldType));
                }
            }
            return obj;
        }
    }
}
