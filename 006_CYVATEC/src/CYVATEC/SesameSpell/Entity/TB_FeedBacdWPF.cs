using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// Suggestions shown in the desktop client, ordered by Sort; the class name is spelled as it
    /// stands.
    /// </summary>
    public class TB_FeedBacdWPF
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// wpf建议标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// wpf建议描述
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// wpf建议排序
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// 外部客服图标
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// 账户Id
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 扩充字段1
        /// </summary>
        public string Field1 { get; set; }

        /// <summary>
        /// 扩充字段2
        /// </summary>
        public string Field2 { get; set; }
    }
}
