/*
 * Attached properties that put an adorner on an element and show or collapse it, plus
 * NotifyAdorner, which draws one rotated child over the element. Setting Adorner swaps the adorner
 * on the element's adorner layer and then applies IsShowAdorner. A later change of IsShowAdorner
 * only flips the adorner's Visibility. Angle and AdornerMargin have no change handler:
 * NotifyAdorner reads them from the adorned element once, when it is built, so they must be set
 * before it is made.
 */
using Drarinia.Client.Controls.Controls.AdornerControls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Drarinia.Client.Controls.Attched
{
    /// <summary>
    /// The decoration an element shows over itself: the adorner, whether it is shown, the angle
    /// of its content and its margin.
    /// </summary>
    public static class AdornerAttched
    {
        /// <summary>
        /// Defaults to false, so an adorner set without this flag starts collapsed; before any
        /// adorner is set, changing the flag does nothing.
        /// </summary>
        public static readonly DependencyProperty IsShowAdornerProperty = DependencyProperty.RegisterAttached(
            "IsShowAdorner", typeof(bool), typeof(AdornerAttched), new PropertyMetadata(false, (d, e) => ShowAdorner(d)));

        public static bool GetIsShowAdorner(DependencyObject element) => (bool)element.GetValue(IsShowAdornerProperty);

        public static void SetIsShowAdorner(DependencyObject element, bool value) => element.SetValue(IsShowAdornerProperty, value);

        /// <summary>
        /// Setting it puts the adorner on the element's adorner layer, in place of an earlier one.
        /// </summary>
        public static readonly DependencyProperty AdornerProperty = DependencyProperty.RegisterAttached(
            "Adorner", typeof(Adorner), typeof(AdornerAttched), new PropertyMetadata(null, (d, e) =>
            {
                var layer = AdornerLayer.GetAdornerLayer((Visual)d);
                // With no adorner layer above the element, the value is kept but nothing is added
                // or shown, and setting the same adorner again fires no change.
                if (layer == null)
                    return;
                // The old adorner is removed first so the layer holds only the current one.
                if (e.OldValue is Adorner old)
                    layer.Remove(old);
                if (e.NewValue is Adorner adorner)
                    layer.Add(adorner);
                // Applies the current IsShowAdorner to the newly added adorner.
                ShowAdorner(d);
            }));

        public static Adorner GetAdorner(DependencyObject element) => (Adorner)element.GetValue(AdornerProperty);

        public static void SetAdorner(DependencyObject element, Adorner value) => element.SetValue(AdornerProperty, value);

        public static readonly DependencyProperty AngleProperty = DependencyProperty.RegisterAttached(
            "Angle", typeof(double), typeof(AdornerAttched), new PropertyMetadata(0.0));

        public static double GetAngle(DependencyObject element) => (double)element.GetValue(AngleProperty);

        public static void SetAngle(DependencyObject element, double value) => element.SetValue(AngleProperty, value);

        public static readonly DependencyProperty AdornerMarginProperty = DependencyProperty.RegisterAttached(
            "AdornerMargin", typeof(Thickness), typeof(AdornerAttched), new PropertyMetadata(new Thickness()));

        public static Thickness GetAdornerMargin(DependencyObject element) => (Thickness)element.GetValue(AdornerMarginProperty);

        public static void SetAdornerMargin(DependencyObject element, Thickness value) => element.SetValue(AdornerMarginProperty, value);

        private static void ShowAdorner(DependencyObject element)
        {
            var adorner = GetAdorner(element);
            if (adorner != null)
                adorner.Visibility = GetIsShowAdorner(element) ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Shows the snow decoration over an element, turned by its content's Angle.
    /// </summary>
    public class NotifyAdorner : Adorner
    {
        private readonly FrameworkElement _content;

        public NotifyAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // Mouse input passes through to the adorned element.
            IsHitTestVisible = false;
            _content = new Snow { Margin = AdornerAttched.GetAdornerMargin(adornedElement), RenderTransformOrigin = new Point(0.5, 0.5) };
            // The element's angle is copied onto the content, and the rotation below follows the
            // content's Angle, so later changes of Angle on the element are not picked up.
            AdornerAttched.SetAngle(_content, AdornerAttched.GetAngle(adornedElement));
            var rotate = new RotateTransform();
            BindingOperations.SetBinding(rotate, RotateTransform.AngleProperty, new Binding { Source = _content, Path = new PropertyPath(AdornerAttched.AngleProperty) });
            _content.RenderTransform = rotate;
            // Registering the child, together with the count of 1 and GetVisualChild below, makes
            // WPF render it as part of the adorner.
            AddVisualChild(_content);
        }

        public DependencyObject Content => _content;

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _content;

        protected override Size MeasureOverride(Size constraint)
        {
            // Sized to the adorned element's RenderSize, whatever constraint comes in, so the
            // content covers the element.
            _content.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _content.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
