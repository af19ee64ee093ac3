/*
 * Infers the taskbar's edge and size from where the work area falls short of the primary screen. A
 * positive top or left offset names that edge, and so does a right edge short of the screen width.
 * Otherwise the bottom is assumed.
 */
using System.Windows;

namespace Drarinia.Client.Common.Base
{
    public enum TaskBarLocation
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Where the taskbar is and how much of the primary screen it takes, from the screen and its
    /// work area.
    /// </summary>
    public static class TaskBarHelper
    {
        public static TaskBarLocation GetTaskBarLocation()
        {
            var workArea = SystemParameters.WorkArea;
            if (workArea.Top > 0)
                return TaskBarLocation.Top;
            if (workArea.Left > 0)
                return TaskBarLocation.Left;
            if (workArea.Right < SystemParameters.PrimaryScreenWidth)
                return TaskBarLocation.Right;
            // Bottom is also the answer when the work area fills the whole screen, such as with a
            // hidden taskbar; the size is then zero across.
            return TaskBarLocation.Bottom;
        }

        public static System.Drawing.Size getCurTaskbarSize()
        {
            var workArea = SystemParameters.WorkArea;
            int width = (int)(SystemParameters.PrimaryScreenWidth - workArea.Width);
            int height = (int)(SystemParameters.PrimaryScreenHeight - workArea.Height);
            // Example: on a 1920×1080 screen with a 1920×1040 work area starting at the top, the
            // location is Bottom, and the height difference of 40 gives 1920×40.
            return GetTaskBarLocation() == TaskBarLocation.Top || GetTaskBarLocation() == TaskBarLocation.Bottom
                ? new System.Drawing.Size((int)SystemParameters.PrimaryScreenWidth, height)
                : new System.Drawing.Size(width, (int)SystemParameters.PrimaryScreenHeight);
        }
    }
}
