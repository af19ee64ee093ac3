/*
 * Outgoing mail account settings: address, password, host, type, port and SSL flag, plus send and
 * total counters, a failure flag and a default flag.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_MailClass
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string mailaddr { get; set; }

        public string mailpwd { get; set; }

        public string mailhost { get; set; }

        public string mailtype { get; set; }

        public int sendCount { get; set; }

        public bool IsFail { get; set; }

        public int totalCount { get; set; }

        public bool IsDefault { get; set; }

        public bool IsSSL { get; set; }

        public int Port { get; set; }
    }
}
