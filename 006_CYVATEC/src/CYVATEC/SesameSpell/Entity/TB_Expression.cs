using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// A phrase in several languages; Matrix maps a language code to a segment.
    /// </summary>
    public class TB_Expression
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 已针对 专家句库 优化
        /// 2017年12月29日
        /// 表达式集合
        /// </summary>
        public Dictionary<string,TSeg> Matrix { get; set; }

        /// <summary>
        /// Ties the phrase to an account and an app key.
        /// </summary>
        public string AccountId { get; set; }

        public string AppKey { get; set; }

        /// <summary>
        /// 是否是内置的
        /// </summary>
        public bool IsInner { get; set; }

        /// <summary>
        /// 表达式类型
        /// </summary>
        public Dictionary<string, string> Type { get; set; }

        /// <summary>
        /// 命中次数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 标识
        /// </summary>
        public List<string> Identity { get; set; }
    } 
}
