/*
 * Role record holding a role id, name, type, address, system name, the function names shown on
 * pages, and Codes, a list of maps from string to string arrays.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class Role_Lower
    {

        /// <summary>
        /// Id is read and written through ObjectIdConverter instead of as a plain array.
        /// </summary>
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string RoleId { get; set; }

        public List<Dictionary<string, string[]>> Codes { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }

        public string Address { get; set; }

        public string SystemName { get; set; }

        public string[] NameFunction { get; set; } // 页面展示的功能
    }
}
