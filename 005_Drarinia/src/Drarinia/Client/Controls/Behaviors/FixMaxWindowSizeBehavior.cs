/*
 * When the window is maximized, keeps it inside the work area of its monitor, and sets a minimum
 * drag size from MinWidth and MinHeight. Once the native handle exists, a hook on the window's
 * messages answers WM_GETMINMAXINFO. It writes the work-area size and the converted minimum size
 * into the MINMAXINFO structure that Windows passes in. Separately, each state change sets the
 * border thickness to 0 while maximized and to 2 otherwise.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Interop;

namespace Drarinia.Client.Controls.Behaviors
{
    public class FixMaxWindowSizeBehavior : Behavior<Window>
    {
        /// <summary>
        /// Set in SourceInitialized and used by ResetWindowMaxSize to find the monitor.
        /// </summary>
        private IntPtr hwndPtr;
        private HwndSource hwndSource;

        private Thickness borderThickness;

        #region 常量

        /// <summary>
        /// Windows sends this message when the window's size or position is about to change, asking
        /// for the maximized size and position and the tracking limits.
        /// </summary>
        public const int WM_GETMINMAXINFO = 0x0024;
        /// <summary>
        /// Makes MonitorFromWindow return the nearest monitor when the window lies on none.
        /// </summary>
        public const Int32 MONITOR_DEFAULTTONEAREST = 2;

        #endregion

        #region 属性

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            /// <summary>
            /// x坐标点
            /// </summary>
            public int x;
            /// <summary>
            /// y坐标点
            /// </summary>
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// The layout must match the native structure field for field, because the message's lParam
        /// is read directly as a pointer to it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            /// <summary>
            /// 保留
            /// </summary>
            public POINT ptReserved;
            /// <summary>
            /// 最大尺寸
            /// </summary>
            public POINT ptMaxSize;
            /// <summary>
            /// 最大位置
            /// </summary>
            public POINT ptMaxPosition;
            /// <summary>
            /// 最小跟踪尺寸
            /// </summary>
            public POINT ptMinTrackSize;
            /// <summary>
            /// 最大跟踪尺寸
            /// </summary>
            public POINT ptMaxTrackSize;
        };

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, int dwFlags);

        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(IntPtr hmonitor, ref MONITORINFOEX monitorInfo);

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// cbSize must hold the marshaled size before GetMonitorInfo is called; rcWork is the
        /// monitor area minus taskbars and docked toolbars.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct MONITORINFOEX
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public int dwFlags;
            /// <summary>
            /// Device-name buffer of 32 characters, fixed by the native structure.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] szDevice;
        }

        #endregion

        protected override void OnAttached()
        {
            borderThickness = AssociatedObject.BorderThickness;

            // The native handle does not exist before SourceInitialized, so the hook cannot be
            // added in OnAttached.
            AssociatedObject.SourceInitialized += AssociatedObjectOnSourceInitialized;
            AssociatedObject.StateChanged += AssociatedObjectOnStateChanged;
        }

        private void AssociatedObjectOnStateChanged(object sender, EventArgs eventArgs)
        {
            // Runs after every state change, and 2 is used for every state other than maximized,
            // whatever BorderThickness the window had in markup.
            if (AssociatedObject.WindowState == WindowState.Maximized)
            {
                AssociatedObject.BorderThickness = new Thickness(0);
            }
            else
            {
                AssociatedObject.BorderThickness = new Thickness(2);
            }
        }

        private void AssociatedObjectOnSourceInitialized(object sender, EventArgs eventArgs)
        {
            hwndPtr = new WindowInteropHelper(AssociatedObject).Handle;
            hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(AssociatedObject).Handle);
            // Without an HwndSource there is no way to hook messages, so the exception is thrown
            // out of the SourceInitialized handler.
            if (hwndSource == null) throw new Exception("获取HwndSource失败");
            hwndSource.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_GETMINMAXINFO:
                    {
                        ResetWindowMaxSize(hwnd, wParam, lParam);
                        // Setting handled to true stops further processing of the message, so the
                        // default handling does not replace the values written here.
                        handled = true;
                        break;
                    }
            }

            return IntPtr.Zero;
        }

        private void ResetWindowMaxSize(IntPtr hwnd, IntPtr wParam, IntPtr lParam)
        {
            unsafe
            {
                // lParam points to the MINMAXINFO that Windows reads back after this handler
                // returns, so writing through the pointer changes what the system uses; the
                // project must allow unsafe code.
                var m = (MINMAXINFO*)lParam.ToPointer();
                var monitor = MonitorFromWindow(hwndPtr, MONITOR_DEFAULTTONEAREST);

                var monitorInfo = new MONITORINFOEX();
                monitorInfo.cbSize = Marshal.SizeOf(monitorInfo);
                GetMonitorInfo(monitor, ref monitorInfo);

                // TransformToDevice converts WPF units to device pixels. MINMAXINFO is in device
                // pixels, as is the work area.
                var transformToDevice = hwndSource.CompositionTarget.TransformToDevice;

                // For example, a work area from (0,0) to (1920,1040) gives a maximized size of
                // 1920 by 1040 device pixels.
                var pnt = new Point(
                    monitorInfo.rcWork.Right - monitorInfo.rcWork.Left,
                    monitorInfo.rcWork.Bottom - monitorInfo.rcWork.Top);

                // The window's minimum size is converted to device pixels and used as the
                // minimum drag size.
                var pntMinTrackSize = transformToDevice.Transform(new Point(AssociatedObject.MinWidth, AssociatedObject.MinHeight));

                m->ptMaxSize.x = (int)pnt.X;
                m->ptMaxSize.y = (int)pnt.Y;
                // The maximized window's top-left corner is set to (0, 0).
                m->ptMaxPosition.x = 0;
                m->ptMaxPosition.y = 0;

                // For example, a MinWidth of 400 at a device scale of 1.5 becomes a minimum track
                // width of 600 device pixels.
                m->ptMinTrackSize.x = (int)pntMinTrackSize.X;
                m->ptMinTrackSize.y = (int)pntMinTrackSize.Y;
            }
        }

        protected override void OnDetaching()
        {
            // hwndSource is null if the window never initialized, so the hook is removed only when
            // it was added.
            if (hwndSource != null)
            {
                hwndSource.RemoveHook(WndProc);
            }
            AssociatedObject.StateChanged -= AssociatedObjectOnStateChanged;
            AssociatedObject.SourceInitialized -= AssociatedObjectOnSourceInitialized;
        }
    }
}
