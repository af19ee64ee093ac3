/*
 * Memory entry: a string-to-string Matrix under an owning Key, with flags for whether it is
 * approved and whether it appears in quick chat.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{   
    /// <summary>
    /// 记忆库
    /// </summary>
    public class TB_Memory
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public Dictionary<string, string> Matrix { get; set; }

        public string Key { get; set; }

        /// <summary>
        /// 是否批准
        /// </summary>
        public bool Approve { get; set; }

        /// <summary>
        /// 是否出现在快捷聊天中
        /// </summary>
        public bool IsChat { get; set; }
    }

}
