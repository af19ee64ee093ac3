/*
 * Stored configuration holding the QQ numbers enabled for the client and the key that lets clients
 * take part in connect and session-end reporting.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_BaoConfig
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 客户端启用的QQ
        /// </summary>
        public string[] QQ { get; set; }

        /// <summary>
        /// 开启参与报接通/报会话结束从客户端参与的密钥
        /// </summary>
        public string SesameKey { get; set; }
    }
}
