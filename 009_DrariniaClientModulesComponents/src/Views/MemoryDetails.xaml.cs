/*
 * Code-behind for the memory details view. It keeps two kinds of text boxes in step with an
 * MFModel: one shows Source and the other shows Target. When a box loads, it subscribes to
 * visibility changes. Each time the box becomes visible, its text is reloaded from the model, and
 * the box takes focus with the caret at the end.
 */
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Modules.Components.ViewModels;
using Drarinia.Client.Service.LocalService;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// MemoryDetails.xaml 的交互逻辑
    /// </summary>
    public partial class MemoryDetails : UserControl
    {
        public MemoryDetails()
        {
            InitializeComponent();
            this.Loaded += MemoryDetails_Loaded;
        }

        private void MemoryDetails_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void MSTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // The handler is removed on Unloaded so the box stops reacting while it is out of the
            // tree; each later Loaded adds it again.
            tb.IsVisibleChanged += MemoryAndFile_IsVisibleChanged;
            tb.Unloaded += (s, ee) =>
            {
                tb.IsVisibleChanged -= MemoryAndFile_IsVisibleChanged;
            };
        }

        private void MTTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            tb.IsVisibleChanged += MemoryAndFile_IsVisibleChanged2;
            tb.Unloaded += (s, ee) =>
            {
                tb.IsVisibleChanged -= MemoryAndFile_IsVisibleChanged2;
            };
        }

        private void MemoryAndFile_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Only a box that is turning visible with an MFModel context is handled. After the
                // 0.1 delay given to DelayAction, its text is overwritten with Source, so unsaved
                // edits from an earlier showing are dropped. The caret is then placed at the end
                // of the text.
                if ((sender as TextBox).DataContext is MFModel)
                    PrismAsyncHelper.DelayAction(() =>
                    {
                        (sender as TextBox).Text = ((sender as TextBox).DataContext as MFModel).Source;
                        (sender as TextBox).Focus();
                        (sender as TextBox).SelectionStart = (sender as TextBox).Text.Length;
                    }, 0.1);
            }
        }

        private void MemoryAndFile_IsVisibleChanged2(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Works the same way as the Source handler, but reloads Target.
                if ((sender as TextBox).DataContext is MFModel)
                    PrismAsyncHelper.DelayAction(() =>
                    {
                        (sender as TextBox).Text = ((sender as TextBox).DataContext as MFModel).Target;
                        (sender as TextBox).Focus();
                        (sender as TextBox).SelectionStart = (sender as TextBox).Text.Length;
                    }, 0.1);
            }
        }
    }
}
