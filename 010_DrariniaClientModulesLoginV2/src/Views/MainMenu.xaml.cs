/*
 * Code-behind for a menu view that keeps its MainMenuViewModel in step with the shared transition
 * presenter and plays the menu's storyboards. When the view loads, it finds the presenter through
 * the behavior on root, subscribes to named message events, and copies the current file name and
 * type from the presenter's content or view model. The IsHasFile dependency property and the
 * HandleHasFile/HandleNoFile pair animate between the menu and file states. The expand methods
 * toggle the view model's IsExpandMenu, IsExpandLeft and IsExpandRight flags and hide the adorner
 * on Up whenever the menu closes. HandleHasFile and HandleNoFile share StoryIntSeed so that the
 * reverse animation matches the forward one.
 */
using Drarinia.Client.Common.Prism;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.Modules.LoginV2.ViewModels;
using Drarinia.Client.Service.StaticService;
using Prism.Commands;
using System;
using System.Windows;
using System.Windows.Controls;
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.Controls.Attched;
using System.Windows.Media.Animation;
using Drarinia.Client.Common.Transition;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// MainMenu.xaml 的交互逻辑
    /// </summary>
    public partial class MainMenu : UserControl
    {
        #region DependencyProperty
        /// <summary>
        /// When IsHasFile turns true and the presenter has been found, the change is held back and
        /// copied to the view model only once the presenter's next TransitionEnd fires. A false
        /// value is copied at once. If the presenter field is still null, a true value is never
        /// copied.
        /// </summary>
        public static readonly DependencyProperty IsHasFileProperty =
            DependencyProperty.Register("IsHasFile", typeof(Boolean), typeof(MainMenu), new PropertyMetadata(false, (sender, e) =>
            {
                if (e.NewValue != null)
                {
                    var Menu = sender as MainMenu;
                    var vm = Menu.DataContext as MainMenuViewModel;

                    if ((bool)e.NewValue)
                    {
                        if (Menu.TransitionPresenter != null)
                        {
                            // The handler is declared as null first so the delegate can refer to
                            // itself and detach after its first run, which makes each true value
                            // apply exactly once.
                            RoutedEventHandler transitionEnd = null;
                            transitionEnd = delegate
                            {
                                vm.IsHasFile = (bool)e.NewValue;
                                Menu.TransitionPresenter.TransitionEnd -= transitionEnd;
                            };
                            Menu.TransitionPresenter.TransitionEnd += transitionEnd;
                        }
                    }
                    else
                    {
                        vm.IsHasFile = (bool)e.NewValue;
                    }

                }
            }));
        public static readonly DependencyProperty IsCornerProperty =
            DependencyProperty.Register("IsCorner", typeof(Boolean), typeof(MainMenu), new PropertyMetadata(false, (sender, e) =>
            {
                if (e.NewValue != null)
                {
                    var Menu = sender as MainMenu;
                    var vm = Menu.DataContext as MainMenuViewModel;
                }
            }));
        #endregion

        /// <summary>
        /// Set in MainMenu_Loaded, so it stays null until the view has loaded and the IsHasFile
        /// callback skips the deferred path before then.
        /// </summary>
        private TransitionPresenter TransitionPresenter;

        #region Ctor
        public MainMenu()
        {
            InitializeComponent();
            this.Loaded += MainMenu_Loaded;
            this.Unloaded += MainMenu_Unloaded;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Assumes DataContext derives from ViewModelBase; the cast has no null check.
        /// </summary>
        private void MainMenu_Unloaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ViewModelBase).UnLoadedAction();
        }

        /// <summary>
        /// Init must run after DataContext is set, because every subscription registers its token
        /// into the view model's SubscriptionTokens by ref and the file-state sync below reads the
        /// view model directly.
        /// </summary>
        void Init()
        {
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("HandleRepeatAni", delegate(MessageEventArg Arg)
            {
                Drarinia.Client.Controls.AnimationHelper.AnimationHelper.HandleForeverStoryBoard(this);
            }).Register(ref (this.DataContext as ViewModelBase).SubscriptionTokens);
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("MainMenuLangCollapsed", delegate(MessageEventArg Arg)
            {
            }).Register(ref (this.DataContext as ViewModelBase).SubscriptionTokens);
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("MainMenuLangExpand", delegate(MessageEventArg Arg)
            {
            }).Register(ref (this.DataContext as ViewModelBase).SubscriptionTokens);
            // MessageData is cast straight to TransFileType, so the sender must put that enum in
            // the message.
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("UpdateFileType", delegate(MessageEventArg Arg)
            {
               
                var vm = this.DataContext as MainMenuViewModel;

              
                vm.FileType = (TransFileType)Arg.MessageData;

            }).Register(ref (this.DataContext as ViewModelBase).SubscriptionTokens);
            // The command runs only after HideFourMenu finishes, so the four-item menu has left
            // the screen before translation starts. The Completed handler removes itself, so each
            // message triggers one command.
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("StartTranslate", delegate(MessageEventArg Arg)
            {
                var Storyboard = this.Resources["HideFourMenu"] as Storyboard;
                EventHandler completed = null;
                completed = delegate
                {
                    (this.DataContext as MainMenuViewModel).ToTranslateCommand.Execute(Arg.MessageData);
                    Storyboard.Completed -= completed;
                };
                Storyboard.Completed += completed;
                Storyboard.Begin();
            }).Register(ref (this.DataContext as ViewModelBase).SubscriptionTokens);


            var transitionPresenter = TpBehaviour.TransitionPresenter as TransitionPresenter;
            var logedMenuModel = transitionPresenter.Content as UILogedMenuModel;
            // Runs only when the view model does not yet report a file. Example: if the
            // presenter's content is a UILogedMenuModel with FileType set, IsHasFile becomes true
            // and the name and type are copied from it. If the content is some other type,
            // logedMenuModel is null, the access throws, and the catch sets false.
            if (!(this.DataContext as MainMenuViewModel).IsHasFile)
            {
                try
                {
                    (this.DataContext as MainMenuViewModel).IsHasFile = logedMenuModel.FileType.HasValue;
                }
                catch
                {
                    (this.DataContext as MainMenuViewModel).IsHasFile = false;
                }
                if ((this.DataContext as MainMenuViewModel).IsHasFile)
                {
                    (this.DataContext as MainMenuViewModel).TransFileName = (transitionPresenter.DataContext as ViewModelBase).TransFileName;
                    (this.DataContext as MainMenuViewModel).FileType = logedMenuModel.FileType;
                }
                else
                {
                    // Fallback for when the content carries no file type: the presenter's
                    // DataContext is treated as a LoginViewModel, and its IsHasFile decides
                    // whether its file name and type are adopted.
                    if ((transitionPresenter.DataContext as LoginViewModel).IsHasFile)
                    {
                        (this.DataContext as MainMenuViewModel).IsHasFile = true;
                        (this.DataContext as MainMenuViewModel).TransFileName = (transitionPresenter.DataContext as ViewModelBase).TransFileName;
                        (this.DataContext as MainMenuViewModel).FileType = (transitionPresenter.DataContext as ViewModelBase).TransFileType;
                    }
                }
            }
            else
            {
                (this.DataContext as MainMenuViewModel).TransFileName = (transitionPresenter.DataContext as ViewModelBase).TransFileName;
                (this.DataContext as MainMenuViewModel).FileType = (transitionPresenter.DataContext as ViewModelBase).TransFileType;
            }

        }

        private void MainMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes the first behavior attached to root as a TpBehaviour, so the XAML must list
            // that behavior first.
            TransitionPresenter = (Interaction.GetBehaviors(root)[0] as TpBehaviour).TransitionPresenter as TransitionPresenter;
            Init();
        }

        /// <summary>
        /// Marks the presenter content as entered from the menu before opening the left panel.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HandleMenusVar();
            HandleLeft();
        }
        private void Grid_MouseLeftButtonDown_2(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HandleMenusVar();
            HandleRight();
        }
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process at once with exit code 0.
            Environment.Exit(0);
        }

        /// <summary>
        /// If nothing is expanded, the menu opens. If the menu is open, it closes and the adorner
        /// on Up is hidden. When only a side panel is open, nothing changes.
        /// </summary>
        public void HiddenAll()
        {
            var ViewModel = this.DataContext as MainMenuViewModel;
            if (!ViewModel.IsExpandMenu && !ViewModel.IsExpandLeft && !ViewModel.IsExpandRight)
            {
                ViewModel.IsExpandMenu = true;
            }
            else
            {
                if (ViewModel.IsExpandMenu)
                {
                    Up.SetValue(AdornerAttched.IsShowAdornerProperty, false);
                    ViewModel.IsExpandMenu = false;
                }
            }

        }

        #region 展开动画
        /// <summary>
        /// All three flags are set in one deferred action, so the left panel opens while the menu
        /// and the right panel close together.
        /// </summary>
        private void HandleLeft()
        {
            var ViewModel = this.DataContext as MainMenuViewModel;
            PrismAsyncHelper.DelayAction(() =>
            {
                Up.SetValue(AdornerAttched.IsShowAdornerProperty, false);
                ViewModel.IsExpandMenu = false;
                ViewModel.IsExpandLeft = true;
                ViewModel.IsExpandRight = false;
            }, 0.01);
        }
        private void HandleRight()
        {
            var ViewModel = this.DataContext as MainMenuViewModel;
            PrismAsyncHelper.DelayAction(() =>
            {
                Up.SetValue(AdornerAttched.IsShowAdornerProperty, false);
                ViewModel.IsExpandMenu = false;
                ViewModel.IsExpandRight = true;
                ViewModel.IsExpandLeft = false;
            }, 0.01);
        }

        /// <summary>
        /// IsShowMenu decides the direction: when it is true, a closed menu opens through a
        /// deferred action that also closes both side panels. When it is false, an open menu closes
        /// at once and the adorner is hidden.
        /// </summary>
        public void HandleMenu()
        {
            var ViewModel = this.DataContext as MainMenuViewModel;
            if (ViewModel.IsShowMenu)
            {
                if (!ViewModel.IsExpandMenu)
                {
                    PrismAsyncHelper.DelayAction(() =>
                    {
                        ViewModel.IsExpandMenu = true;
                        ViewModel.IsExpandRight = false;
                        ViewModel.IsExpandLeft = false;
                    }, 0.01);
                }
            }
            else
            {
                if (ViewModel.IsExpandMenu)
                {
                    Up.SetValue(AdornerAttched.IsShowAdornerProperty, false); ViewModel.IsExpandMenu = false;
                }
            }
        }

        /// <summary>
        /// Follows the same rules as HandleMenu and also writes a console line when it closes the
        /// right panel.
        /// </summary>
        public void HandleMenu2()
        {
            var ViewModel = this.DataContext as MainMenuViewModel;
            if (ViewModel.IsShowMenu)
            {
                if (!ViewModel.IsExpandMenu)
                {
                    PrismAsyncHelper.DelayAction(() =>
                    {
                        ViewModel.IsExpandMenu = true;
                        ViewModel.IsExpandRight = false;
                        System.Console.WriteLine(($" ViewModel.IsExpandRight = false 2"));
                        ViewModel.IsExpandLeft = false;
                    }, 0.01);
                }
            }
            else
            {
                if (ViewModel.IsExpandMenu)
                {
                    Up.SetValue(AdornerAttched.IsShowAdornerProperty, false); 
                    ViewModel.IsExpandMenu = false;
                }
            }
        }

        public bool IsHasFile
        {
            get { return (bool)GetValue(IsHasFileProperty); }
            set { SetValue(IsHasFileProperty, value); }
        }
        public bool IsCorner
        {
            get { return (bool)GetValue(IsCornerProperty); }
            set { SetValue(IsCornerProperty, value); }
        }

        #endregion
        private void MenuItem_Click2(object sender, RoutedEventArgs e)
        {
            var ViewModel = this.DataContext as MainMenuViewModel;
        }

        int StoryIntSeed = 0;

        /// <summary>
        /// Chooses one of MenuToFile0 to MenuToFile3 and never repeats the previous choice. Next(0,
        /// 4) yields 0 to 3, and a repeat is moved up by one, or down to 2 when it is 3. For
        /// example, previous 1 and drawn 1 gives 2, and previous 3 and drawn 3 gives 2.
        /// </summary>
        public void HandleHasFile()
        {
            Random rd = new Random();
            int IntSeed = rd.Next(0, 4);
            if(IntSeed == StoryIntSeed)
            {
                if (IntSeed != 3)
                {
                    IntSeed++;
                }
                else
                {
                    IntSeed--;
                }
                
            }
            // Stored so that HandleNoFile plays FileToMenu with the same index. Before any call it
            // is 0, so FileToMenu0 is used.
            StoryIntSeed = IntSeed;
            var Storyboard = this.Resources[$"MenuToFile{StoryIntSeed}"] as Storyboard;
            Storyboard?.Begin();
        }
        /// <summary>
        /// Plays the reverse storyboard that matches the last HandleHasFile. When it finishes, a
        /// file whose name is set and that is not being translated is opened through the local
        /// client service. Its name is then cached in CacheService and announced with
        /// UpdateTranslateFileName. The handler detaches itself after running.
        /// </summary>
        public void HandleNoFile()
        {
            var Storyboard = this.Resources[$"FileToMenu{StoryIntSeed}"] as Storyboard;
            EventHandler completed = null;
            completed = delegate
            {
                var transitionPresenter = TpBehaviour.TransitionPresenter as TransitionPresenter;
                if (!string.IsNullOrEmpty((transitionPresenter.DataContext as ViewModelBase).TransFileName))
                {
                    if (!(transitionPresenter.DataContext as ViewModelBase).IsTranslating)
                    {
                        Service.WcfService.LocalClientService.OpenTransletedFile((transitionPresenter.DataContext as ViewModelBase).TransFileName
                             );
                        CacheService.Current.TransFileName = (transitionPresenter.DataContext as ViewModelBase).TransFileName;
                        MessageBase.NotifyObject("UpdateTranslateFileName", null);
                    }
                }

                Storyboard.Completed -= completed;
            };
            Storyboard.Completed += completed;
            Storyboard?.Begin();
        }

        private void grback_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Only flags the presenter content as entered from the menu.
        /// </summary>
        private void Down_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMenusVar();
        }
        /// <summary>
        /// Flags the presenter's UILogedMenuModel as entered from the menu. This does nothing if the
        /// content is not that type.
        /// </summary>
        void HandleMenusVar()
        {
            var transitionPresenter = TpBehaviour.TransitionPresenter as TransitionPresenter;
            var logedMenuModel = transitionPresenter.Content as UILogedMenuModel;
            if (logedMenuModel != null)
            {
                logedMenuModel.FromMenu = true;
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void ToolTip_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
         
        }

        private void logGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
         
        }

        private void Up_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMenusVar();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
        
        }

        /// <summary>
        /// After the menu appears, the adorner on Up follows the cached ShowAdorner setting.
        /// HideFourMenu_Completed always hides it.
        /// </summary>
        private void ShowFourMenu_Completed(object sender, EventArgs e)
        {
            Up.SetValue(AdornerAttched.IsShowAdornerProperty, CacheService.Current.ShowAdorner); 
        }

        private void Storyboard_Completed_1(object sender, EventArgs e)
        {
         
        }

        private void HideFourMenu_Completed(object sender, EventArgs e)
        {
            Up.SetValue(AdornerAttched.IsShowAdornerProperty, false); 
        }

        private void grid_Loaded_1(object sender, RoutedEventArgs e)
        {
        }

        private void logGrid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Logo and KRLogo use opposite tests on the same region, so exactly one of them is
        /// visible: KRLogo when the region is KR and Logo otherwise.
        /// </summary>
        private void Logo_Loaded(object sender, RoutedEventArgs e)
        {
          
            if (CountryBase.CountryRegion == CountryRegion.KR)
            {
                (sender as FrameworkElement).Visibility = Visibility.Collapsed;
            }
            else
            {
                (sender as FrameworkElement).Visibility = Visibility.Visible; 
            }
        }

        private void KRLogo_Loaded(object sender, RoutedEventArgs e)
        {
          
            if (CountryBase.CountryRegion == CountryRegion.KR)
            {
                (sender as FrameworkElement).Visibility = Visibility.Visible;
            }
            else
            {
                (sender as FrameworkElement).Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
