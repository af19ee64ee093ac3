using System;
using System.Windows;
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
    }
}
