using System.Windows.Controls;

namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    /// One section of a PanelBar.
    /// </summary>
    public class CustomExpander : Expander
    {
    }
}
