/*
 * Code-behind for the MainMenuCircle user control; it only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// MainMenuCircle.xaml 的交互逻辑
    /// </summary>
    public partial class MainMenuCircle : UserControl
    {
        public MainMenuCircle()
        {
            InitializeComponent();
        }
    }
}
