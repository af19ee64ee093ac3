/*
 * Code-behind for a Grid-based notification corner view. Its button handler sends the
 * ShowOrHideSmallNotify message with the value false through MessageBase.NotifyObject.
 */
using Drarinia.Client.Common.Base;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// NotifyCornerView.xaml 的交互逻辑
    /// </summary>
    public partial class NotifyCornerView : Grid
    {
        public NotifyCornerView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBase.NotifyObject("ShowOrHideSmallNotify", false);
        }
    }
}
