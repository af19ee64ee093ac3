/*
 * Lets XAML drive a separate TransitionPresenter element through bindable properties. TPHeight and
 * TPWidth set its size, and UIModel becomes its Content. IsMin and RotateDirection are passed on
 * to its RotateTransition, while IsExpandRight and IsExpandLeft are written onto its DataContext.
 * Each change callback reads the TransitionPresenter property at the moment of the change, so it
 * only has an effect once that property is set. The element the behavior is attached to is used
 * only to hook and unhook a Loaded handler with an empty body.
 */
using Drarinia.Client.Common.Transition;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.EntityModels.Enums;
using System.Windows;
using System.Windows.Interactivity;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// 扩展Transitionpresenter自定义功能
    /// </summary>
    public class TpBehaviour : Behavior<FrameworkElement>
    {
        /// <summary>
        /// 重写绑定事件
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        /// <summary>
        /// 重写解绑事件
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removes the handler added in OnAttached, so the detached element no longer calls
            // into this behavior on Loaded.
            this.AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public FrameworkElement TransitionPresenter
        {
            get { return (FrameworkElement)GetValue(TransitionPresenterProperty); }
            set { SetValue(TransitionPresenterProperty, value); }
        }

        /// <summary>
        /// Typed as FrameworkElement so any element can be bound. The callback returns in every
        /// case, so assigning this property does not push the current size, content or flags to the
        /// new element.
        /// </summary>
        public static readonly DependencyProperty TransitionPresenterProperty =
            DependencyProperty.Register("TransitionPresenter", typeof(FrameworkElement), typeof(TpBehaviour),
            new PropertyMetadata(null, (sender, e) =>
            {

                var theTp = e.NewValue as TransitionPresenter;
                if (theTp == null) return;
            }));

        public double TPHeight
        {
            get
            {
                return (double)GetValue(TPHeightProperty);
            }
            set
            {
                SetValue(TPHeightProperty, value);
            }
        }

        public static readonly DependencyProperty TPHeightProperty =
            DependencyProperty.Register("TPHeight", typeof(double), typeof(TpBehaviour),
            new PropertyMetadata(0.0, (sender, e) =>
             {
                 // The cast cannot fail because the property is registered on TpBehaviour. The
                 // size callbacks accept any FrameworkElement, not only a TransitionPresenter.
                 var theTp = (sender as TpBehaviour).TransitionPresenter;
                 if (null != theTp)
                 {
                     theTp.Height = (double)e.NewValue;
                 }
             }));

        public double TPWidth
        {
            get
            {
                return (double)GetValue(TPWidthProperty);
            }
            set
            {
                SetValue(TPWidthProperty, value);
            }
        }

        public static readonly DependencyProperty TPWidthProperty =
            DependencyProperty.Register("TPWidth", typeof(double), typeof(TpBehaviour),
            new PropertyMetadata(0.0, (sender, e) =>
            {
                var theTp = (sender as TpBehaviour).TransitionPresenter;
                if (null != theTp)
                {
                    // Sets Width directly, overriding any width or binding the presenter had for
                    // that property.
                    theTp.Width = (double)e.NewValue;
                }
            }));

        public bool IsExpandRight
        {
            get
            {
                return (bool)GetValue(IsExpandRightProperty);
            }
            set
            {
                SetValue(IsExpandRightProperty, value);
            }
        }

        public static readonly DependencyProperty IsExpandRightProperty =
            DependencyProperty.Register("IsExpandRight", typeof(bool), typeof(TpBehaviour),
            new PropertyMetadata(false, (sender, e) =>
            {
                var theTp = (sender as TpBehaviour).TransitionPresenter;
                if (null != theTp)
                {
                    // The member is resolved at run time. The DataContext must expose a settable
                    // IsExpandRight that accepts a bool; a null DataContext or a missing member
                    // throws a RuntimeBinderException from inside the callback.
                    dynamic data = theTp.DataContext;
                    data.IsExpandRight = (bool)e.NewValue;
                }
            }));

        public bool IsExpandLeft
        {
            get
            {
                return (bool)GetValue(IsExpandLeftProperty);
            }
            set
            {
                SetValue(IsExpandLeftProperty, value);
            }
        }

        public static readonly DependencyProperty IsExpandLeftProperty =
            DependencyProperty.Register("IsExpandLeft", typeof(bool), typeof(TpBehaviour),
            new PropertyMetadata(false, (sender, e) =>
            {
                var theTp = (sender as TpBehaviour).TransitionPresenter;
                if (null != theTp)
                {
                    // Same runtime binding as IsExpandRight, with the same requirement that the
                    // DataContext exposes a settable IsExpandLeft.
                    dynamic data = theTp.DataContext;
                    data.IsExpandLeft = (bool)e.NewValue;
                }
            }));
        public UIModel UIModel
        {
            get { return (UIModel)GetValue(UIModelProperty); }
            set { SetValue(UIModelProperty, value); }
        }

        public static readonly DependencyProperty UIModelProperty =
            DependencyProperty.Register("UIModel", typeof(UIModel), typeof(TpBehaviour),
            new PropertyMetadata(null, (sender, e) =>
            {
                var theTp = (sender as TpBehaviour).TransitionPresenter;
                // Only a real TransitionPresenter receives the model as Content. Assigning null
                // clears that Content.
                var theTP2 = theTp as TransitionPresenter;
                if (theTP2 != null)
                {
                    theTP2.Content = e.NewValue;
                }
            }));
        public TransFileType? FileType
        {
            get { return (TransFileType?)GetValue(FileTypeProperty); }
            set { SetValue(FileTypeProperty, value); }
        }

        /// <summary>
        /// Has no callback. The value is only stored for bindings and other readers.
        /// </summary>
        public static readonly DependencyProperty FileTypeProperty =
            DependencyProperty.Register("FileType", typeof(TransFileType?), typeof(TpBehaviour),
            new PropertyMetadata(null));


        public bool IsMin
        {
            get { return (bool)GetValue(IsMinProperty); }
            set { SetValue(IsMinProperty, value); }
        }

        public static readonly DependencyProperty IsMinProperty =
            DependencyProperty.Register("IsMin", typeof(bool), typeof(TpBehaviour),
            new PropertyMetadata(false, (sender, e) =>
            {
                // Only a presenter whose Transition is a RotateTransition receives the Min flag;
                // any other transition ignores it.
                if (e.OldValue != e.NewValue)
                {
                    var theTp = (sender as TpBehaviour).TransitionPresenter;
                    var theTP2 = theTp as TransitionPresenter;
                    if (theTP2 != null)
                    {
                        var theTr = theTP2.Transition as RotateTransition;
                        if (theTr != null)
                        {
                            theTr.Min = (bool)e.NewValue;
                        }
                    }
                }
            }));

        public RotateDirection RotateDirection
        {
            get { return (RotateDirection)GetValue(RotateDirectionProperty); }
            set { SetValue(RotateDirectionProperty, value); }
        }

        public static readonly DependencyProperty RotateDirectionProperty =
            DependencyProperty.Register("RotateDirection", typeof(RotateDirection), typeof(TpBehaviour),
            new PropertyMetadata(RotateDirection.Left, (sender, e) =>
            {
                if (e.OldValue != e.NewValue)
                {
                    var theTp = (sender as TpBehaviour).TransitionPresenter;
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

    }
}
