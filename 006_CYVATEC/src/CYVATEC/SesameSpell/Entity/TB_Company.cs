using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 企业信息
    /// </summary>
    public class TB_Company
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 企业所属行业
        /// </summary>
        public string IndustryId { get; set; }

        /// <summary>
        /// 企业规模
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// 企业社会信用码
        /// </summary>
        public string LicNum { get; set; }

        /// <summary>
        /// 营业执照副本影印件
        /// </summary>
        public string LicPic { get; set; }

        /// <summary>
        /// 企业认证审核 0,未认证 1,审核中 2,已拒绝 3,已通过
        /// </summary>
        public int IsAllow { get; set; }

        /// <summary>
        /// 购买软件账号Id
        /// </summary>
        public string AccountId { get; set; }
        
        /// <summary>
        /// 企业联系人信息
        /// </summary>
        public ContactInfo ContactInfo { get; set; }
    }
}
