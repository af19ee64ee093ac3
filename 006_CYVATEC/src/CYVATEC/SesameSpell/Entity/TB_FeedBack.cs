/*
 * Feedback submission with a title, a description and a contact email, stored under a JSON-array
 * Id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_FeedBack
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string Title { get; set; }

        public string Desc { get; set; }

        public string Email { get; set; }
    }
}
