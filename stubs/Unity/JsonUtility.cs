// Stand-in for the Unity engine: JsonUtility, handing on to System.Text.Json with fields (public
// fields and [SerializeField] ones; no properties, nothing [NonSerialized]).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Plain = Make(false);
        private static readonly JsonSerializerOptions Pretty = Make(true);

        private static JsonSerializerOptions Make(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                TypeInfoResolver = resolver
            };
        }

        // Keeps what Unity serializes: public fields and [SerializeField] fields, not [NonSerialized].
        private static void FieldsOnly(JsonTypeInfo info)
        {
            // Only object-kind types are filtered, so dictionaries go to System.Text.Json
            // untouched and are written and read here, whereas Unity's JsonUtility leaves them
            // out; nested classes also need no [Serializable] here, unlike in Unity.
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                FieldInfo f = info.Properties[i].AttributeProvider as FieldInfo;
                if (f == null || Cloner.NotSerialized(f))
                {
                    info.Properties.RemoveAt(i);
                }
            }
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<SerializeField>() == null || Cloner.NotSerialized(f))
                    {
                        continue;
                    }
                    FieldInfo field = f;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
            }
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Plain);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        /// Throws ArgumentException when the text is not JSON of that shape.
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            try
            {
                return JsonSerializer.Deserialize(json, type, Plain);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }
}
