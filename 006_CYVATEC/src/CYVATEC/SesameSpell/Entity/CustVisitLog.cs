/*
 * One timestamped text entry; TB_Customer keeps a list of these as a visitor's visit history.
 */
namespace CYVATEC.SesameSpell.Entity
{
   using System;

    #region CustVisitLog

    /// <summary>
    /// CustVisitLog
    /// </summary>
    public partial class CustVisitLog
    {
        public CustVisitLog() { }

        public DateTime Time { get; set; }
        public string Log { get; set; }      
    }
    #endregion CustVisitLog
}
