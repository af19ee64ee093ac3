/*
 * Tracks failed logins for one login name: how many have happened and the date and IP of the
 * latest one.
 */
namespace CYVATEC.SesameSpell.Entity
{
   using System;

    #region LoginLog

    /// <summary>
    /// LoginLog
    /// </summary>
    public partial class LoginLog
    {
        public LoginLog() { }

        public string LoginName { get; set; }
        public DateTime LastFailLoginDate { get; set; }
        public int HasFailLoginNums { get; set; }
        public string LastFailLoginIP { get; set; }    
    }
    #endregion LoginLog
}
