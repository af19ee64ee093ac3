/*
 * Watches a TextBox and tells the MFModel in its DataContext whether the text fits on one line,
 * writing IsLeftCenter or IsRightCenter depending on ParaString. Text edits and size changes are
 * each throttled by 200 ms and handed back to the synchronization context that was current in
 * OnAttached. A third subscription, to LostFocus, is made once the box has loaded. OnDetaching
 * disposes whichever subscriptions exist. The class also registers an attached int property,
 * LineCount, with a default of 0.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Reactive.Linq;
using System.Threading;
using Drarinia.Client.Service.LocalService;

namespace Drarinia.Client.Controls.Behaviors
{
    public class LineCountBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Subscription handles, kept so OnDetaching can stop the streams; each stays null until
        /// its subscription is made.
        /// </summary>
        private IDisposable txtChanged = null;
        private IDisposable sizeChanged = null;
        private IDisposable lostChanged = null;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            // The text-change, size and focus paths read DataContext fresh on each event, so a
            // DataContext set after attaching is seen.

            txtChanged = Observable.FromEventPattern<TextChangedEventArgs>(this.AssociatedObject, "TextChanged")
            .Select(t => AssociatedObject.Text)
            .Throttle(TimeSpan.FromMilliseconds(200))
            .DistinctUntilChanged()
            .ObserveOn(SynchronizationContext.Current)
            .Subscribe(token =>
            {
                // Runs only after 200 ms with no further edit, and only when the text differs from
                // the last text that got through; for example, typing a character and deleting it
                // within 200 ms produces nothing.
                SetCenter(AssociatedObject.DataContext as MFModel);
            });

            // Unlike the text stream, this one has no DistinctUntilChanged, because a resize can
            // change the wrapping and so the line count while the text stays the same.
            sizeChanged = Observable.FromEventPattern<SizeChangedEventArgs>(this.AssociatedObject, "SizeChanged")
            .Select(t => AssociatedObject.Text)
            .Throttle(TimeSpan.FromMilliseconds(200))
            .ObserveOn(SynchronizationContext.Current)
            .Subscribe(token =>
            {
                SetCenter(AssociatedObject.DataContext as MFModel);
            });
        }

        /// <summary>
        /// A null model is ignored. ParaString equal to exactly "Left" sets IsLeftCenter, and any
        /// other value sets IsRightCenter. The flag is true only when LineCount is exactly 1, so 0
        /// or 2 or more lines give false.
        /// </summary>
        private void SetCenter(MFModel model)
        {
            if (model != null)
                if (ParaString.ToString() == "Left")
                {
                    model.IsLeftCenter = AssociatedObject.LineCount == 1 ? true : false;
                }
                else
                {
                    model.IsRightCenter = AssociatedObject.LineCount == 1 ? true : false;
                }
        }

        public string ParaString { get; set; }

        /// <summary>
        /// The focus subscription is made here rather than in OnAttached, so losing focus is
        /// tracked only once the box has loaded. The zero throttle still delivers the value through
        /// a scheduler, so SetCenter runs after the LostFocus event has finished.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            lostChanged = Observable.FromEventPattern<RoutedEventArgs>(this.AssociatedObject, "LostFocus")
            .Select(t => AssociatedObject.Text)
            .Throttle(TimeSpan.FromMilliseconds(0))
            .ObserveOn(SynchronizationContext.Current)
            .Subscribe(token =>
            {
                SetCenter(AssociatedObject.DataContext as MFModel);
            });
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            txtChanged?.Dispose();
            sizeChanged?.Dispose();
            lostChanged?.Dispose();
            
        }


        /// <summary>
        /// Attached int property with a default of 0, reached through the static Get and Set pair
        /// below in the usual attached-property pattern.
        /// </summary>
        public static readonly DependencyProperty LineCountProperty =
            DependencyProperty.RegisterAttached(
                    "LineCount",
                    typeof(int),
                    typeof(LineCountBehavior),
                    new PropertyMetadata(0)
            );
        public static void SetLineCount(DependencyObject obj, int value)
        {
            obj.SetValue(LineCountProperty, value);
        }

        public static int GetLineCount(DependencyObject obj)
        {
            return (int)obj.GetValue(LineCountProperty);
        }
    }
}
