/*
 * Flips between two children of a Panel with a 2D scale along the X axis. On Loaded, the panel's
 * children at index 1 and 2 become FirstChild and SecondChild. Setting ToFilp to true squeezes
 * FirstChild's ScaleX from 0.65 to 0 over 0.2 seconds, then grows SecondChild from 0 to 1 over the
 * next 0.2 seconds. Setting it to false plays the reverse and collapses SecondChild at the end.
 * Each child's RenderTransform must be a TransformGroup whose first child is a ScaleTransform, or
 * the property path cannot resolve.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Controls.Behaviors
{
    public class Filp2DBehaviour : Behavior<Panel>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Children[0] is skipped, so the panel needs at least three children or this indexing
            // throws; a child that is not a FrameworkElement becomes null through the as cast.
            this.FirstChild = this.AssociatedObject.Children[1] as FrameworkElement;
            this.SecondChild = this.AssociatedObject.Children[2] as FrameworkElement;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Clears both references so the behavior no longer holds on to the panel's children.
            FirstChild = null;
            SecondChild = null;
        }

        public static readonly DependencyProperty FirstChildProperty =
           DependencyProperty.Register("FirstChild", typeof(FrameworkElement), typeof(Filp2DBehaviour),
           new PropertyMetadata(null));

        public static readonly DependencyProperty SecondChildProperty =
         DependencyProperty.Register("SecondChild", typeof(FrameworkElement), typeof(Filp2DBehaviour),
         new PropertyMetadata(null));

        /// <summary>
        /// The callback runs only when ToFilp actually changes, and it uses FirstChild and
        /// SecondChild, so ToFilp should change only after the panel has loaded.
        /// </summary>
        public static readonly DependencyProperty ToFilpProperty =
            DependencyProperty.Register("ToFilp", typeof(bool), typeof(Filp2DBehaviour), new PropertyMetadata(false,
                new PropertyChangedCallback((DependencyObject sen, DependencyPropertyChangedEventArgs arg) =>
                {
                    bool b = (bool)arg.NewValue;

                    if (b)
                    {
                        var v = sen as Filp2DBehaviour;
                        v.ToFilpActionTrue();
                    }
                    else
                    {
                        var v = sen as Filp2DBehaviour;
                        v.ToFilpActionFalse();
                    }
                })
                ));

        public void ToFilpActionTrue()
        {
            // Both paths are the same string; they reach different elements because each animation
            // gets its own target through SetTarget.
            var targetExpersion = "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)";
            var targetExpersionSec = "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)";

            var storyBoard = new Storyboard();
            var doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            // FirstChild goes from 0.65 at 0 s to 0 at 0.2 s and holds at 0 until 0.4 s, so both
            // animations end together.
            doubleAnimationUsingKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0.65, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            doubleAnimationUsingKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.2))));
            doubleAnimationUsingKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
            storyBoard.Children.Add(doubleAnimationUsingKeyFrames);
            Storyboard.SetTargetProperty(doubleAnimationUsingKeyFrames, new PropertyPath(targetExpersion));
            Storyboard.SetTarget(doubleAnimationUsingKeyFrames, this.FirstChild);

            var doubleAnimationSec = new DoubleAnimationUsingKeyFrames();
            // SecondChild stays at 0 for the first 0.2 s while FirstChild shrinks, then reaches
            // full width 1 at 0.4 s.
            doubleAnimationSec.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            doubleAnimationSec.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.2))));
            doubleAnimationSec.KeyFrames.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
            storyBoard.Children.Add(doubleAnimationSec);
            Storyboard.SetTargetProperty(doubleAnimationSec, new PropertyPath(targetExpersionSec));
            Storyboard.SetTarget(doubleAnimationSec, this.SecondChild);

            // Made visible before the storyboard begins so its growth can be seen; since it starts
            // at ScaleX 0, nothing of it shows during the first half.
            this.SecondChild.Visibility = Visibility.Visible;

            // The panel is passed as the containing object for the storyboard.
            storyBoard.Begin(this.AssociatedObject);
        }

        public void ToFilpActionFalse()
        {
            var targetExpersion = "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)";
            var targetExpersionSec = "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)";

            var storyBoard = new Storyboard();
            var doubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            // FirstChild stays at 0 for the first 0.2 s, then returns to 0.65 by 0.4 s.
            doubleAnimationUsingKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            doubleAnimationUsingKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.2))));
            doubleAnimationUsingKeyFrames.KeyFrames.Add(new EasingDoubleKeyFrame(0.65, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
            storyBoard.Children.Add(doubleAnimationUsingKeyFrames);
            Storyboard.SetTargetProperty(doubleAnimationUsingKeyFrames, new PropertyPath(targetExpersion));
            Storyboard.SetTarget(doubleAnimationUsingKeyFrames, this.FirstChild);

            var doubleAnimationSec = new DoubleAnimationUsingKeyFrames();
            // SecondChild shrinks from 1 to 0 during the first 0.2 s, before FirstChild reappears.
            doubleAnimationSec.KeyFrames.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            doubleAnimationSec.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.2))));
            doubleAnimationSec.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.4))));
            storyBoard.Children.Add(doubleAnimationSec);
            Storyboard.SetTargetProperty(doubleAnimationSec, new PropertyPath(targetExpersionSec));
            Storyboard.SetTarget(doubleAnimationSec, this.SecondChild);

            // Each call creates a new storyboard, so this handler is attached once to each.
            storyBoard.Completed += Sv_Completed;

            storyBoard.Begin(this.AssociatedObject);
        }

        private void Sv_Completed(object sender, EventArgs e)
        {
            // Collapsed only after the reverse flip, when its ScaleX is already 0; after a forward
            // flip it stays visible.
            this.SecondChild.Visibility = Visibility.Collapsed;
        }

        public FrameworkElement FirstChild
        {
            get { return (FrameworkElement)GetValue(FirstChildProperty); }
            set { SetValue(FirstChildProperty, value); }
        }


        public FrameworkElement SecondChild
        {
            get { return (FrameworkElement)GetValue(SecondChildProperty); }
            set { SetValue(SecondChildProperty, value); }
        }

        public bool ToFilp
        {
            get { return (bool)GetValue(ToFilpProperty); }
            set { SetValue(ToFilpProperty, value); }
        }
    }
}
