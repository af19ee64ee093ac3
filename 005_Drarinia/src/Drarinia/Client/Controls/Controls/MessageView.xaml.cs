/*
 * Code-behind for a confirmation dialog view hosted in a window. On load, it copies the OK and
 * Cancel captions from its MessageViewModel data context into two dependency properties. Its
 * buttons close the host window and then run the view model's callbacks. The Closing handler is
 * attached to the host window on load and detached on unload, so both steps rely on
 * Window.GetWindow finding a window. The data context must be a MessageViewModel whenever these
 * handlers run.
 */
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;
using Drarinia.Client.Controls.ViewModel;


namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    /// MessageView.xaml
    /// </summary>
    public partial class MessageView
    {


        /// <summary>
        /// Captions for the two buttons; both stay at their null default until the Loaded handler
        /// fills them from the view model.
        /// </summary>
        public static readonly DependencyProperty CustomEnsureProperty =
        DependencyProperty.Register("CustomEnsure", typeof(string), typeof(MessageView), new PropertyMetadata(null));
        public static readonly DependencyProperty CustomCancelProperty =
        DependencyProperty.Register("CustomCancel", typeof(string), typeof(MessageView), new PropertyMetadata(null));

        bool fromOK = false;
        public MessageView()
        {
            InitializeComponent();
            Loaded += MessageView_Loaded;
           Unloaded += MessageView_Unloaded;
        }

        private void MessageView_Unloaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            window.Closing -= Window_Closing;
        }

        private void MessageView_Loaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            window.Closing += Window_Closing;
            this.CustomEnsure = (this.DataContext as MessageViewModel).OkContent;
            this.CustomCancel = (this.DataContext as MessageViewModel).CancelContent;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void okbtn_Click(object sender, RoutedEventArgs e)
        {

            fromOK = true;
            // The window is closed before Action is invoked, so the callback runs after the dialog
            // has already gone.
            Window.GetWindow(this).Close();
            (this.DataContext as MessageViewModel).Action?.Invoke();
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // When FalseActionWhenClose is true, the window just closes and FalseAction is not
            // invoked; otherwise FalseAction runs after the window closes.
            if((this.DataContext as MessageViewModel).FalseActionWhenClose)
                Window.GetWindow(this).Close();
            else
            {
                Window.GetWindow(this).Close();
                (this.DataContext as MessageViewModel).FalseAction?.Invoke();

            }
        }

        public string CustomEnsure
        {
            get
            {
                return (string)this.GetValue(CustomEnsureProperty);
            }
            set
            {
                this.SetValue(CustomEnsureProperty, value);
            }
        }
        public string CustomCancel
        {
            get
            {
                return (string)this.GetValue(CustomCancelProperty);
            }
            set
            {
                this.SetValue(CustomCancelProperty, value);
            }
        }
    }
}
