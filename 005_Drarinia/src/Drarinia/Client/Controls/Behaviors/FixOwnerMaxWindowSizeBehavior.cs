/*
 * While the owning window is maximized, pads the attached element by the taskbar's size on the
 * side where the taskbar sits, and removes the padding otherwise. The margin is applied once at
 * attach time and again on every state change of that window. The taskbar's location and size are
 * read again each time, so a moved or resized taskbar is picked up at the next change.
 */
using Drarinia.Client.Common.Base;
using System.Windows;
using System.Windows.Interactivity;
using Point = System.Windows.Point;

namespace Drarinia.Client.Controls.Behaviors
{
    public class FixOwnerMaxWindowSizeBehavior : Behavior<FrameworkElement>
    {
        private Window ownerWindow;
        private System.Drawing.Size TaskbarSize;

        protected override void OnAttached()
        {
            base.OnAttached();

            TaskBarLocation Taskbarlocation = TaskBarHelper.GetTaskBarLocation();
            // The element must already be inside a window when the behavior attaches, since this
            // lookup happens only here.
            ownerWindow = Window.GetWindow(AssociatedObject);

            // Called directly with null arguments, which the handler never reads, to set the first
            // margin.
            OwnerWindow_StateChanged(null, null);
            ownerWindow.StateChanged += OwnerWindow_StateChanged;
        }

        private void OwnerWindow_StateChanged(object sender, System.EventArgs e)
        {
            var Taskbarlocation = TaskBarHelper.GetTaskBarLocation();
            TaskbarSize = TaskBarHelper.getCurTaskbarSize();

            if (Taskbarlocation == TaskBarLocation.Bottom)
            {
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    AssociatedObject.Margin = new Thickness(0, 0, 0, TaskbarSize.Height);
                }
                else
                {
                    AssociatedObject.Margin = new Thickness(0);
                }
            }
            else if (Taskbarlocation == TaskBarLocation.Top)
            {
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    AssociatedObject.Margin = new Thickness(0, TaskbarSize.Height, 0, 0);
                }
                else
                {
                    AssociatedObject.Margin = new Thickness(0);
                }
            }
            else if (Taskbarlocation == TaskBarLocation.Right)
            {
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    AssociatedObject.Margin = new Thickness(0, 0, TaskbarSize.Width, 0);
                }
                else
                {
                    AssociatedObject.Margin = new Thickness(0);
                }
            }
            else
            {
                // Any location other than Bottom, Top or Right takes this branch and pads the left
                // side by the taskbar width.
                if (ownerWindow.WindowState == WindowState.Maximized)
                {
                    AssociatedObject.Margin = new Thickness(TaskbarSize.Width, 0, 0, 0);
                }
                else
                {
                    AssociatedObject.Margin = new Thickness(0);
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removes the handler from the window found at attach time.
            ownerWindow.StateChanged -= OwnerWindow_StateChanged;
        }
    }
}
