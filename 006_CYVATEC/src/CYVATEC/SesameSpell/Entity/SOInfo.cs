/*
 * Allowance record that TB_Account stores as SO: a use flag, available number and words, a
 * Since–Expiry window and a free flag.
 */
using System;

namespace CYVATEC.SesameSpell.Entity
{
    public class SOInfo
    {
        public bool IsUsed { get; set; }
         
        public Int32 AvailableNumber { get; set; }

        public Int32 AvailableWords { get; set; }

        public DateTime Since { get; set; }

        public DateTime Expiry { get; set; }

        public bool IsFree { get; set; }
    }
}
