/*
 * Code-behind for the NotifyListView user control; it only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// NotifyListView.xaml 的交互逻辑
    /// </summary>
    public partial class NotifyListView : UserControl
    {
        public NotifyListView()
        {
            InitializeComponent();
        }
    }
}
