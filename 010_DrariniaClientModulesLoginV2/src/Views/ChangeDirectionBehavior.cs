/*
 * Keeps the Direction of the RotateTransition on the attached TransitionPresenter in step with
 * this behavior's RotateDirection property. OnAttached copies the current value once, and the
 * property-changed callback pushes later changes. If the presenter's Transition is not a
 * RotateTransition, both paths do nothing.
 */
using Drarinia.Client.Common.Transition;
using System.Windows;
using System.Windows.Interactivity;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    public class ChangeDirectionBehavior : Behavior<TransitionPresenter>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            var theTr = AssociatedObject.Transition as RotateTransition;
            if (theTr != null)
            {
                theTr.Direction = RotateDirection;
            }

        }
        public RotateDirection RotateDirection
        {
            get { return (RotateDirection)GetValue(RotateDirectionProperty); }
            set { SetValue(RotateDirectionProperty, value); }
        }

        /// <summary>
        /// The default is Right. A value set in XAML before attachment cannot reach the presenter
        /// through the callback, so OnAttached applies it instead.
        /// </summary>
        public static readonly DependencyProperty RotateDirectionProperty =
            DependencyProperty.Register("RotateDirection", typeof(RotateDirection), typeof(ChangeDirectionBehavior),
            new PropertyMetadata(RotateDirection.Right, (sender, e) =>
            {
                if (e.OldValue != e.NewValue)
                {
                    // AssociatedObject is null until the behavior is attached, so the null check
                    // below also covers changes made before attachment.
                    var theTp = (sender as ChangeDirectionBehavior).AssociatedObject;
                    var theTP2 = theTp as TransitionPresenter;
                    if (theTP2 != null)
                    {
                        var theTr = theTP2.Transition as RotateTransition;
                        if (theTr != null)
                        {
                            theTr.Direction = (RotateDirection)e.NewValue;
                        }
                    }
                }
            }));
        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

    }
}
