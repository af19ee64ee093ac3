/*
 * Holds an account's totals and validity window: agent and dialog counts, a start and expiry time,
 * and role ids kept as both an array and a list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations; 

namespace CYVATEC.SesameSpell.Entity
{
    public class AccountInfo
    {
       

        /// <summary>
        /// Model validation rejects a null, empty or whitespace-only SetId and shows this Chinese
        /// message.
        /// </summary>
        [Required(ErrorMessage = "请输入帐号")]
        public string SetId { get; set; }
       
        public int AgentsNum { get; set; }

        public DateTime Since { get; set; }

        public DateTime Expiry { get; set; }
       
        public int DialogsNum { get; set; }
         
        public string[] RoleIds { get; set; }

        public List<string> RoleIds2 { get; set; }
    }
}
