/*
 * Shows a folder path next to a browse button. The click handler builds a folder-picker view model
 * and its notification, and puts them in a modal window centred on the owner. It then waits for
 * that window to close. Only a confirmed answer that carries a folder changes anything: the folder
 * is copied into the two-way FolderPath and handed to Command.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.Controls.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Drarinia.Client.Controls.View
{
    /// <summary>
    /// A folder path with a button that lets the user pick another folder in the folder dialog;
    /// the chosen folder goes to FolderPath and to Command.
    /// </summary>
    public partial class SelectFolderView : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so a plain XAML binding writes the picked folder back to its
        /// source without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty FolderPathProperty = DependencyProperty.Register(
            "FolderPath", typeof(string), typeof(SelectFolderView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(SelectFolderView), new PropertyMetadata(null));

        public SelectFolderView()
        {
            InitializeComponent();
        }

        public string FolderPath
        {
            get { return (string)GetValue(FolderPathProperty); }
            set { SetValue(FolderPathProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = new SelectFolderViewModel();
            var notification = new CallBackNotification { Content = viewModel };
            var window = new NoneWindow
            {
                Content = new SelectFolderDetail(),
                DataContext = notification,
                Owner = Window.GetWindow(this),
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // The view model needs the notification to mark the answer confirmed, and the window's
            // Close to end the dialog itself. Both are set before ShowDialog, which blocks until
            // the window closes.
            viewModel.Notification = notification;
            viewModel.FinishInteraction = window.Close;
            window.ShowDialog();
            // A confirmed answer with a null FolderPath leaves both FolderPath and Command
            // untouched.
            if (notification.Confirmed && viewModel.FolderPath != null)
            {
                FolderPath = viewModel.FolderPath;
                Command?.Execute(viewModel.FolderPath);
            }
        }
    }
}
