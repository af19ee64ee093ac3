/*
 * Knowledge-base entry whose questions and answers are separate string maps, so a key can exist in
 * Qs but be missing from As.
 */
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 知识库
    /// </summary>
    public partial class TB_KB
    { 
       [JsonConverter(typeof(ObjectIdConverter))]
       public JArray Id { get; set; }

       public Dictionary<string, string> Qs { get; set; }

       public Dictionary<string, string> As { get; set; }
        
    }
}
