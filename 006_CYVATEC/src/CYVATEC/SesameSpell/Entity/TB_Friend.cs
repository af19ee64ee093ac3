/*
 * One account's friend list: the account and its Friends entries, each with a time, remark name
 * and group.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_Friend
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        public string Account { get; set; }
        public List<Friends> Friends { get; set; }
    }
}
