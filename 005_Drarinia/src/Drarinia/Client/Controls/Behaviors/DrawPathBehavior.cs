/*
 * Animates a WPF Path so its stroke seems to draw itself along the geometry, and can also erase it
 * again. The code measures the path's flattened length and turns it into a dash pattern of one
 * dash and one equal gap. It then animates StrokeDashOffset between the hidden offset and zero.
 * Drawing starts on Loaded when AutoStart is set, or whenever Start becomes true; erasing starts
 * whenever Start becomes false. Both directions rebuild the shared Storyboard field, and its
 * Completed handler runs the matching end command, plus CallBackStoryBoard after drawing.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Service.StaticService;
using Lib.Log;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Drarinia.Client.Controls.Behaviors
{
    /// <summary>
    /// Every animation targets the attached Path's StrokeDashOffset, and once the Path loads its
    /// StrokeDashArray is overwritten, so dash settings given in markup do not survive.
    /// </summary>
    public class DrawPathBehavior : Behavior<Path>
    {
        /// <summary>
        /// 是否自动开始
        /// </summary>
        public static readonly DependencyProperty AutoStartProperty = DependencyProperty.Register("AutoStart", typeof(bool), typeof(DrawPathBehavior), new PropertyMetadata(false));

        /// <summary>
        /// 延迟
        /// </summary>
        public double Delay
        {
            // Delay is passed unchanged to PrismAsyncHelper.DelayAction before a draw begins;
            // erasing ignores it.
            get { return (double)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        /// <summary>
        /// 持续时间
        /// </summary>
        public double During
        {
            // During is the draw length in seconds, and the default of 0 means 2 seconds (see
            // InitShowAnimation); erasing always takes a fixed 2 seconds.
            get { return (double)GetValue(DuringProperty); }
            set { SetValue(DuringProperty, value); }
        }

        /// <summary>
        /// 是否自动结束
        /// </summary>
        public static readonly DependencyProperty AutoEndProperty = DependencyProperty.Register("AutoEnd", typeof(bool), typeof(DrawPathBehavior), new PropertyMetadata(false));

        /// <summary>
        /// 回调Storyboard
        /// </summary>
        public static readonly DependencyProperty CallBackStoryBoardProperty = DependencyProperty.Register("CallBackStoryBoard", typeof(Storyboard), typeof(DrawPathBehavior), new PropertyMetadata(null));


        /// <summary>
        /// 延迟
        /// </summary>
        public static readonly DependencyProperty DelayProperty = DependencyProperty.Register("Delay", typeof(double), typeof(DrawPathBehavior), new PropertyMetadata(0.0));

        /// <summary>
        /// 持续时间
        /// </summary>
        public static readonly DependencyProperty DuringProperty = DependencyProperty.Register("During", typeof(double), typeof(DrawPathBehavior), new PropertyMetadata(0.0));

        /// <summary>
        /// 开始
        /// </summary>
        public static readonly DependencyProperty StartProperty = DependencyProperty.Register("Start", typeof(bool), typeof(DrawPathBehavior), new PropertyMetadata(false, (sender, e) =>
        {
            // This callback runs only when Start actually changes, so setting true twice draws
            // once, while switching false then true erases and then redraws.
            var behavior = sender as DrawPathBehavior;
             if ((bool)e.NewValue)
            {
                behavior.Show();
            }
            else
            {
                behavior.Hide();
            }
        }));

        /// <summary>
        /// Executed with a null parameter when a draw finishes.
        /// </summary>
        public static readonly DependencyProperty ShowEndCommandProperty = DependencyProperty.Register("ShowEndCommand", typeof(ICommand), typeof(DrawPathBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Executed with a null parameter when an erase finishes.
        /// </summary>
        public static readonly DependencyProperty HideEndCommandProperty = DependencyProperty.Register("HideEndCommand", typeof(ICommand), typeof(DrawPathBehavior), new PropertyMetadata(null));
        /// <summary>
        /// 是否自动开始
        /// </summary>
        public bool AutoStart
        {
            get { return (bool)GetValue(AutoStartProperty); }
            set { SetValue(AutoStartProperty, value); }
        }

        /// <summary>
        /// 是否自动结束
        /// </summary>
        public bool AutoEnd
        {
            get { return (bool)GetValue(AutoEndProperty); }
            set { SetValue(AutoEndProperty, value); }
        }

        /// <summary>
        /// 回调Storyboard
        /// </summary>
        public Storyboard CallBackStoryBoard
        {
            get { return (Storyboard)GetValue(CallBackStoryBoardProperty); }
            set { SetValue(CallBackStoryBoardProperty, value); }
        }
        /// <summary>
        /// 开始
        /// </summary>
        public bool Start
        {
            get { return (bool)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        /// <summary>
        /// Replaced by a new instance on every Show and Hide; the Completed handlers unsubscribe
        /// through this field, so it holds whichever storyboard was started last.
        /// </summary>
        private Storyboard Storyboard = new Storyboard();

        protected override void OnAttached()
        {
            base.OnAttached();
            // Measuring and hiding happen on Loaded rather than here, so the stroke is hidden
            // before the first draw whether or not AutoStart is set.
            this.AssociatedObject.Loaded += new RoutedEventHandler(AssociatedObject_Loaded);
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Hides the stroke even when AutoStart is false, so a later Start = true draws from
            // nothing.
            CalcDashToHidden();
            if (AutoStart)
            {
                Show();
            }
        }

        /// <summary>
        /// StrokeDashArray and StrokeDashOffset are measured in multiples of StrokeThickness, hence
        /// the division. For a path 200 units long with StrokeThickness 2, dashTo is 100. The array
        /// {100, 100} is one dash spanning the whole path followed by an equal gap. An offset of
        /// 100 slides the gap over the path so nothing shows, and an offset of 0 shows the full
        /// dash.
        /// </summary>
        private double CalcDashToHidden()
        {
            double dashTo = GetProximateLength(this.AssociatedObject.Data) / this.AssociatedObject.StrokeThickness;
            this.AssociatedObject.StrokeDashOffset = dashTo;
            this.AssociatedObject.StrokeDashArray = new DoubleCollection(new double[] { dashTo, dashTo });
            // Returned so the animations use the same value as their hidden end point.
            return dashTo;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removal works with a new delegate because delegates with the same target and method
            // compare equal.
            this.AssociatedObject.Loaded -= new RoutedEventHandler(AssociatedObject_Loaded);
        }

        private void Show()
        {
            // A fresh storyboard is built on each call; when it begins, its animation replaces any
            // running one on StrokeDashOffset under the default hand-off behaviour.
            Storyboard = new Storyboard();
            Storyboard.Children.Add(InitShowAnimation(this.AssociatedObject));
            this.Storyboard.Completed += new EventHandler(Show_Completed);

            // InitShowAnimation has already reset the offset to hidden, so the stroke stays
            // invisible for the whole delay before Begin runs.
            PrismAsyncHelper.DelayAction(() =>
            {
                this.Storyboard.Begin();
            }, this.Delay);
        }

        private void Hide()
        {
            Storyboard = new Storyboard();
            Storyboard.Children.Add(InitHideAnimation(this.AssociatedObject));
            this.Storyboard.Completed += new EventHandler(Hide_Completed);

            // Erasing starts at once, with no Delay.
            this.Storyboard.Begin();
        }

        private void Hide_Completed(object sender, EventArgs e)
        {
            if (HideEndCommand != null)
            {
                HideEndCommand.Execute(null);
            }
            this.Storyboard.Completed -= new EventHandler(Hide_Completed);
        }

        private void Show_Completed(object sender, EventArgs e)
        {
            try
            {
                // Unsubscribed before anything else, so the handler is removed even if a command
                // below throws.
                this.Storyboard.Completed -= new EventHandler(Show_Completed);
              if (ShowEndCommand != null)
                {
                    ShowEndCommand?.Execute(null);
                }
                // CallBackStoryBoard begins only after a draw, never after an erase.
                if (CallBackStoryBoard != null)
                {
                    CallBackStoryBoard?.Begin();
                }
            }
            catch (Exception exception)
            {
                // Errors from the command or the callback storyboard are logged through Log.Error
                // instead of escaping the Completed event.
                Log.Error(exception.Message, exception);
            }
        }

        public ICommand ShowEndCommand
        {
            get { return (ICommand)GetValue(ShowEndCommandProperty); }
            set { SetValue(ShowEndCommandProperty, value); }
        }

        public ICommand HideEndCommand
        {
            get { return (ICommand)GetValue(HideEndCommandProperty); }
            set { SetValue(HideEndCommandProperty, value); }
        }
        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private DoubleAnimationUsingKeyFrames InitShowAnimation(Path path)
        {
            const string targetProperty = "StrokeDashOffset";

            DoubleAnimationUsingKeyFrames offsetAnimation = new DoubleAnimationUsingKeyFrames();
            // The start value comes from CalcDashToHidden, which also rebuilds the dash array, so
            // a changed Data or StrokeThickness is measured again on every draw.
            offsetAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(this.CalcDashToHidden(), KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));

            // For example, During 0 gives 2 seconds and During 0.5 gives half a second.
            var action = During == 0 ? 2 : During;
            // When CacheService.Current.IsZero is true, the duration becomes 0.001 seconds and the
            // stroke appears almost at once, whatever During holds.
            if (CacheService.Current.IsZero)
            {
                action = 0.001;
            }
            // QuarticEase with EaseInOut changes the offset slowly at both ends and fastest
            // midway.
            offsetAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(action)),
                new QuarticEase() { EasingMode = EasingMode.EaseInOut }));

            // Here Storyboard names the static method on the type, not the field of the same name;
            // C# allows this because the field's type has that same name.
            Storyboard.SetTargetProperty(offsetAnimation, new PropertyPath(targetProperty));
            Storyboard.SetTarget(offsetAnimation, path);

            return offsetAnimation;
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private DoubleAnimationUsingKeyFrames InitHideAnimation(Path path)
        {
            const string targetProperty = "StrokeDashOffset";

            DoubleAnimationUsingKeyFrames offsetAnimation = new DoubleAnimationUsingKeyFrames();
            // Mirrors the draw: the offset is 0 at the start and rises to the hidden offset over a
            // fixed 2 seconds.
            offsetAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            // Calling CalcDashToHidden here also writes the hidden offset onto the Path itself,
            // but once the animation begins its own value of 0 at time zero decides what is shown.
            offsetAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(this.CalcDashToHidden(), KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2)),
                new QuarticEase() { EasingMode = EasingMode.EaseInOut }));
            Storyboard.SetTargetProperty(offsetAnimation, new PropertyPath(targetProperty));
            Storyboard.SetTarget(offsetAnimation, path);

            return offsetAnimation;
        }

        /// <summary>
        /// Gets proximate length of geometry.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        private double GetProximateLength(Geometry geometry)
        {
            // Flattening replaces curves and arcs with straight lines, so adding up point-to-point
            // distances approximates the true length at the library's default tolerance.
            PathGeometry pathGeometry = geometry.GetFlattenedPathGeometry();
            double proximateLength = 0;
            foreach (PathFigure figure in pathGeometry.Figures)
            {
                Point start = figure.StartPoint;
                foreach (PathSegment segment in figure.Segments)
                {
                    // Only these two segment kinds are measured; any other segment type adds
                    // nothing and leaves start unchanged.
                    if (segment is PolyLineSegment)
                    {
                        PolyLineSegment polyLineSegment = segment as PolyLineSegment;
                        foreach (var point in polyLineSegment.Points)
                        {
                            proximateLength += GetDistance(start, point);
                            start = point;
                        }
                    }
                    else if (segment is LineSegment)
                    {
                        var liteSegment = segment as LineSegment;
                        proximateLength += GetDistance(start, liteSegment.Point);
                        start = liteSegment.Point;
                    }
                }
                // A closed figure adds its closing edge. A 10 by 10 square drawn with three lines
                // from its start point measures 30, plus 10 here, for 40.
                if (figure.IsClosed)
                {
                    proximateLength += GetDistance(start, figure.StartPoint);
                }
            }
            // An empty geometry yields 0.
            return proximateLength;
        }

        /// <summary>
        /// 计算距离.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        internal static double GetDistance(Point p1, Point p2)
        {
            // Euclidean distance; for (0,0) and (3,4) it is sqrt(9 + 16) = 5.
            return Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }
    }
}
