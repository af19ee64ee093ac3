/*
 * Grid-based control whose content is built from its XAML markup when constructed.
 */
using System.Windows.Controls;

namespace Drarinia.Client.Controls.Controls.AdornerControls
{
    public partial class Snow : Grid
    {
        public Snow()
        {
            this.InitializeComponent();
        }
    }
}
