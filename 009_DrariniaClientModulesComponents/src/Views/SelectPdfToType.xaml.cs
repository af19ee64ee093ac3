/*
 * Code-behind for a user control whose only logic is a button handler that closes whichever window
 * hosts the control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// SelectPdfToType.xaml 的交互逻辑
    /// </summary>
    public partial class SelectPdfToType : UserControl
    {
        public SelectPdfToType()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
