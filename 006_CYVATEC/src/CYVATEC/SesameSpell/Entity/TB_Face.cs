using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 表情集合
    /// </summary>
    public class TB_Face
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 表情关键字1
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 表情关键字2
        /// </summary>
        public string RemarkCode { get; set; }

        /// <summary>
        /// apng链接地址
        /// </summary>
        public string Url { get; set; }
    }
}
