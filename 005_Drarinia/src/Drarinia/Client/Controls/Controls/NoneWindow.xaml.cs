/*
 * Code-behind for a plain Window whose content and look come from its XAML.
 */
using System.Windows;

namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    ///     NoneWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NoneWindow : Window
    {
        public NoneWindow()
        {
            InitializeComponent();
        }
    }
}
