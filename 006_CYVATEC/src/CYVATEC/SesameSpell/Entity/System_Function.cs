/*
 * A code paired with a name; System_Menu holds a list of these.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    public class System_Function
    {
         
        public string Code { get; set; }

        public string FName { get; set; }
    }
}
