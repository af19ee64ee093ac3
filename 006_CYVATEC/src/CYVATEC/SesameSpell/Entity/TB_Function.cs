/*
 * Stored function record: a name and a code under a JSON-array Id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_Function
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        
    }
}
