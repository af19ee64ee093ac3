// Stand-in for the Blend SDK's Microsoft.Expression.Interactions (not served by any registry): the
// behaviour that lets the mouse drag an element around.
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Microsoft.Expression.Interactivity.Layout
{
    /// <summary>
    /// Drags its element with the left mouse button. The element is moved by a TranslateTransform
    /// added to its RenderTransform (into its TransformGroup, or a group made around the transform
    /// it had), whose offset X and Y hold.
    /// </summary>
    public class MouseDragElementBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty XProperty = DependencyProperty.Register(
            nameof(X), typeof(double), typeof(MouseDragElementBehavior), new PropertyMetadata(0.0, OnPositionChanged));

        public static readonly DependencyProperty YProperty = DependencyProperty.Register(
            nameof(Y), typeof(double), typeof(MouseDragElementBehavior), new PropertyMetadata(0.0, OnPositionChanged));

        private TranslateTransform _translate;
        private UIElement _dragParent;
        private Point _dragStart;
        private double _startX;
        private double _startY;

        public event MouseEventHandler DragBegun;

        public event MouseEventHandler Dragging;

        public event MouseEventHandler DragFinished;

        /// <summary>
        /// The element's horizontal offset from where layout puts it.
        /// </summary>
        public double X
        {
            get => (double)GetValue(XProperty);
            set => SetValue(XProperty, value);
        }

        /// <summary>
        /// The element's vertical offset from where layout puts it.
        /// </summary>
        public double Y
        {
            get => (double)GetValue(YProperty);
            set => SetValue(YProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseLeftButtonDown += OnMouseLeftButtonDown;
            AssociatedObject.MouseMove += OnMouseMove;
            AssociatedObject.MouseLeftButtonUp += OnMouseLeftButtonUp;
            AssociatedObject.LostMouseCapture += OnLostMouseCapture;
            if (X != 0 || Y != 0)
            {
                ApplyPosition();
            }
        }

        protected override void OnDetaching()
        {
            if (_dragParent != null)
            {
                _dragParent = null;
                AssociatedObject.ReleaseMouseCapture();
            }
            AssociatedObject.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            AssociatedObject.MouseMove -= OnMouseMove;
            AssociatedObject.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            AssociatedObject.LostMouseCapture -= OnLostMouseCapture;
            base.OnDetaching();
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MouseDragElementBehavior)d).ApplyPosition();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse positions are taken in the parent's space, which the drag does not move.
            var parent = VisualTreeHelper.GetParent(AssociatedObject) as UIElement;
            if (_dragParent != null || parent == null || !AssociatedObject.CaptureMouse())
            {
                return;
            }
            _dragParent = parent;
            _dragStart = e.GetPosition(parent);
            _startX = X;
            _startY = Y;
            e.Handled = true;
            DragBegun?.Invoke(this, e);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragParent == null)
            {
                return;
            }
            var position = e.GetPosition(_dragParent);
            SetCurrentValue(XProperty, _startX + position.X - _dragStart.X);
            SetCurrentValue(YProperty, _startY + position.Y - _dragStart.Y);
            Dragging?.Invoke(this, e);
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragParent == null)
            {
                return;
            }
            e.Handled = true;
            FinishDrag(e);
            AssociatedObject.ReleaseMouseCapture();
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            FinishDrag(e);
        }

        private void FinishDrag(MouseEventArgs e)
        {
            if (_dragParent == null)
            {
                return;
            }
            _dragParent = null;
            DragFinished?.Invoke(this, e);
        }

        private void ApplyPosition()
        {
            var element = AssociatedObject;
            if (element == null)
            {
                return;
            }
            if (_translate == null || !(element.RenderTransform is TransformGroup group) || !group.Children.Contains(_translate))
            {
                _translate = new TranslateTransform();
                var current = element.RenderTransform;
                if (current is TransformGroup existing && !existing.IsFrozen)
                {
                    existing.Children.Add(_translate);
                }
                else
                {
                    var wrapper = new TransformGroup();
                    if (current != null && current != Transform.Identity)
                    {
                        wrapper.Children.Add(current);
                    }
                    wrapper.Children.Add(_translate);
                    element.RenderTransform = wrapper;
                }
            }
            _translate.X = X;
            _translate.Y = Y;
        }
    }
}
