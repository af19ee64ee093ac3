/*
 * Code-behind for the AddColor view, which only loads its XAML layout with no further logic.
 */
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// AddColor.xaml 的交互逻辑
    /// </summary>
    public partial class AddColor : UserControl
    {
        public AddColor()
        {
            this.InitializeComponent();
        }
    }
}
