/*
 * Code-behind for a user control that, once its OK button has loaded, forces a fresh layout and
 * render pass and then moves keyboard focus to the oldPass field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Drarinia.Client.Modules.Components.Views
{
    public partial class Password : UserControl
    {
        public Password()
        {
            InitializeComponent();
        }

        private void okBtn_Loaded(object sender, RoutedEventArgs e)
        {
    
            this.InvalidateMeasure();
            this.InvalidateArrange();
            this.InvalidateVisual();
            // Focus is queued at Render priority rather than set inside the Loaded handler, so it
            // runs on a later dispatcher pass after the invalidations above.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
            {
                System.Windows.Input.Keyboard.Focus(oldPass); oldPass.Focus();
            }));

        }
    }
}
