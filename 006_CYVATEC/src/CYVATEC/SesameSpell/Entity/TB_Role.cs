/*
 * Role with a name, per-item permission grants, inner and administrator flags, an owning key and
 * an integer LV.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_Role
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string RoleName { get; set; }

        /// <summary>
        /// Uses the same Permissions type as the user models, so each item keeps its own
        /// Since–Expiry window.
        /// </summary>
        public List<Permissions> RolePermission { get; set; }

        /// <summary>
        /// 内部坐席
        /// </summary>
        public bool IsInner { get; set; }

        /// <summary>
        /// 是否是管理员
        /// </summary>
        public bool IsAdministrator { get; set; }

        public string Key { get; set; }

        public int LV { get; set; }
    }

}
