using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Controls.AnimationHelper
{
    public static class AnimationExtessions
    {
        /// <summary>
        /// The storyboard that moves the element onto the target, as AnimationHelper builds it.
        /// </summary>
        public static Storyboard GetToTargetElementPath(this FrameworkElement sourceElement, FrameworkElement targetElement, FrameworkElement fullElement)
        {
            return AnimationHelper.GetToTargetElementPath(sourceElement, targetElement, fullElement);
        }

        /// <summary>
        /// Runs the action when the storyboard completes; returns the storyboard.
        /// </summary>
        public static Storyboard CompletedAction(this Storyboard storyboard, Action action)
        {
            storyboard.Completed += (sender, e) => action();
            return storyboard;
        }

        /// <summary>
        /// Restarts the element's repeating storyboards, as AnimationHelper does.
        /// </summary>
        public static void HandleForeverStoryBoard(this FrameworkElement element)
        {
            AnimationHelper.HandleForeverStoryBoard(element);
        }

        /// <summary>
        /// Whether the mouse is over the element's area.
        /// </summary>
        public static bool IsMouseIn(this FrameworkElement element)
        {
            var point = Mouse.GetPosition(element);
            return point.X >= 0 && point.Y >= 0 && point.X <= element.ActualWidth && point.Y <= element.ActualHeight;
        }
    }
}
