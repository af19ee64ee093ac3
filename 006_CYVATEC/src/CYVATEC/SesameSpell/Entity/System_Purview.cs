using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 权限: function codes grouped per key, as a role carries them.
    /// </summary>
    public class System_Purview
    {
        public List<Dictionary<string, string[]>> Codes { get; set; }

        public string Name { get; set; }

        public int Type { get; set; }

        public string Address { get; set; }
    }
}
