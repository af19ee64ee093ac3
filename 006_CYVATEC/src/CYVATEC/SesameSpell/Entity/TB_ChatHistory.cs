using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{ 
    /// <summary>
    /// 聊天记录
    /// </summary>
    public class TB_ChatHistory
    {
        /// <summary>
        /// One chat session between a visitor and the agents, with all its messages.
        /// </summary>
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; } 

        /// <summary>
        /// 请求方
        /// </summary>
        public string Visitor { get; set; }

        /// <summary>
        /// 回应方
        /// </summary>
        public string[] Agents { get; set; }

        /// <summary>
        /// 信息
        /// </summary>
        public List<Message> Msgs { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Since { get; set; }

        /// <summary>
        /// 关联的登录名
        /// </summary>
        public string[] AccountIds { get; set; }

        /// <summary>
        /// 关联的cookie
        /// </summary>
        public string CookiesId { get; set; }

        /// <summary>
        /// 访客所在位置
        /// </summary>
        public string VisitorLocation { get; set; }

        /// <summary>
        /// 访客拥有哪些群组
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// 当前会话中的服务人员坐席
        /// </summary>
        public string[] CurrentAgent { get; set; }

        /// <summary>
        /// 当前会话中的服务人员人工翻译
        /// </summary>
        public string[] CurrentPE { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        public string[] Language { get; set; }

        /// <summary>
        /// 企业Id
        /// </summary>
        public string CurrentCompany { get; set; }
    }
}
