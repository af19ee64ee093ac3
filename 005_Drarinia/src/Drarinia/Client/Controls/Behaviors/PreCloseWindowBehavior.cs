/*
 * Centers the window that holds the element, animates its opening and closing, and announces which
 * dialog has loaded. OnAttached finds the owner window and, if there is one, hooks its Loaded and
 * Closing events. Loaded plays LoadedStoryboard, sends a "…Loaded" message chosen by the
 * CallBackNotification MessageTag and activates the window. Closing either runs the
 * MessageViewModel close actions at once, or cancels the first close, plays Storyboard and closes
 * again from its Completed handler. Setting IsDisConnected back to false sends all the loaded
 * messages again.
 */
using Drarinia.Client.Common.ViewModel;
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace Drarinia.Client.Controls.Behaviors
{
    using Drarinia.Client.Controls.ViewModel;
    using Drarinia.Client.Common.Base;
    using Drarinia.Client.Service.StaticService;

    public class PreCloseWindowBehavior : Behavior<FrameworkElement>
    {
        private Window ownerWindow;
        /// <summary>
        /// False until the close Storyboard completes; once true, the next Closing event is let
        /// through.
        /// </summary>
        private Boolean canCloseOwnerWindow;

        protected override void OnAttached()
        {
            base.OnAttached();

            // The window may be null when the element is not yet inside a window.
            ownerWindow = Window.GetWindow(AssociatedObject);
            if (ownerWindow != null)
                ownerWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (ownerWindow != null)
            {
                ownerWindow.IsVisibleChanged += OwnerWindow_IsVisibleChanged;
                ownerWindow.Closing += OwnerWindow_Closing;
            }

            canCloseOwnerWindow = false;
            if (ownerWindow != null)
                ownerWindow.Loaded += OwnerWindow_Loaded;
        }

        private void OwnerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadedStoryboard may be unset, so Completed is only touched when it is set.
            // The empty handler is removed again right after Begin returns, so it never
            // sees Completed.
            if (LoadedStoryboard != null)
                LoadedStoryboard.Completed += LoadedStoryboard_Completed;
            LoadedStoryboard?.Begin(AssociatedObject);
            // Without a current CacheService no loaded message is sent.
            if (CacheService.Current != null)
            {
                HandleMessageToLoaded();
            }
            if (LoadedStoryboard != null)
                LoadedStoryboard.Completed -= LoadedStoryboard_Completed;
            // Activate brings the window forward, and InvalidateRequerySuggested makes bound
            // commands check CanExecute again.
            ownerWindow.Activate();
            CommandManager.InvalidateRequerySuggested();
        }

        private void LoadedStoryboard_Completed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Maps the tag to a message name; for example, "Password" sends "ModifyPasswordLoaded".
        /// "AddMemory" and "FirstMemory" send false and true through NotifyObject. An unknown tag,
        /// or a DataContext that is not a CallBackNotification, sends nothing.
        /// </summary>
        private void HandleMessageToLoaded()
        {
            if (ownerWindow.DataContext is CallBackNotification v)
            {
                switch (v.MessageTag)
                {
                    case "Settings":
                        MessageBase.Notify("SettingLoaded", "");
                        break;
                    case "SetLang":
                        MessageBase.Notify("SetLangLoaded", "");
                        break;
                    case "Password":
                        MessageBase.Notify("ModifyPasswordLoaded", "");
                        break;
                    case "ChatAddress":
                        MessageBase.Notify("SetChatAddressLoaded", "");
                        break;
                    case "MemoriesAndFiles":
                        MessageBase.Notify("SetMemoriesAndFilesLoaded", "");
                        break;
                    case "AddMemory":
                        MessageBase.NotifyObject("AddMemoryLoaded", false);
                        break;
                    case "FirstMemory":
                        MessageBase.NotifyObject("FirstMemoryLoaded", true);
                        break;

                }
            }
        }

        #region 断开连接时
        /// <summary>
        /// 断开连接时
        /// </summary>
        public bool IsDisConnected
        {
            get { return (bool)GetValue(IsDisConnectedProperty); }
            set { SetValue(IsDisConnectedProperty, value); }
        }
        /// <summary>
        /// The callback runs only when the value changes, so the default false sends nothing. A
        /// change to false sends all seven messages that HandleMessageToLoaded can send, whatever
        /// the window's tag.
        /// </summary>
        public static readonly DependencyProperty IsDisConnectedProperty =
            DependencyProperty.Register("IsDisConnected", typeof(bool), typeof(PreCloseWindowBehavior)/*--定义--所属类型--*/, new PropertyMetadata(false, new PropertyChangedCallback((sender, e) =>
            {
                if (e.NewValue != null)
                {
                    if (!(bool)e.NewValue)
                    {
                        MessageBase.Notify("SettingLoaded", "");
                        MessageBase.Notify("SetLangLoaded", "");
                        MessageBase.Notify("ModifyPasswordLoaded", "");
                        MessageBase.Notify("SetChatAddressLoaded", "");
                        MessageBase.Notify("SetMemoriesAndFilesLoaded", "");
                        MessageBase.NotifyObject("AddMemoryLoaded", false);
                        MessageBase.NotifyObject("FirstMemoryLoaded", true);
                    }
                }
            })));
        #endregion

        void OwnerWindow_Closing(object sender, CancelEventArgs e)
        {
            // With no current CacheService the close goes ahead uncancelled and no view model
            // action runs.
            if (CacheService.Current == null) return;
            // When IsZero is set, or no close Storyboard is set, the window closes at once with
            // no animation, and the view model actions run here.
            if (CacheService.Current.IsZero || Storyboard == null)
            {
                // When FalseActionWhenClose is set, FalseAction runs before CloseAction.
                var messageViewModel = ownerWindow.DataContext as MessageViewModel;
                if (messageViewModel != null)
                {
                    if (messageViewModel.FalseActionWhenClose)
                        messageViewModel.FalseAction?.Invoke();
                    messageViewModel.CloseAction?.Invoke();
                }
            }
            else
            {
                // The first close is cancelled and the Storyboard is started. Its completion sets
                // canCloseOwnerWindow and calls Close again, and that second call passes. With
                // no Storyboard, the branch above closes the window at once.
                if (!canCloseOwnerWindow)
                {
                    e.Cancel = true;


                    if (Storyboard != null)
                    {
                        // Removing the handler before adding it keeps a single subscription when
                        // Closing fires again during the animation, so the close actions cannot
                        // run twice.
                        Storyboard.Completed -= Storyboard_Completed;
                        Storyboard.Completed += Storyboard_Completed;
                    }


                    // Each Closing that arrives while the flag is still false starts the
                    // Storyboard again from the beginning.
                    Storyboard?.Begin(AssociatedObject);

                }
            }
        }

        /// <summary>
        /// The flag is set before Close so that the Closing event it raises passes. The handler is
        /// removed so that a later run of the same Storyboard does not close the window again. The
        /// close actions run here because the animated path skips them in OwnerWindow_Closing.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            canCloseOwnerWindow = true;
            Storyboard.Completed -= Storyboard_Completed;
            var messageViewModel = ownerWindow.DataContext as MessageViewModel;
            if (messageViewModel != null)
            {
                if (messageViewModel.FalseActionWhenClose)
                    messageViewModel.FalseAction?.Invoke();
                messageViewModel.CloseAction?.Invoke();
            }
            ownerWindow.Close();

        }

        void OwnerWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #region 关闭动画

        /// <summary>
        /// 关闭动画
        /// </summary>
        public System.Windows.Media.Animation.Storyboard Storyboard
        {
            get { return (System.Windows.Media.Animation.Storyboard)GetValue(StoryboardProperty); }
            set { SetValue(StoryboardProperty, value); }
        }
        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register("Storyboard", typeof(System.Windows.Media.Animation.Storyboard), typeof(PreCloseWindowBehavior)/*--定义--所属类型--*/, new PropertyMetadata(null));

        #endregion

        #region 开启动画

        /// <summary>
        /// 开启动画
        /// </summary>
        public System.Windows.Media.Animation.Storyboard LoadedStoryboard
        {
            get { return (System.Windows.Media.Animation.Storyboard)GetValue(LoadedStoryboardProperty); }
            set { SetValue(LoadedStoryboardProperty, value); }
        }
        public static readonly DependencyProperty LoadedStoryboardProperty =
            DependencyProperty.Register("LoadedStoryboard", typeof(System.Windows.Media.Animation.Storyboard), typeof(PreCloseWindowBehavior)/*--定义--所属类型--*/, new PropertyMetadata(null));

        #endregion


        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }

}
