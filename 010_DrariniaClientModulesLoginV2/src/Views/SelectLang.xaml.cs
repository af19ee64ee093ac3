/*
 * Code-behind for the SelectLang user control; it only runs InitializeComponent to load its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// SelectLang.xaml 的交互逻辑
    /// </summary>
    public partial class SelectLang : UserControl
    {
        public SelectLang()
        {
            InitializeComponent();
        }
    }
}
