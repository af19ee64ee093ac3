using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// Reads a stored object id, whatever its JSON form, into a JArray (an id that is not an
    /// array becomes its only element) and writes a one-element array back as that element.
    /// </summary>
    public class ObjectIdConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(JArray);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null)
                return null;
            return token as JArray ?? new JArray(token);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var ids = (JArray)value;
            (ids.Count == 1 ? ids[0] : ids).WriteTo(writer);
        }
    }
}
