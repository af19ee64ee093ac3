/*
 * Copies the search and replace text from this control into the shared cache service and raises a
 * "NextFindVirtual" message each time the Next button is clicked. The subscriptions are built on
 * Loaded. The Rx pipelines throttle on a background scheduler and then hop back to the UI context
 * captured at load time. Unloaded disposes the Next-button subscription.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Service;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// FindAndReplace.xaml 的交互逻辑
    /// </summary>
    public partial class FindAndReplace : UserControl
    {
        /// <summary>
        /// Holds the Next-button subscription so that Unloaded can dispose it. It is replaced each
        /// time Loaded runs.
        /// </summary>
        private IDisposable nextClickChanged;

        public FindAndReplace()
        {
            InitializeComponent();
            this.Loaded += FindReplace_Loaded;
            this.Unloaded += FindReplace_UnLoaded;
        }

        private void FindReplace_Loaded(object sender, RoutedEventArgs e)
        {
            //绑定下一个
            nextClickChanged = Observable.FromEventPattern<RoutedEventArgs>(nextBtn, "Click")
                .Select(pattern => nextBtn.IsPressed)
                .Throttle(TimeSpan.FromMilliseconds(0))
                .ObserveOn(SynchronizationContext.Current)
                .Subscribe(T =>
                {
                    // The search text is stored before the message is raised, so a handler of
                    // "NextFindVirtual" reading the cache sees the current text.
                    StaticService.CacheService.Current.FindText = searchTB.Text;
                    MessageBase.Notify("NextFindVirtual", "");
                });

            //绑定替换文本输入框
            var replaceTbTextChanged = Observable.FromEventPattern<TextChangedEventArgs>(ReplaceText, "TextChanged")
                .Select(pattern => ReplaceText.Text)
                .Throttle(TimeSpan.FromMilliseconds(0))
                .DistinctUntilChanged()
                .ObserveOn(SynchronizationContext.Current)
                .Subscribe(T =>
                {
                    // DistinctUntilChanged ensures that the cache is written only when the replace
                    // text actually differs from the last value stored.
                    StaticService.CacheService.Current.ReplaceText = ReplaceText.Text;
                });
        }

        /// <summary>
        /// 页面卸载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FindReplace_UnLoaded(object sender, RoutedEventArgs e)
        {
            // The null-conditional covers an Unloaded event that arrives before any Loaded.
            nextClickChanged?.Dispose();
        }
    }
}
