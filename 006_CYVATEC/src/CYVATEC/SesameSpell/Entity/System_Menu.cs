/*
 * Menu node with code, name, URL, its function list, an integer used for sorting and a flag for
 * whether it is shown as a menu.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class System_Menu
    {
       public string Code { get; set; }

       public string MName { get; set; }

       public string MUrl { get; set; }

       public List<System_Function> Fun { get; set; }

       public int OrderSort { get; set; }

       public bool IsViewMenu { get; set; }

         
    }
}
