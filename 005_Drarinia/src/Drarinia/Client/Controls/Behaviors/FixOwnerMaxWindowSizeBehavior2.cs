/*
 * Sizes the attached element so that, while its owner window is maximized, it stays clear of the
 * taskbar, and puts its own layout back when the window leaves that state. OnAttached looks up the
 * owner window once and waits for its Loaded event. OwnerWindow_Loaded then applies the layout
 * once and subscribes to StateChanged, so each later state change reruns the same handler. A top
 * or bottom taskbar shortens the element's height, a right taskbar shortens its width and pins it
 * left, and any other location shortens the width and pins it right.
 */
namespace Drarinia.Client.Controls.Behaviors
{
    using Drarinia.Client.Common.Base;
    using System;
    using System.Windows;
    using System.Windows.Interactivity;
    using Microsoft.Win32;
    using Drarinia.Client.Basic;
    public class FixOwnerMaxWindowSizeBehavior2 : Behavior<FrameworkElement>
    {

        private Window ownerWindow;
        /// <summary>
        /// Taskbar size as reported by TaskBarHelper, read again on every state change.
        /// </summary>
        private System.Drawing.Size TaskbarSize;

        protected override void OnAttached()
        {
            base.OnAttached();
            TaskBarLocation taskBarLocation = TaskBarHelper.GetTaskBarLocation();
            ownerWindow = Window.GetWindow(AssociatedObject);
            ownerWindow.Loaded += OwnerWindow_Loaded;
        }
        private void OwnerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Called directly with null arguments so that a window that opens already maximized
            // gets the layout at once; the handler reads neither argument. Doing this only after
            // Loaded means the owner's ActualHeight and ActualWidth already have values when first
            // used.
            OwnerWindow_StateChanged(null, null);
            ownerWindow.StateChanged += OwnerWindow_StateChanged;
        }

        private void OwnerWindow_StateChanged(object sender, EventArgs e)
        {
            TaskBarLocation taskBarLocation = TaskBarHelper.GetTaskBarLocation();
            // Location and size are both read fresh on each call, so a taskbar that moved takes
            // effect at the next state change.
            TaskbarSize = TaskBarHelper.getCurTaskbarSize();
            if (taskBarLocation == TaskBarLocation.Top)
            {
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    AssociatedObject.VerticalAlignment = VerticalAlignment.Bottom;
                    // With a top taskbar, the element keeps to the bottom and loses the taskbar
                    // height. For example, 1080 minus a 40 pixel bar gives 1040.
                    AssociatedObject.Height = (ownerWindow.ActualHeight) - TaskbarSize.Height;
                }
                else
                {
                    // Leaving maximized drops the height and alignment set while maximized.
                    AssociatedObject.Margin = new Thickness(0);
                    AssociatedObject.ClearValue(FrameworkElement.HeightProperty);
                    AssociatedObject.ClearValue(FrameworkElement.VerticalAlignmentProperty);
                }
            }
            else if (taskBarLocation == TaskBarLocation.Bottom)
            {
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    // A bottom taskbar keeps the element pinned to the top; for example, a 1080
                    // high window with a 48 high bar gives 1032.
                    AssociatedObject.VerticalAlignment = VerticalAlignment.Top;
                    AssociatedObject.Height = (ownerWindow.ActualHeight - TaskbarSize.Height);
                }
                else
                {
                    AssociatedObject.Margin = new Thickness(0);
                    AssociatedObject.ClearValue(FrameworkElement.HeightProperty);
                    AssociatedObject.ClearValue(FrameworkElement.VerticalAlignmentProperty);
                }
            }
            else if (taskBarLocation == TaskBarLocation.Right)
            {
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    // With a right taskbar, a 1920 wide window and a 60 wide bar give 1860, pinned
                    // to the left edge.
                    AssociatedObject.HorizontalAlignment = HorizontalAlignment.Left;
                    AssociatedObject.Width = (ownerWindow.ActualWidth - TaskbarSize.Width);
                }
                else
                {
                    AssociatedObject.Margin = new Thickness(0);
                    AssociatedObject.ClearValue(FrameworkElement.WidthProperty);
                    AssociatedObject.ClearValue(FrameworkElement.HorizontalAlignmentProperty);
                }
            }
            else
            {
                // Reached for every location other than top, bottom and right; the element is
                // pinned to the right edge, leaving the left strip free.
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    AssociatedObject.HorizontalAlignment = HorizontalAlignment.Right;
                    AssociatedObject.Width = (ownerWindow.ActualWidth - TaskbarSize.Width);
                }
                else
                {
                    // Each restore branch clears only the dimension and alignment that its
                    // maximized branch set, so values from styles or XAML apply again.
                    AssociatedObject.Margin = new Thickness(0);
                    AssociatedObject.ClearValue(FrameworkElement.WidthProperty);
                    AssociatedObject.ClearValue(FrameworkElement.HorizontalAlignmentProperty);
                }
            }
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removing a handler that was never added, such as StateChanged before Loaded fired,
            // does nothing.
            ownerWindow.StateChanged -= this.OwnerWindow_StateChanged;
            ownerWindow.Loaded -= this.OwnerWindow_Loaded;
        }

    }
}
