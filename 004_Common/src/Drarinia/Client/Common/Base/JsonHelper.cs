/*
 * Thin wrappers over Newtonsoft.Json's default settings; DeserializeJsonToList expects a JSON
 * array and gives null for the text "null".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Drarinia.Client.Common.Base
{
    public static class JsonHelper
    {
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static List<T> DeserializeJsonToList<T>(string json)
        {
            return JsonConvert.DeserializeObject<List<T>>(json);
        }
    }
}
