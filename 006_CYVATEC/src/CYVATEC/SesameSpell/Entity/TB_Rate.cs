using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 诚意币
    /// </summary>
    public class TB_Rate
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 诚意币数量
        /// </summary>
        public int Sesame { get; set; }    

        /// <summary>
        /// 名
        /// </summary>
        public string Name { get; set; }       
    }
}
