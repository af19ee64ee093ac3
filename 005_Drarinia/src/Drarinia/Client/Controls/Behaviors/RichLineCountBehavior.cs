/*
 * For a RichTextBox, sets IsRightCenter on the MFModel in its DataContext according to whether the
 * box is still short, once size changes have settled for 200 ms. Results are handed back to the
 * synchronization context that was current in OnAttached. Only the size subscription is made, and
 * OnDetaching disposes it.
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
    public class RichLineCountBehavior : Behavior<RichTextBox>
    {
        private IDisposable txtChanged = null;
        private IDisposable sizeChanged = null;
        private IDisposable lostChanged = null;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            var model = (AssociatedObject.DataContext as MFModel);

            // The event is mapped to the control itself; only the timing matters, since SetCenter
            // reads ActualHeight directly.
            sizeChanged = Observable.FromEventPattern<SizeChangedEventArgs>(this.AssociatedObject, "SizeChanged")
            .Select(t => AssociatedObject)
            .Throttle(TimeSpan.FromMilliseconds(200))
            .ObserveOn(SynchronizationContext.Current)
            .Subscribe(token =>
            {
                SetCenter(AssociatedObject.DataContext as MFModel);
            });
        }

        /// <summary>
        /// A null model is ignored. An ActualHeight of 54 or less gives true; for example, 54 gives
        /// true and 54.5 gives false.
        /// </summary>
        private void SetCenter(MFModel model)
        {
            if (model != null)
            {
                model.IsRightCenter = AssociatedObject.ActualHeight <= 54 ? true : false;
            }
        }

        public string ParaString { get; set; }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Disposing sizeChanged stops further callbacks; the null-conditional calls skip any field
        /// that was never set.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            txtChanged?.Dispose();
            sizeChanged?.Dispose();
            lostChanged?.Dispose();

        }
    }
}
