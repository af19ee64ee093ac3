/*
 * Code-behind for a login form panel. It minimizes or exits the app from its buttons and selects
 * the whole password on focus. After the username box loads, it puts the caret at the end of that
 * box after a delay. On Unloaded it hands cleanup to a ViewModelBase instance it owns.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Service;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// LoginRightView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginRightView
    {

        /// <summary>
        /// Created per view. Only its UnLoadedAction is called, when the view unloads.
        /// </summary>
        ViewModelBase Base = new ViewModelBase();
        /// <summary>
        /// Set when the username TextBox loads, and read later by the delayed focus callback.
        /// </summary>
        private TextBox tbUser = null;

        public LoginRightView()
        {
            InitializeComponent();
            this.Loaded += LoginRightView_Loaded;
            this.Unloaded += LoginRightView_Unloaded;

        }

        private void LoginRightView_Unloaded(object sender, RoutedEventArgs e)
        {
            Base.UnLoadedAction();
        }

        private void LoginRightView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void LoginRightView_Loaded1(object sender, RoutedEventArgs e)
        {
        }

        private void UserName_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 窗体最小化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Minimizes the window that hosts this view, leaving it open.
            Window.GetWindow(this).WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pass_GotFocus(object sender, RoutedEventArgs e)
        {
            // The handler assumes it is wired to a PasswordBox. Selecting everything on focus
            // makes typed input replace the previous password.
            PasswordBox pass = sender as PasswordBox;
            pass.SelectAll();
        }

        private void UserName_Loaded(object sender, RoutedEventArgs e)
        {
            this.tbUser = sender as TextBox;
            // The focus work runs after a 0.5 delay passed to PrismAsyncHelper.DelayAction,
            // letting the window finish showing first.
            PrismAsyncHelper.DelayAction(() =>
            {
                // BeginInvoke queues the work on this view's dispatcher at Render priority, so the
                // TextBox is touched on the UI thread.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new System.Action(() =>
                {
                    // Keyboard.Focus sets keyboard focus and Focus sets logical focus. Setting
                    // SelectionStart to the text length places the caret at the end; for example,
                    // "admin" puts it at 5.
                    Keyboard.Focus(tbUser);
                    tbUser.Focus();
                    tbUser.SelectionStart = tbUser.Text.Length;
                }));
            }, 0.5);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 页面呈现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PB1_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 选择聚焦
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserName_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 关闭整个应用程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Ends the entire process immediately, not just this window, using the current
            // ExitCode as the exit code.
            System.Environment.Exit(System.Environment.ExitCode);
        }
    }
}
