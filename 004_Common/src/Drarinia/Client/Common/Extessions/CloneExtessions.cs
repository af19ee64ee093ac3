using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace System.Linq
{
    /// <summary>
    /// Detached deep copies of data objects, made by a JSON round trip of the properties that can
    /// be set. Actions and commands are behaviour, not data, and are not copied.
    /// </summary>
    public static class CloneExtessions
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new DataResolver()
        };

        public static T Clone<T>(this T source)
        {
            return source == null ? default(T) : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, typeof(T), Settings), Settings);
        }

        public static T DeepCopy<T>(this T source)
        {
            return source.Clone();
        }

        private class DataResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (!property.Writable || typeof(Delegate).IsAssignableFrom(property.PropertyType) || typeof(Windows.Input.ICommand).IsAssignableFrom(property.PropertyType))
                    property.Ignored = true;
                return property;
            }
        }
    }
}
