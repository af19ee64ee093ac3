using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System; 

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 账户名称
    /// </summary>
    public class TB_Account
    {

        /// <summary>
        /// ObjectIdConverter maps the database object id to and from this JArray.
        /// </summary>
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; } 

        public string Email { get; set; }

        /// <summary>
        /// Serialized along with the other fields whenever this object is serialized.
        /// </summary>
        public string Pw { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// 服务器功能权限
        /// </summary>
        public SSInfo SS { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 听服务-权限
        /// </summary>
        public SLInfo SL { get; set; }

        /// <summary>
        /// 说服务-权限
        /// </summary>
        public SOInfo SO { get; set; }

        /// <summary>
        /// 姓
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// 身份证
        /// </summary>
        public string IDNo { get; set; }

        /// <summary>
        /// 点券
        /// </summary>
        public double Credits{ get; set; }

        /// <summary>
        /// 注册时间
        /// </summary>
        public System.DateTime CreatDate{ get; set; }

        /// <summary>
        /// An external open id linked to the account.
        /// </summary>
        public string OpenId { get; set; }

        /// <summary>
        /// 所属群组
        /// </summary>
        public string Gid { get; set; }

        /// <summary>
        /// Saler and dealer ids for the account.
        /// </summary>
        public string SalerId { get; set; }

        public string DealerId { get; set; }
        
    }
}
