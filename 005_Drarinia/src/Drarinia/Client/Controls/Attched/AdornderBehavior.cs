/*
 * Attaches a NotifyAdorner to a FrameworkElement once the element has loaded, and copies this
 * behavior's settings onto the element through AdornerAttched attached properties. On Loaded,
 * FromStatic decides where the visibility flag comes from: the shared
 * CacheService.Current.ShowAdorner value or this behavior's own ShowAdorner. Angle and margin are
 * copied, and an adorner is created only if the element has none yet. After attachment, changes to
 * ShowAdorner or Angle go straight to the element, and Angle also goes to the adorner's Content.
 * Changes made before attachment are ignored by the callbacks and are only read later, on Loaded.
 */
using Drarinia.Client.Service.StaticService;
using System.Windows;
using System.Windows.Interactivity;

namespace Drarinia.Client.Controls.Attched
{
    public class AdornderBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// The default moves the adorner up by 3 units (top -3, bottom 3). This value is copied to
        /// the element only when the adorner is first created, and it has no change callback, so
        /// later edits do not reach an existing adorner.
        /// </summary>
        public static readonly DependencyProperty AdornerMarginProperty = DependencyProperty.Register(
           "AdornerMargin", typeof(Thickness), typeof(AdornderBehavior),
           new PropertyMetadata(new Thickness(0, -3, 0, 3)));
        public Thickness AdornerMargin
        {
            get { return (Thickness)GetValue(AdornerMarginProperty); }
            set { SetValue(AdornerMarginProperty, value); }
        }
        protected override void OnAttached()
        {
            base.OnAttached();
            // Setup waits for Loaded. If Loaded fires again, the visibility flag is applied again,
            // but creation is skipped because the adorner already exists.
            this.AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // FromStatic defaults to true, so by default the shared cached setting is used and
            // ShowAdorner is not read here.
            if (FromStatic)
                AdornerAttched.SetIsShowAdorner(AssociatedObject, CacheService.Current.ShowAdorner);
            else
            {
                AdornerAttched.SetIsShowAdorner(AssociatedObject, this.ShowAdorner);
            }
            // This null check stops repeated Loaded events from adding a second adorner. Angle and
            // margin are stored on the element before the adorner is constructed.
            if (AdornerAttched.GetAdorner(AssociatedObject) == null)
            {
                AdornerAttched.SetAngle(AssociatedObject, Angle);
                AdornerAttched.SetAdornerMargin(AssociatedObject, AdornerMargin);
                AdornerAttched.SetAdorner(AssociatedObject, new NotifyAdorner(AssociatedObject));
            }
        }

        public static readonly DependencyProperty FromStaticProperty = DependencyProperty.Register(
           nameof(FromStatic), typeof(bool), typeof(AdornderBehavior),
           new PropertyMetadata(true));

        public bool FromStatic
        {
            get { return (bool)GetValue(FromStaticProperty); }
            set { SetValue(FromStaticProperty, value); }
        }
        public static readonly DependencyProperty ShowAdornerProperty = DependencyProperty.Register(
           nameof(ShowAdorner), typeof(bool), typeof(AdornderBehavior),
           new PropertyMetadata(false, (s, e) =>
           {
               var me = s as AdornderBehavior;
               // A value set before OnAttached has no element to update yet. It is picked up at
               // Loaded, but only when FromStatic is false.
               if (me.AssociatedObject == null)
                   return;
               if ((bool)e.NewValue)
               {
                   AdornerAttched.SetIsShowAdorner(me.AssociatedObject, true);
               }
               else
               {
                   AdornerAttched.SetIsShowAdorner(me.AssociatedObject, false);
               }
           }));
        public bool ShowAdorner
        {
            get { return (bool)GetValue(ShowAdornerProperty); }
            set { SetValue(ShowAdornerProperty, value); }
        }
        public static readonly DependencyProperty AngleProperty =
           DependencyProperty.Register(nameof(Angle), typeof(double),
               typeof(AdornderBehavior), new PropertyMetadata(0.0, (s, e) =>
               {
                   var me = s as AdornderBehavior;
                   if (me.AssociatedObject == null)
                       return;
                   if (e.NewValue != null)
                   {
                       AdornerAttched.SetAngle(me.AssociatedObject, (double)e.NewValue);
                       // Writing the angle onto the adorner's Content as well lets an adorner that
                       // already exists follow the new angle. Before the adorner exists, Loaded
                       // copies Angle itself.
                       if (AdornerAttched.GetAdorner(me.AssociatedObject) != null)
                       {
                           if (AdornerAttched.GetAdorner(me.AssociatedObject) is NotifyAdorner)
                           {
                               AdornerAttched.SetAngle((AdornerAttched.GetAdorner(me.AssociatedObject) as NotifyAdorner).Content, (double)e.NewValue);
                           }
                       }
                   }
               }));
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }
}
