/*
 * Per-account settings that TB_Account stores as SL: login and use flags, owning keys, role ids, a
 * Since–Expiry window, app type, unit price, group, allowed language codes and sub-account count.
 */
using System;

namespace CYVATEC.SesameSpell.Entity
{
    public class SLInfo
    {
        public string UserName { get; set; }

        public bool IsLogged { get; set; }

        public bool IsUsed { get; set; }

        public string[] BelongKeys { get; set; } //坐席所属Key

        public string Key { get; set; }        

        public string[] RoleIds { get; set; }
         
        public DateTime Since { get; set; }
         
        public DateTime Expiry { get; set; }

        /// <summary>
        /// 应用类型
        /// </summary>
        public int AppType { get; set; }

        /// <summary>
        /// Unitprice is an int, so it holds no fractional part.
        /// </summary>
        public int Unitprice { get; set; } 

        public string Group { get; set; }

        public string[] LangCodes { get; set; }

        public int SubAccountNum { get; set; }


    }
}
