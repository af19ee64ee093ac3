using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// A message left by a visitor when no agent answered.
    /// </summary>
    public class TB_LeaveMsg
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 访客名称
        /// </summary>
        public string Visitor { get; set; }

        /// <summary>
        /// 留言名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 留言人的电话
        /// </summary>
        public string Tel { get; set; }

        /// <summary>
        /// Im软件
        /// </summary>
        public Dictionary<string, string> IMs { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 留言
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 企业标识Key
        /// </summary>
        public string AppKey { get; set; }

        /// <summary>
        /// 访客的ip
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 访客使用的语言
        /// </summary>
        public string Language { get; set; }
    }

    
}
