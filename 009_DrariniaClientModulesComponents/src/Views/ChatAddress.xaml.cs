/*
 * Ties a view model's refresh lockout to the control's lifetime. Loading marks the view model
 * ready and watches its CantRefrensh flag, and each change to true starts a one-second countdown
 * that later clears the flag. Unloading disposes both subscriptions and marks the view model not
 * ready. The other public methods bring the window forward and focus a text box, or clear
 * selections.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using Drarinia.Client.Modules.Components.ViewModels;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// ChatAddress.xaml 的交互逻辑
    /// </summary>
    public partial class ChatAddress : UserControl
    {
        /// <summary>
        /// counter holds the running countdown subscription and watcher the property-change
        /// subscription; unloading disposes both.
        /// </summary>
        IDisposable counter, watcher;

        public ChatAddress()
        {
            InitializeComponent();
            Loaded += LiveChat_Loaded;
            Unloaded += LiveChat_Unloaded;
        }

        private void LiveChat_Unloaded(object sender, RoutedEventArgs e)
        {
            counter?.Dispose();
            watcher?.Dispose();

            var ViewModel = DataContext as ChatAddressViewModel;
            ViewModel.IsLoadedReady = false;
        }

        private void LiveChat_Loaded(object sender, RoutedEventArgs e)
        {
            var ViewModel = DataContext as ChatAddressViewModel;
            ViewModel.IsLoadedReady = true;

            // Disposing any earlier watcher keeps a repeated Loaded from leaving two subscriptions
            // on the same flag.
            watcher?.Dispose();
            watcher = Observable
                .FromEventPattern<PropertyChangedEventArgs>(ViewModel, "PropertyChanged")
                .Where(f => f.EventArgs.PropertyName == "CantRefrensh")
                .Select(_ => ViewModel.CantRefrensh)
                .Throttle(TimeSpan.FromSeconds(0))
                .DistinctUntilChanged()
                .ObserveOn(System.Windows.Application.Current.Dispatcher)
                .Subscribe(t =>
                {
                    // DistinctUntilChanged passes only changes, so a repeated true starts no
                    // second countdown, and false values do nothing here.
                    if (t)
                    {
                        ViewModel.Counter = 10;
                        counter = Observable.Interval(TimeSpan.FromSeconds(1))
                        .Subscribe(T =>
                        {
                            // From 10, ten ticks bring Counter to 0 and the eleventh clears the
                            // flag and ends the countdown, about 11 seconds in all.
                            if (ViewModel.Counter == 0)
                            {
                                ViewModel.CantRefrensh = false;
                                counter.Dispose();
                            }
                            else
                                ViewModel.Counter--;
                        });
                    }
                });
        }

        public void OverOnMyUrl()
        {
            Window.GetWindow(this).Activate();
            myTB.Focus();
        }

        public void OverOnYourUrl()
        {
            Window.GetWindow(this).Activate();
            yourTB.Focus();
        }

        public void UnSelected()
        {
            // Select(0,0) collapses a selection to a caret at the start; a box with nothing
            // selected is left alone.
            if (myTB.SelectedText != null)
            {
                if (myTB.SelectedText.Length != 0)
                {
                    myTB.Select(0,0);
                }
            }
            if (yourTB.SelectedText != null)
            {
                if (yourTB.SelectedText.Length != 0)
                {
                    yourTB.Select(0,0);
                }
            }
        }
    }
}
