// Stand-in for the Unity engine: JsonUtility, fields only as Unity serializes them, through Newtonsoft.Json (not the real engine).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Public fields and [SerializeField] non-public fields, base classes included; no properties.
        private class FieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> properties = new List<JsonProperty>();
                HashSet<string> names = new HashSet<string>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // This stub does not check whether the field's type is [Serializable], and
                        // it writes dictionaries as well, while Unity's JsonUtility skips both.
                        bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                        if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || !names.Add(field.Name))
                        {
                            continue;
                        }
                        JsonProperty property = CreateProperty(field, memberSerialization);
                        property.Readable = true;
                        property.Writable = true;
                        properties.Add(property);
                    }
                }
                return properties;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
    }
}
