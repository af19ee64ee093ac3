/*
 * One friend entry with its creation time, remark name and group name; TB_Friend holds these.
 */
using System;

namespace CYVATEC.SesameSpell.Entity
{
    public class Friends
    {
        public string Friend { get; set; }

        public DateTime CreateTime { get; set; }

        public string RemarkName { get; set; }

        public string GroupName { get; set; }
    }
}
