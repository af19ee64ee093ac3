/*
 * Code-behind that only builds the view's XAML-defined content; it adds no handlers or state.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Service;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// LoginConnectingView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginConnectingView
    {
        public LoginConnectingView()
        {
            InitializeComponent();
        }
    }
}
