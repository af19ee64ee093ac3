/*
 * Stored menu item with a name, URL, display flag and the key/name permissions it offers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_Item
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string ItemName { get; set; }

        public List<Permission> ItemPermission { get; set; }

        public bool IsDisplay { get; set; }

        public string URL { get; set; }
    }
}
