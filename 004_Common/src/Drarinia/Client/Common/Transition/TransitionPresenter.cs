/*
 * The presenter's fixed template stacks two ContentPresenters in one grid, the new one drawn above
 * the old. On a content change, the old content moves to PART_Old and the new to PART_New. The
 * Transition then animates the two presenters and calls back, and the callback empties PART_Old
 * and raises the bubbling TransitionEnd. RotateTransition collapses the old presenter's scale to
 * zero over half the duration, then grows the new one's from zero over the other half.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Common.Transition
{
    /// <summary>
    /// Shows its content; when the content changes, the old and the new content take turns through
    /// the Transition, and TransitionEnd is raised when the new one is in place.
    /// </summary>
    public class TransitionPresenter : ContentControl
    {
        public static readonly RoutedEvent TransitionEndEvent = EventManager.RegisterRoutedEvent(
            "TransitionEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TransitionPresenter));

        public static readonly DependencyProperty TransitionProperty = DependencyProperty.Register(
            "Transition", typeof(Transition), typeof(TransitionPresenter), new PropertyMetadata(null));

        /// <summary>
        /// Both stay null until the template is applied; OnContentChanged does nothing before then,
        /// and OnApplyTemplate shows whatever content is current.
        /// </summary>
        private ContentPresenter _old;
        private ContentPresenter _new;

        static TransitionPresenter()
        {
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter), "PART_Old"));
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter), "PART_New"));
            // The template is built in code, so no style is needed. OnApplyTemplate looks up
            // PART_Old and PART_New by these names, and a replacing template without them leaves
            // the fields null for the lines that use them.
            TemplateProperty.OverrideMetadata(typeof(TransitionPresenter), new FrameworkPropertyMetadata(new ControlTemplate(typeof(TransitionPresenter)) { VisualTree = grid }));
            // Content set in code (TpBehaviour) goes back to the bound model and keeps the binding.
            ContentProperty.OverrideMetadata(typeof(TransitionPresenter), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true });
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _old = (ContentPresenter)GetTemplateChild("PART_Old");
            _new = (ContentPresenter)GetTemplateChild("PART_New");
            // Clearing the old part means a reapplied template starts with no outgoing content
            // left over.
            _old.Content = null;
            _new.Content = Content;
        }

        public event RoutedEventHandler TransitionEnd
        {
            add { AddHandler(TransitionEndEvent, value); }
            remove { RemoveHandler(TransitionEndEvent, value); }
        }

        public Transition Transition
        {
            get { return (Transition)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // A change made before the template exists only updates Content; OnApplyTemplate later
            // puts it into PART_New without animating.
            if (_new == null)
                return;
            _old.Content = oldContent;
            _new.Content = newContent;
            // end runs once per change, either immediately or when the transition calls back, and
            // only then is the old content released.
            Action end = () =>
            {
                _old.Content = null;
                RaiseEvent(new RoutedEventArgs(TransitionEndEvent, this));
            };
            // The first content (oldContent null) and a missing Transition skip the animation but
            // still raise TransitionEnd.
            if (Transition == null || oldContent == null)
                end();
            else
                Transition.Begin(_old, _new, end);
        }
    }

    /// <summary>
    /// How the old content leaves and the new one comes in.
    /// </summary>
    public abstract class Transition : DependencyObject
    {
        public abstract void Begin(FrameworkElement oldContent, FrameworkElement newContent, Action completed);
    }

    public enum RotateDirection
    {
        Up,
        Down,
        Left,
        Right,
        None,
        Vertical
    }

    /// <summary>
    /// The old content turns away and the new one turns in, about the vertical axis for Left and
    /// Right and the horizontal one otherwise. With Min (the window is minimised) or None the new
    /// content shows at once.
    /// </summary>
    public class RotateTransition : Transition
    {
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register(
            "Direction", typeof(RotateDirection), typeof(RotateTransition), new PropertyMetadata(RotateDirection.Left));

        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(
            "Min", typeof(bool), typeof(RotateTransition), new PropertyMetadata(false));

        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(
            "Duration", typeof(Duration), typeof(RotateTransition), new PropertyMetadata(new Duration(TimeSpan.FromSeconds(0.3))));

        public RotateDirection Direction
        {
            get { return (RotateDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public bool Min
        {
            get { return (bool)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public Duration Duration
        {
            get { return (Duration)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public override void Begin(FrameworkElement oldContent, FrameworkElement newContent, Action completed)
        {
            if (Min || Direction == RotateDirection.None)
            {
                completed();
                return;
            }
            // Duration must be a time span, since reading TimeSpan from Automatic or Forever
            // throws. With the default 0.3 s, each half lasts 0.15 s.
            var half = new Duration(TimeSpan.FromTicks(Duration.TimeSpan.Ticks / 2));
            // Up, Down and Vertical all fall to the Y scale, so only Left and Right differ in
            // axis.
            var property = Direction == RotateDirection.Left || Direction == RotateDirection.Right ? ScaleTransform.ScaleXProperty : ScaleTransform.ScaleYProperty;
            var outScale = new ScaleTransform();
            var inScale = new ScaleTransform();
            // A centred origin makes each presenter collapse toward its middle rather than toward
            // its top-left corner.
            oldContent.RenderTransformOrigin = newContent.RenderTransformOrigin = new Point(0.5, 0.5);
            // Each Begin assigns fresh transforms, so the held end value of an earlier run (old
            // content left at scale 0) does not carry over.
            oldContent.RenderTransform = outScale;
            newContent.RenderTransform = inScale;
            // The new presenter draws above the old one, so it starts collapsed to stay hidden
            // while the old one turns out.
            inScale.SetValue(property, 0.0);
            // The in-animation is started only from the out-animation's Completed, so the two
            // halves run one after the other, and completed fires only after the second.
            var turnOut = new DoubleAnimation(1, 0, half);
            turnOut.Completed += (sender, e) =>
            {
                var turnIn = new DoubleAnimation(0, 1, half);
                turnIn.Completed += (s, args) => completed();
                inScale.BeginAnimation(property, turnIn);
            };
            outScale.BeginAnimation(property, turnOut);
        }
    }
}
