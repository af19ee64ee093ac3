/*
 * Snapshot of a logged-in user: server, type, group, status, role and department, plus the keys
 * the user belongs to and per-item permission grants.
 */
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class LoginUserInfo
    {
        public string ServerId { get; set; }
        public int userType { get; set; }
        public string CustomerType { get; set; }
        public string userName { get; set; }
        public string userGroup { get; set; }
        public bool IsActived { get; set; }
        public int status { get; set; }
        public string[] BelongKeys { get; set; }
        /// <summary>
        /// Each grant carries its own Since and Expiry, separate from any account-level dates.
        /// </summary>
        public List<Permissions> Permissions { get; set; }
        public string Role { get; set; }
        public string Department { get; set; }
        public bool IsDepManger { get; set; }
    }
}
