/*
 * Named friend group tied to an account id, with its creation date; like the other TB_ records,
 * its Id is handled through ObjectIdConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_FriendGroup
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 分组名
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 关联账号
        /// </summary>
        public string AccountId { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
