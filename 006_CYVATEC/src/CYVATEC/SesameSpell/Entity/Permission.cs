/*
 * Permission is a key/name pair; Permissions groups several of them for one item URL and bounds
 * them with a Since–Expiry window.
 */
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class Permission
    {
        public string Key { get; set; }

        public string Name { get; set; }
    }

    public class Permissions
    {
        public string ItemURL { get; set; }
         
        public System.DateTime Since { get; set; }
         
        public System.DateTime Expiry { get; set; }

        public List<Permission> ItemPermission { get; set; } 
    }    
}
