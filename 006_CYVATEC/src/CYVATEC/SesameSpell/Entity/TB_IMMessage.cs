/*
 * Stored instant message from a sender to recipients, with source text and language, a target
 * code, translations in Matrix, a read status, a sort string, a subclass and the users who were
 * offline. Status uses 1 for read and 2 for unread, so a new instance left at the default 0 is
 * neither.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_IMMessage
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
         
        /// <summary>
        /// Shares the MseesageMatrix type with Message.
        /// </summary>
        public List<MseesageMatrix> Matrix { get; set; }

        public string SenderId { get; set; }

        public string RecipientsId { get; set; }

        public string SrcLangCode { get; set; }

        public string SrcLangTxt { get; set; }

        public string TgtLangCode { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// 1已读  2未读
        /// </summary>
        public int Status { get; set; }

        public string Group { get; set; }

        public string Sender { get; set; }

        public string Recipients { get; set; }

        /// <summary>
        /// A string, so ordering by it compares text, not numbers.
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// 0、普通
        /// </summary>
        public int Subclass { get; set; }

        /// <summary>
        /// 离线的坐席
        /// </summary>
        public string[] OfflineUser { get; set; }
    }


}
