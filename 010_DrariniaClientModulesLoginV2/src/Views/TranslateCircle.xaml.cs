/*
 * A WPF user control that shows translation progress as a circle and works through a
 * TranslateCircleViewModel that must be its DataContext before it loads. On Loaded it picks which
 * visuals to show from CacheService.Current.IsZero. It then subscribes to message events, storing
 * their tokens in the view model's SubscriptionTokens. Unless the transition presenter's view
 * model is already translating, it reads the translation parameters and the user's bilingual
 * settings and awaits the view model's HandleTransAction. Unloaded hands cleanup to the view
 * model's UnLoadedAction.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Prism;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.AnimationHelper;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.Modules.LoginV2.ViewModels;
using Drarinia.Client.Service.StaticService;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// TranslateCircle.xaml 的交互逻辑
    /// </summary>
    public partial class TranslateCircle : UserControl
    {
        public static readonly DependencyProperty PercentProperty =
             DependencyProperty.Register("Percent", typeof(string), typeof(TranslateCircle), new PropertyMetadata(null, (sender, e) =>
             {
                 // A null value is skipped, so clearing Percent leaves the last UIPercentModel in
                 // place. Each non-null change replaces the model with a new instance holding the
                 // value's string form.
                 if (e.NewValue != null)
                 {
                     var vm = ((sender) as TranslateCircle).DataContext as TranslateCircleViewModel;
                     vm.PercentUIModel = new UIPercentModel()
                     {
                         Percent = e.NewValue.ToString()
                     };
                 }
             }));
        /// <summary>
        /// 翻译的百分比
        /// </summary>
        public string Percent
        {
            get { return (string)GetValue(PercentProperty); }
            set { SetValue(PercentProperty, value); }
        }

        public static readonly DependencyProperty IsHasFileProperty =
     DependencyProperty.Register("IsHasFile", typeof(bool), typeof(TranslateCircle), new PropertyMetadata(false, (sender, e) =>
     {
         if (e.NewValue != null)
         {
         }
     }));
        /// <summary>
        /// 是否包含压缩包
        /// </summary>
        public bool IsHasFile
        {
            get { return (bool)GetValue(IsHasFileProperty); }
            set { SetValue(IsHasFileProperty, value); }
        }

        public TranslateCircle()
        {
            InitializeComponent();
            // Subscriptions are made in Loaded rather than here, so they can be stored in the view
            // model taken from DataContext.
            Loaded += TranslateCircle_Loaded;
            Unloaded += TranslateCircle_Unloaded;
        }

        private void TranslateCircle_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as TranslateCircleViewModel).UnLoadedAction();
        }

        private void TranslateCircle_Loaded(object sender, RoutedEventArgs e)
        {
            // Visibility is set before Init so that the first frame matches the current mode, even
            // when Init returns early.
            IsZeroChanged();
            Init();
        }


        private async void Init()
        {
            // Each subscription token is passed by ref into the view model's SubscriptionTokens
            // list, so its lifetime follows that view model.
            MessageEventExtessions.Register(EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("HandleRepeatAni", (Arg) =>
            {
                AnimationHelper.HandleForeverStoryBoard(this);
            }, true), ref (DataContext as ViewModelBase).SubscriptionTokens);

            MessageEventExtessions.Register(EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("HandleTranslate", (Arg) =>
            {

            }, true), ref (DataContext as ViewModelBase).SubscriptionTokens);

            MessageEventExtessions.Register(EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("UpdateTranslatePercent", (Arg) =>
            {
                // The event can still arrive after DataContext is cleared, and Handle reads the
                // circle state, so the handler stops here.
                if (DataContext == null)
                {
                    return;
                }
                Handle(Arg);
            }, true), ref (DataContext as ViewModelBase).SubscriptionTokens);

            MessageEventExtessions.Register(EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("UpdateAniEnabled", (Arg) =>
            {
                IsZeroChanged();
            }, true), ref (DataContext as ViewModelBase).SubscriptionTokens);


            // Pars on the presenter's UITransModel carries the four arguments later passed to
            // HandleTransAction.
            var tp = (TpBehaviour.TransitionPresenter) as Common.Transition.TransitionPresenter;
            var ctr = tp.Content as UITransModel;
            if ((tp.DataContext as ViewModelBase).IsTranslating)//翻译中，动画过渡中，时间不要归零
            {
                return;
            }
            var pars = ctr.Pars;
            var dc = (DataContext as TranslateCircleViewModel);
            // The stored configuration is picked by matching the cached current user's name.
            var users = dc.LocalClientService.GetUserConfiguration((y, k) => y == CacheService.Current.User.UserName);
            // Any DoubleLang value other than 无 turns on bilingual output. Only 前行 also sets
            // IsBeforePagrah.
            dc.IsDoubleLang = users.DoubleLang != DoubleLangEnum.无 ? true : false;
            dc.IsBeforePagrah = users.DoubleLang == DoubleLangEnum.前行 ? true : false;
            await dc.HandleTransAction(pars.Item1, pars.Item2, pars.Item3, pars.Item4);
        }

        private void Handle(MessageEventArg Arg)
        {
            // Visibility is checked again because IsZero may have changed since the control
            // loaded.
            IsZeroChanged();

            double a = 0;
            // The message data is read as a percentage and scaled by 3.6 degrees per percent. For
            // example, "25" gives StartAngle + 90, and "100" gives StartAngle + 360, a full
            // circle.
            if (double.TryParse(Arg.MessageData.ToString(), out a))
            {
                ZeroCircle.EndAngle = ZeroCircle.StartAngle + a * 3.6;
            }
            else
            {
                // Data that is not a number sets the end angle to -90.
                ZeroCircle.EndAngle = -90;
            }
        }

        /// <summary>
        /// The two groups of visuals are exclusive. When IsZero is true, only ZeroCircle shows;
        /// otherwise filpinner, outerGrid and filppath show and ZeroCircle is hidden.
        /// </summary>
        private void IsZeroChanged()
        {
            if (CacheService.Current.IsZero)
            {
                filpinner.Visibility = Visibility.Collapsed;
                outerGrid.Visibility = Visibility.Collapsed;
                filppath.Visibility = Visibility.Collapsed;
                ZeroCircle.Visibility = Visibility.Visible;
            }
            else
            {
                filpinner.Visibility = Visibility.Visible;
                outerGrid.Visibility = Visibility.Visible;
                filppath.Visibility = Visibility.Visible;
                ZeroCircle.Visibility = Visibility.Collapsed;
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

          

        }
    }
}
