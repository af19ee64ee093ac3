using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// WPF版的 群聊（RbtUserGroup）
    /// </summary>
    public class TB_IMChatGroup
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 创建人账号Id
        /// </summary>
        public string CreateUser { get; set; }
        /// <summary>
        /// 群成员账号
        /// </summary>
        public string[] GroupUser { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
