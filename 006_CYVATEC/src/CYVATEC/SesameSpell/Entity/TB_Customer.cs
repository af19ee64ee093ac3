using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 访客
    /// </summary>
    public class TB_Customer
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 访客渠道
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// 所在地区
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// 所属公司
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// 所属行业
        /// </summary>
        public string IndustryId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 到访记录
        /// </summary>
        public List<CustVisitLog> VisitLogs { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// Who created the record.
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public ContactInfo ContactInfo { get; set; }

        /// <summary>
        /// 浏览器Cookie唯一标识
        /// </summary>
        public string CookiesId { get; set; }

        /// <summary>
        /// 所属企业密钥
        /// </summary>
        public string Key { get; set; }
    }
}
