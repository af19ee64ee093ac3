using Drarinia.Client.Controls.Base;
using Drarinia.Client.EntityModels.Enums;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    /// <summary>
    /// A decoration the user can show over the menu.
    /// </summary>
    public class AttchedModel
    {
        public string Name { get; set; }

        public AttchedType AttchedType { get; set; }
    }

    /// <summary>
    /// The state of the basic settings page.
    /// </summary>
    public class BasicSetUIModel : UIModel
    {
    }

    /// <summary>
    /// The state of the appearance settings page.
    /// </summary>
    public class SensiorSetUIModel : UIModel
    {
    }
}
