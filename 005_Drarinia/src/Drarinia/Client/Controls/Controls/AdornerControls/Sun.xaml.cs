/*
 * Grid subclass that loads its layout from its XAML markup when constructed.
 */
using System.Windows.Controls;

namespace Drarinia.Client.Controls.Controls.AdornerControls
{
    public partial class Sun : Grid
    {
        public Sun()
        {
            this.InitializeComponent();
        }
    }
}
