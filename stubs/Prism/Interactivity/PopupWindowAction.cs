// Stand-in for Prism (not served by any registry): the action that shows an interaction request's
// notification in a window and calls the request back when the window closes.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Interop;
using Prism.Interactivity.DefaultPopupWindows;
using Prism.Interactivity.InteractionRequest;

namespace Prism.Interactivity
{
    public class PopupWindowAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty WindowContentProperty = DependencyProperty.Register(
            nameof(WindowContent), typeof(FrameworkElement), typeof(PopupWindowAction), new PropertyMetadata(null));

        public static readonly DependencyProperty IsModalProperty = DependencyProperty.Register(
            nameof(IsModal), typeof(bool), typeof(PopupWindowAction), new PropertyMetadata(false));

        public static readonly DependencyProperty CenterOverAssociatedObjectProperty = DependencyProperty.Register(
            nameof(CenterOverAssociatedObject), typeof(bool), typeof(PopupWindowAction), new PropertyMetadata(false));

        public static readonly DependencyProperty WindowStyleProperty = DependencyProperty.Register(
            nameof(WindowStyle), typeof(Style), typeof(PopupWindowAction), new PropertyMetadata(null));

        /// <summary>
        /// What the window shows; when it is not set, the window shows the notification's Content.
        /// The same element is shown again each time the request is raised; a closed window keeps
        /// it until then.
        /// </summary>
        public FrameworkElement WindowContent
        {
            get => (FrameworkElement)GetValue(WindowContentProperty);
            set => SetValue(WindowContentProperty, value);
        }

        /// <summary>
        /// When set, what the window shows is a new instance of this type at each opening, in
        /// place of WindowContent.
        /// </summary>
        public Type WindowContentType { get; set; }

        /// <summary>
        /// Shows the window with ShowDialog, which returns when it closes, rather than Show.
        /// </summary>
        public bool IsModal
        {
            get => (bool)GetValue(IsModalProperty);
            set => SetValue(IsModalProperty, value);
        }

        /// <summary>
        /// Centres the window over the associated object rather than on the screen.
        /// </summary>
        public bool CenterOverAssociatedObject
        {
            get => (bool)GetValue(CenterOverAssociatedObjectProperty);
            set => SetValue(CenterOverAssociatedObjectProperty, value);
        }

        public Style WindowStyle
        {
            get => (Style)GetValue(WindowStyleProperty);
            set => SetValue(WindowStyleProperty, value);
        }

        /// <summary>
        /// The parameter is the request's InteractionRequestedEventArgs; anything else is ignored.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (!(parameter is InteractionRequestedEventArgs args) || AssociatedObject == null)
                return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => Invoke(parameter));
                return;
            }
            var notification = args.Context;
            var content = WindowContentType != null ? (FrameworkElement)Activator.CreateInstance(WindowContentType) : WindowContent;
            var window = new DefaultWindow();
            var style = WindowStyle;
            if (style != null)
                window.Style = style;
            window.DataContext = notification;
            window.Title = notification?.Title ?? string.Empty;
            // A shared content stays in the window it was last shown in, closed by now, until it
            // is shown again.
            if (content?.Parent is Window previous)
                previous.Content = null;
            window.Content = content ?? notification?.Content;

            // Looked at once the content is in the window, so that an inherited DataContext is
            // the window's.
            var aware = new List<IInteractionRequestAware>();
            if (content is IInteractionRequestAware awareContent)
                aware.Add(awareContent);
            if (content?.DataContext is IInteractionRequestAware awareDataContext && !aware.Contains(awareDataContext))
                aware.Add(awareDataContext);
            foreach (var item in aware)
            {
                item.Notification = notification;
                item.FinishInteraction = window.Close;
            }

            var owner = Window.GetWindow(AssociatedObject);
            if (owner != null && owner != window && new WindowInteropHelper(owner).Handle != IntPtr.Zero)
                window.Owner = owner;
            var over = AssociatedObject;
            if (CenterOverAssociatedObject && PresentationSource.FromVisual(over) != null)
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.SizeChanged += (sender, e) => CenterOver(window, over);
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            if (content != null && (!double.IsNaN(content.Width) || !double.IsNaN(content.Height)))
                window.SizeToContent = SizeToContent.WidthAndHeight;

            window.Closed += (sender, e) =>
            {
                foreach (var item in aware)
                {
                    item.FinishInteraction = null;
                    item.Notification = null;
                }
                args.Callback?.Invoke();
            };

            if (IsModal)
                window.ShowDialog();
            else
                window.Show();
        }

        /// <summary>
        /// Places the window's centre over the element's, in device-independent units.
        /// </summary>
        private static void CenterOver(Window window, FrameworkElement element)
        {
            var source = PresentationSource.FromVisual(element);
            if (source?.CompositionTarget == null)
                return;
            var fromDevice = source.CompositionTarget.TransformFromDevice;
            var topLeft = fromDevice.Transform(element.PointToScreen(new Point(0, 0)));
            var bottomRight = fromDevice.Transform(element.PointToScreen(new Point(element.ActualWidth, element.ActualHeight)));
            window.Left = (topLeft.X + bottomRight.X - window.ActualWidth) / 2;
            window.Top = (topLeft.Y + bottomRight.Y - window.ActualHeight) / 2;
        }
    }
}
