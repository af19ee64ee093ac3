/*
 * Shows a Windows Forms tray icon for the element this behavior is attached to and turns its mouse
 * input into application actions. OnAttached creates the icon, loads an .ico resource chosen from
 * the cached domain type or the Korean region, and wires up click, double-click and dispatcher
 * shutdown. Right-click opens the WPF ContextMenu held in NotifyMenus, whose items come from
 * NotifyMenuItems. Double-click either restores the main window during first login or sends
 * "ShowMemoriesAndFiles". A "DisposeNotify" message closes the local client, removes the icon and
 * ends the process.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Controls;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Prism;

namespace Drarinia.Client.Controls.Behaviors
{
    using Prism.Events;
    using System.IO;
    using Drarinia.Client.Common;
    using Drarinia.Client.Service.StaticService;
    using Drarinia.Client.Service.WcfService;
    using Drarinia.Core.Model;
    using Lib.Log;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using Drarinia.Client.Basic;

    public class NotifiyBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Created in OnAttached and disposed either when dispatcher shutdown starts or by the
        /// "DisposeNotify" handler.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon;

        #region ContextMenu
        /// <summary>
        /// WPF menu that the right-click handler opens; its change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty NotifyMenusProperty =
            DependencyProperty.Register("NotifyMenus",
                typeof(ContextMenu),
                typeof(NotifiyBehavior), new PropertyMetadata(null, new PropertyChangedCallback((S, E) =>
                {

                })));

        public ContextMenu NotifyMenus
        {
            get { return (ContextMenu)GetValue(NotifyMenusProperty); }
            set { SetValue(NotifyMenusProperty, value); }
        }

        /// <summary>
        /// A non-null collection becomes the ItemsSource of NotifyMenus, so NotifyMenus must
        /// already hold a menu when this is set. Setting null leaves the current ItemsSource as it
        /// is.
        /// </summary>
        public static readonly DependencyProperty NotifyMenuItemsProperty =
            DependencyProperty.Register("NotifyMenuItems",
                typeof(ObservableCollection<MenuInfoVModel>),
                typeof(NotifiyBehavior), new PropertyMetadata(null, new PropertyChangedCallback((S, E) =>
                {
                    if (E.NewValue != null)
                    {
                        var menus = (S as NotifiyBehavior).NotifyMenus;
                        menus.ItemsSource = E.NewValue as ObservableCollection<MenuInfoVModel>;
                    }
                })));

        public ObservableCollection<MenuInfoVModel> NotifyMenuItems
        {
            get { return (ObservableCollection<MenuInfoVModel>)GetValue(NotifyMenuItemsProperty); }
            set { SetValue(NotifyMenuItemsProperty, value); }
        }

        #endregion

        public static readonly RoutedEvent MouseClickEvent =
           EventManager.RegisterRoutedEvent("MouseClick",
           RoutingStrategy.Bubble,
           typeof(MouseButtonEventHandler),
           typeof(NotifiyBehavior));

        /// <summary>
        /// Handlers are added to the associated element rather than to the behavior, so they can be
        /// added only once the behavior is attached and AssociatedObject is set.
        /// </summary>
        public event MouseButtonEventHandler MouseClick
        {
            add { AssociatedObject.AddHandler(MouseClickEvent, value); }
            remove { AssociatedObject.RemoveHandler(MouseClickEvent, value); }
        }

        public static readonly RoutedEvent MouseDoubleClickEvent =
       EventManager.RegisterRoutedEvent("MouseDoubleClick",
       RoutingStrategy.Bubble,
       typeof(MouseButtonEventHandler),
       typeof(NotifiyBehavior));

        public event MouseButtonEventHandler MouseDoubleClick
        {
            add { AssociatedObject.AddHandler(MouseDoubleClickEvent, value); }
            remove { AssociatedObject.RemoveHandler(MouseDoubleClickEvent, value); }
        }


        protected override void OnAttached()
        {
            base.OnAttached();
            notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Text = Text;
            // The icon file name is the text of CacheService.Current.DomainType, placed inside a
            // pack URI into the Drarinia.Client.Common assembly's ComLogin images; the Korean
            // region replaces it with a fixed logo.
            string iconPath = string.Format("/Drarinia.Client.Common;component/Images/ComLogin/{0}.ico",
                CacheService.Current.DomainType.ToString());
            if (CountryBase.CountryRegion == CountryRegion.KR) //韩国
            {
                iconPath = "/Drarinia.Client.Common;component/Images/ComLogin/KRLogo.ico";
            }
            // At design time no resource is read and no image is set, but the tray entry is still
            // made visible.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                notifyIcon.Icon = FromImageSource(iconPath);
            notifyIcon.Visible = true;
            // An empty WinForms menu is set; the menu the user sees comes from NotifyMenus in
            // NotifyIcon_MouseClick.
            notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu();


            notifyIcon.MouseDoubleClick += OnMouseDoubleClick;
            notifyIcon.MouseClick += NotifyIcon_MouseClick;
            // Disposing the icon when the dispatcher shuts down removes it from the notification
            // area.
            Dispatcher.ShutdownStarted += OnDispatcherShutdownStarted;
            #region ___tempCode
            //关闭应用程序
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("DisposeNotify", Arg =>
            {
                // HandleCloseCTCS runs first, then the icon is disposed, and a non-empty returned
                // tag has its domain database deleted. Any exception is logged. The finally block
                // runs in every case, so the process exits even when closing fails.
                try
                {
                    LocalClientService lc = new LocalClientService();
                    String tag = lc.HandleCloseCTCS();
                    notifyIcon.Dispose();

                    //如果起码已锁定成功
                    if (!string.IsNullOrEmpty(tag))
                    {
                        STSHelper.DeleteDomainDB(tag);
                    }
                }
                catch (Exception ex)
                {
                    Log.Info("Close Error->", ex);
                }
                finally
                {
                    //提示日志输出
                    Log.Info("Application Exited! Process ID->" + Process.GetCurrentProcess().Id);
                    // Ends the process with the current exit code.
                    System.Environment.Exit(System.Environment.ExitCode);

                }

            }, true);

            #endregion
        }

        public bool HasLogin
        {
            get { return (bool)GetValue(HasLoginProperty); }
            set { SetValue(HasLoginProperty, value); }
        }

        public static readonly DependencyProperty HasLoginProperty =
            DependencyProperty.Register("HasLogin", typeof(bool), typeof(NotifiyBehavior), new PropertyMetadata(false));





        private void Current_Exit(object sender, ExitEventArgs e)
        {
            notifyIcon.Dispose();
        }

        /// <summary>
        /// Only the right button opens the menu. StaysOpen is false, so clicking elsewhere closes
        /// it again.
        /// </summary>
        private void NotifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var mouse = e as System.Windows.Forms.MouseEventArgs;
            if (mouse != null && mouse.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var menus = NotifyMenus;
                if (menus != null)
                {
                    menus.IsOpen = true;
                    menus.StaysOpen = false;
                }
            }
        }

        private void OnDispatcherShutdownStarted(object sender, EventArgs e)
        {
            notifyIcon.Dispose();
        }

        /// <summary>
        /// During FirstLogin a double-click only restores a minimized main window to Maximized and
        /// then returns; a window that is not minimized is left as it is. At any other stage it
        /// sends "ShowMemoriesAndFiles" with true.
        /// </summary>
        private void OnMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (CacheService.Current.ViewProcess == CurrentViewProcess.FirstLogin)
            {
                if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                {
                    Application.Current.MainWindow.WindowState = WindowState.Maximized;
                }
                return;
            }
            MessageBase.NotifyObject("ShowMemoriesAndFiles", true);
        }
        /// <summary>
        /// Wraps the WinForms click as a WPF MouseButtonEventArgs with a timestamp of 0 and raises
        /// MouseClickEvent on the associated element.
        /// </summary>
        private void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            OnRaiseEvent(MouseClickEvent, new MouseButtonEventArgs(InputManager.Current.PrimaryMouseDevice, 0, ToMouseButton(e.Button)));
        }

        /// <summary>
        /// The args must carry the routed event before RaiseEvent, which is why it is set on the
        /// args first.
        /// </summary>
        private void OnRaiseEvent(RoutedEvent handler, MouseButtonEventArgs e)
        {
            e.RoutedEvent = handler;
            this.AssociatedObject.RaiseEvent(e);
        }




        #region 基础属性

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon",
            typeof(ImageSource),
            typeof(NotifiyBehavior));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text",
            typeof(string),
            typeof(NotifiyBehavior),
            new PropertyMetadata("",
    new PropertyChangedCallback((send, e) =>
    {
        // notifyIcon is created in OnAttached. A Text set in XAML before attaching finds a null
        // icon here and is skipped, so OnAttached copies Text over again.
        if (e.NewValue != null && (send as NotifiyBehavior).notifyIcon != null)
        {
            (send as NotifiyBehavior).notifyIcon.Text = e.NewValue.ToString();
        }
    })));
        #endregion
        #region  change img method

        /// <summary>
        /// Resolves the path as a relative or absolute URI through Application.GetResourceStream
        /// and builds a System.Drawing.Icon from that stream; a null path returns null.
        /// </summary>
        private static System.Drawing.Icon FromImageSource(string icon)
        {
            if (icon == null) return null;
            var iconUri = new Uri(icon.ToString(), UriKind.RelativeOrAbsolute);
            return new System.Drawing.Icon(
                Application.GetResourceStream(iconUri)
                    .Stream);
        }

        /// <summary>
        /// Visible gives true; Hidden and Collapsed give false.
        /// </summary>
        private static Boolean FromVisibility(Visibility visibility)
        {
            return visibility == Visibility.Visible;
        }

        /// <summary>
        /// Maps the five single WinForms buttons one to one. None, or any combined flag value,
        /// throws InvalidOperationException.
        /// </summary>
        private MouseButton ToMouseButton(System.Windows.Forms.MouseButtons button)
        {
            switch (button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    return MouseButton.Left;
                case System.Windows.Forms.MouseButtons.Right:
                    return MouseButton.Right;
                case System.Windows.Forms.MouseButtons.Middle:
                    return MouseButton.Middle;
                case System.Windows.Forms.MouseButtons.XButton1:
                    return MouseButton.XButton1;
                case System.Windows.Forms.MouseButtons.XButton2:
                    return MouseButton.XButton2;
                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion
    }
}
