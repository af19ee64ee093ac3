/*
 * Code-behind for a WPF view that shows a login block and a draggable logo block, and after each
 * drag decides whether to dock the logo into a corner state or slide it back to a normal spot.
 * Login_Loaded wires view-model property streams and message-tag receivers. The logo's position is
 * measured against named reference elements (leftline, rightline, bigTL and the like), and
 * storyboards from AnimationHelper move it. Their Completed handlers (Tocorner_Completed,
 * ToNormal_Completed) write IsCorner and MenuModel back to the view model. The same view also
 * starts file translation on drop, expands the language panels, resets everything on Restart and
 * runs a looping demo guide. MDX/MDY, fromOverChanged and the guide flags are the state these
 * paths share.
 */
using Drarinia.Client.Basic;
using static Drarinia.Client.Basic.LanguageManager;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Transition;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls;
using Drarinia.Client.Controls.AnimationHelper;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.Controls.Themes;
using static Drarinia.Client.Controls.Themes.TimeSpanManager;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Modules.Components.ViewModels;
using Drarinia.Client.Modules.Components.Views;
using Drarinia.Client.Modules.LoginV2.ViewModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.ClientService;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.Model;
using Microsoft.Expression.Controls;
using Microsoft.Expression.Interactivity.Layout;
using Microsoft.Expression.Shapes;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : UserControl
    {
        /// <summary>
        /// Read once in Login_Loaded; the corner handlers compare against it and refuse to dock on
        /// the edge that matches.
        /// </summary>
        private TaskBarLocation TaskBarLocation;
        private bool preDragged;
        private bool fromCorner;
        /// <summary>
        /// Element the guide arrow and file travel to; set from HandleFirstGuide after the first
        /// placement and read by CaculateMove, so the guide loop must not start before that.
        /// </summary>
        private FrameworkElement target;
        private AnimationHelper.MoveDirection MoveDirection;
        /// <summary>
        /// Source and target paths of the last file sent for translation by HandleTrans.
        /// </summary>
        private string SourcePath;
        private string TargetPath;
        private Grid GR;
        /// <summary>
        /// Filled by CaculateMove from GRLocation and GRFile; the two lists are used in parallel,
        /// so Elements[i] is the file that belongs to Containers[i].
        /// </summary>
        private List<Grid> Containers;
        private List<Grid> Elements;
        private bool fromDrag = false;
        /// <summary>
        /// Starts true and is set true again when hover leaves a non-corner logo;
        /// HandleToggleMenuClick consumes it to pick how the next click changes IsToggleMenu.
        /// </summary>
        private bool fromOverChanged = true;
        /// <summary>
        /// Set by HideDemoGuide; the running guide loop checks it at the end of each cycle and
        /// clears its panels instead of repeating.
        /// </summary>
        private bool stopRepeatGiude = false;
        /// <summary>
        /// Becomes true after one full guide cycle; until then clicks on maskGuide do not close the
        /// guide.
        /// </summary>
        private bool hasRepeatOneGuide = false;
        /// <summary>
        /// Last container index of the previous guide cycle, -1 before any cycle; it is static, so
        /// all instances of this view share it. CaculateMove rerolls its order until the first stop
        /// differs from it.
        /// </summary>
        private static int SBINT = -1;
        LoginViewModel ViewModel;



        #region Life event handler

        /// <summary>
        /// All wiring that needs the view model or the hosting window is left to Login_Loaded,
        /// because both are read from the loaded control.
        /// </summary>
        public Login()
        {
            InitializeComponent();
            this.Loaded += Login_Loaded;
        }

        public List<StyleToColor> Themes { get; set; }
        /// <summary>
        /// Switches animation timing: with isZero true the To* placement methods pass a duration of
        /// 0 through TimeManger.IsZero. In either case the TimeSpanManager held in GenericV2.xaml
        /// gets its Unit reloaded from Normal.xaml.
        /// </summary>
        private void ChangeTimeSpan(bool isZero)
        {
            CacheService.Current.IsZero = isZero;
            TimeManger.IsZero = isZero;
            // Loads the theme dictionary by pack URI and takes the TimeSpanManager stored under
            // the key "TimeSpanManager"; the `as` casts give null, and the next line throws, if
            // either lookup fails.
            var timeManger = Application.LoadComponent(new Uri("/Drarinia.Client.Controls;component/Themes/GenericV2.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            var source = timeManger["TimeSpanManager"] as TimeSpanManager;
            source.Unit.Source = new Uri("/Drarinia.Client.Controls;component/Themes/TimeSpanManager/Normal.xaml", UriKind.RelativeOrAbsolute);
        }



        private void Login_Loaded(object sender, RoutedEventArgs e)
        {
            // Taskbar side is taken once here; if the taskbar moves later, the corner handlers
            // still use this value.
            TaskBarLocation = TaskBarHelper.GetTaskBarLocation();

            // Every receiver and stream below uses this reference, so the DataContext must already
            // be a LoginViewModel when the control loads.
            ViewModel = this.DataContext as LoginViewModel;


            // Registered with an empty body, so HandleFirstGuide messages arrive here and are
            // ignored.
            MessageReceiver.MessageReceive(ViewModel, Basic.MessageTag.HandleFirstGuide.ToString(), Arg =>
            {
            });

            // Expand stream: it keeps only the IsExpandRight/IsExpandLeft changes and snapshots
            // both as a tuple. Throttle waits for 0.2 s of quiet, so a flip to true and back
            // within 0.2 s emits only the final tuple. DistinctUntilChanged then drops a tuple
            // equal to the last one sent. Throttle emits off the UI thread, so ObserveOn moves the
            // handler onto the dispatcher before it touches elements.
            Observable.FromEventPattern<PropertyChangedEventArgs>(ViewModel, "PropertyChanged")
                .Where(d => d.EventArgs.PropertyName == nameof(ViewModel.IsExpandRight) || d.EventArgs.PropertyName == nameof(ViewModel.IsExpandLeft))
                .Select(_ => (ViewModel.IsExpandRight, ViewModel.IsExpandLeft))
                .Throttle(TimeSpan.FromSeconds(0.2))
                .DistinctUntilChanged()
                .ObserveOn(Application.Current.Dispatcher)
                .Subscribe(t =>
                {
                    // Order matters: HandleExpandLang may first move the logo out of the panel's
                    // way, then MakeExpand scales the panels.
                    HandleExpandLang(t);
                    MakeExpand();
                });

            // Hover stream: same pattern for IsOverOnMenu with a 0.3 s quiet period, so brief
            // passes over the menu or drag-over flicker do not relayout the logo.
            Observable.FromEventPattern<PropertyChangedEventArgs>(ViewModel, "PropertyChanged")
                .Where(d => d.EventArgs.PropertyName == nameof(ViewModel.IsOverOnMenu))
                .Select(_ => ViewModel.IsOverOnMenu)
                .Throttle(TimeSpan.FromSeconds(0.3))
                .DistinctUntilChanged()
                .ObserveOn(Application.Current.Dispatcher)
                .Subscribe(t =>
                {
                    HandledOverOnMenu(t);
                });
            // Sent by HandleAniEnable after the timing switch, so the forever-running storyboards
            // restart with the new durations.
            MessageReceiver.MessageReceive(ViewModel, Basic.MessageTag.HandleRepeatAni.ToString(), Arg =>
            {
                AnimationHelper.HandleForeverStoryBoard(this);
            });

            // Only acts in the Second view process. A MemoriesAndFiles window that already exists
            // is restored from minimized, or an info message is shown if it is already visible.
            // Otherwise Arg is parsed as a bool flag and a new window opens centered.
            MessageReceiver.MessageReceive(ViewModel, Basic.MessageTag.ShowMemoriesAndFiles.ToString(), Arg =>
            {
                if (CacheService.Current.ViewProcess != CurrentViewProcess.Second)
                {
                    return;
                }
                // Two scans of the window list: Any to test, then First to fetch the same window.
                if (Application.Current.Windows.Cast<Window>().Any(Win => Win.GetType() == typeof(MemoriesAndFiles)))
                {
                    var currWin = Application.Current.Windows.Cast<Window>().First(Win => Win.GetType() == typeof(MemoriesAndFiles));
                    if (currWin.WindowState == WindowState.Minimized)
                    {
                        currWin.WindowState = WindowState.Normal;
                    }
                    else
                    {
                        MessageBase.Info(Lang.StringMsg_MainWindowIsOpen);
                    }
                }
                else
                {
                    //IsShowWithMemory
                    CacheService.Current.IsShowWithMemory = bool.Parse(Arg.ToString());
                    // bool.Parse above accepts only "True"/"False" text, in any case; other Arg
                    // values throw before the window is created.
                    var target = new MemoriesAndFiles
                    {
                        WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                        ShowInTaskbar = true
                    };
                    target.Show();
                }
            });
            MessageReceiver.MessageReceive(ViewModel, Basic.MessageTag.UpdateToggleMenu.ToString(), Arg =>
            {
                ViewModel.IsToggleMenu = !ViewModel.IsToggleMenu;
            });
            // Before resetting, every secondary window that is a Prism DefaultWindow popup is
            // closed, so no dialog stays over the reset login UI; other secondary windows stay
            // open.
            MessageReceiver.MessageReceive(ViewModel, Basic.MessageTag.Restart.ToString(), Arg =>
            {
                // The intermediate ToList calls only copy the sequence; the result is the non-main
                // windows whose type is DefaultWindow.
                var target = Application.Current.Windows.Cast<Window>()
                            .ToList()
                            .Where(window => window != Application.Current.MainWindow)
                            .ToList()
                            .Where(T => T is Prism.Interactivity.DefaultPopupWindows.DefaultWindow)
                            .ToList();
                target.ForEach(W => W.Close());
                Restart();
            });

            // Arg is parsed as a bool: false hides the hosting window and true shows it; text
            // other than a bool throws.
            MessageReceiver.MessageReceive(ViewModel, Basic.MessageTag.ShowOrHideFloatWindow.ToString(), Arg =>
            {
                if (!bool.Parse(Arg.ToString()))
                {
                    Window.GetWindow(this).Hide();
                }
                else
                {
                    Window.GetWindow(this).Show();
                }
            });
            // Updating only hides the window; nothing in this view shows it again except a later
            // ShowOrHideFloatWindow(true).
            MessageReceiver.MessageReceive(ViewModel, Basic.MessageTag.Updating.ToString(), Arg =>
            {
                Window.GetWindow(this).Hide();
            });

            // Here the receiver is a method group, unlike the inline lambdas above; CloseNotify
            // goes through this tag.
            MessageReceiver.MessageReceive(this.ViewModel, MessageTag.ShowOrHideSmallNotify.ToString(), ShowOrHideSmallNotify);
            // Closing is hooked on the hosting window, which exists only once the control is
            // loaded; Login_Closing lets the view model veto the close.
            Window.GetWindow(this).Closing += Login_Closing;

            Lib.Log.Log.Info("Has Server End!");
            // Registered with an empty body; ToHandleTrans messages are accepted and ignored here.
            MessageReceiver.MessageReceive(ViewModel, MessageTag.ToHandleTrans.ToString(), Arg =>
            {
            });
        }

        /// <summary>
        /// Goes through the message tag instead of touching smallNotify, so it works once
        /// Login_Loaded has registered the receiver; the false payload is not a NotifyData and so
        /// reaches the hide branch.
        /// </summary>
        public void CloseNotify()
        {
            MessageBase.NotifyObject(MessageTag.ShowOrHideSmallNotify.ToString(), false);
        }

        /// <summary>
        /// Shows the small notice a NotifyData carries while its IsShow is set; anything else, such
        /// as false, hides it.
        /// </summary>
        private void ShowOrHideSmallNotify(dynamic arg)
        {
            // Any payload that is not a NotifyData becomes null here, which clears the notice's
            // DataContext as well as hiding it.
            var data = arg as NotifyData;
            smallNotify.DataContext = data?.Info;
            smallNotify.Visibility = data != null && data.IsShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The popup's DataContext arrives as a MessageNotification wrapper; replacing it with its
        /// Content lets the window's bindings read the payload directly. The cast throws if the
        /// wrapper type differs.
        /// </summary>
        private void ConfirmWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var window = (Window)sender;
            window.DataContext = ((MessageNotification)window.DataContext).Content;
        }

        /// <summary>
        /// With t true (pointer settled over the menu), a cornered logo first gets a full menu
        /// model: the translation model while translating, the logged-in menu otherwise.
        /// ToNormalLayOut then pulls it out of the corner. With t false on a non-corner logo, only
        /// fromOverChanged is set, so the next click recomputes the toggle from IsShowMenu.
        /// </summary>
        private void HandledOverOnMenu(bool t)
        {
            if (t)
            {
                if (ViewModel.IsCorner)
                {
                    if (!ViewModel.IsTranslating)
                    {
                        ViewModel.MenuModel = new UILogedMenuModel();
                    }
                    else
                    {
                        ViewModel.MenuModel = new UITransModel();
                    }
                }
                ToNormalLayOut();
            }
            else
            {
                if (!ViewModel.IsCorner)
                {
                    fromOverChanged = true;
                }
            }
        }

        /// <summary>
        /// An unmoved, cornered logo (MDX/MDY still equal MDLogo) is relaid out and nothing else
        /// runs. Otherwise the logo's offset from the line on the side being expanded decides
        /// whether it would sit under the panel. Right: X in (-459, -240], e.g. -300, moves it with
        /// ToNormalRight2. Left: X in [0, 219), e.g. 100, uses ToNormalLeft2. The 0.1 s delay lets
        /// the throttled panel change start first.
        /// </summary>
        private void HandleExpandLang((bool IsExpandRight, bool IsExpandLeft) t)
        {
            if (MDX == MDLogo.X
                && MDY == MDLogo.Y)
            {
                if (ViewModel.IsCorner)
                {
                    HandleLayout();
                    return;
                }
            }

            if (t.IsExpandRight)
            {
                var Point1 = startlogogrid_Outer.TranslatePoint(new Point(0, 0), rightline);
                if (Point1.X <= -(240) && Point1.X > -(220 + 239))
                {
                    PrismAsyncHelper.DelayAction(() =>
                    {

                        ToNormalRight2();
                    }, 0.1);
                }
            }
            else if (t.IsExpandLeft)
            {
                var Point1 = startlogogrid_Outer.TranslatePoint(new Point(0, 0), leftline);
                if (Point1.X < 219 && Point1.X >= 0)
                {
                    PrismAsyncHelper.DelayAction(() =>
                    {
                        ToNormalLeft2();
                    }, 0.1);
                }
            }
        }

        /// <summary>
        /// CanExitAction's result is used directly as Cancel: true keeps the window open.
        /// </summary>
        private void Login_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = ViewModel.CanExitAction();
        }

        #endregion

        #region UI event handler

        /// <summary>
        /// Login块拖动过程中，带动Logo块做相同移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MDLogin_Dragging(object sender, MouseEventArgs e)
        {
            // Keeps the logo centered on the login block while it is dragged, plus the translate
            // offset. Example: MDLogin.X 100, loginGrid 400 wide, logo 140 wide, translate.X 0
            // gives 100 + 130 + 0 = 230. Restart and Restart_Completed use the same formula.
            this.MDLogo.X = MDLogin.X + (loginGrid.ActualWidth - this.startlogogrid_Outer.ActualWidth) / 2 + translate.X;
            this.MDLogo.Y = MDLogin.Y + (loginGrid.ActualHeight - this.startlogogrid_Outer.ActualHeight) / 2 + translate.Y;
        }
        /// <summary>
        /// Logo position recorded by ToNormal_Completed; ToNormalLayOut and HandleExpandLang
        /// compare against it to tell whether the logo has moved since its last normal placement.
        /// </summary>
        double MDX = 0;
        double MDY = 0;
        /// <summary>
        /// The drag behavior raises DragBegun on press and Dragging only on movement, so clearing
        /// IsMenuDragging here lets DragFinished tell a plain click (still false) from a real drag.
        /// </summary>
        private void MDLogo_DragBegun(object sender, MouseEventArgs e)
        {
            ViewModel.IsMenuDragging = false;
            ViewModel.IsMenuDragStart = true;
        }
        int Tindex = 0;
        int Cindex = 1;
        /// <summary>
        /// Movement marks the gesture as a drag. A cornered logo that still shows the corner model
        /// is switched to the full menu and relaid out as soon as the user pulls it.
        /// </summary>
        private void MDLogo_Dragging(object sender, MouseEventArgs e)
        {
            ViewModel.IsMenuDragging = true;
            preDragged = true;

            if (ViewModel.IsCorner)
            {
                fromDrag = true;
            }
            if (ViewModel.IsCorner && ViewModel.MenuModel is UICornerModel)
            {
                ViewModel.MenuModel = new UILogedMenuModel();
                ViewModel.IsCorner = false;
                ToNormalLayOut();
            }
        }

        /// <summary>
        /// Click handling runs first (restore from corner, clear the file flag, toggle the menu);
        /// edge docking is tested afterwards. A side counts only at an exact rounded offset: -69.6
        /// rounds to -70 and docks left, -69.4 rounds to -69 and does not. IsMenuDragStart is
        /// cleared last, after every handler has read the gesture state.
        /// </summary>
        private void MDLogo_DragFinished(object sender, MouseEventArgs e)
        {
            HandleCornerToNormal();

            HandleHasFile();

            HandleToggleMenuClick();

            if (Math.Round(startlogogrid_Outer.TranslatePoint(new Point(0, 0), leftline).X) == -70)
            {
                HandleLeftCorner();
            }
            else
            {
                HandleOtherCorner();
            }

            ViewModel.IsMenuDragStart = false;
        }

        /// <summary>
        /// Tries right (rounded X of -170 from rightline), then top (rounded Y of -70 from
        /// topline); anything else goes to HandleBottomCorner, which does nothing unless its own
        /// -170 test matches.
        /// </summary>
        private void HandleOtherCorner()
        {
            if (Math.Round(startlogogrid_Outer.TranslatePoint(new Point(0, 0), rightline).X) == -170)
            {
                HandleRightCorner();
            }
            else
            {
                if (Math.Round(startlogogrid_Outer.TranslatePoint(new Point(0, 0), topline).Y) == -70)
                {
                    HandleTopCorner();
                }
                else
                {
                    HandleBottomCorner();
                }
            }
        }

        /// <summary>
        /// A bottom dock needs the rounded offset from bottomline to be exactly -170; if the
        /// taskbar was found at the bottom, the logo is marked non-corner instead of docking.
        /// </summary>
        private void HandleBottomCorner()
        {
            if (Math.Round(startlogogrid_Outer.TranslatePoint(new Point(0, 0), bottomline).Y) == -170)
            {
                if (TaskBarLocation != TaskBarLocation.Bottom)
                {
                    MoveDirection = AnimationHelper.MoveDirection.Down;
                    this.ToCornerDown();
                }
                else
                {
                    ViewModel.IsCorner = false;
                }
            }
        }

        /// <summary>
        /// Each edge handler records MoveDirection and starts the matching ToCorner* animation, or,
        /// when the taskbar location matches the value it checks, leaves IsCorner false so the logo
        /// stays in normal state.
        /// </summary>
        private void HandleTopCorner()
        {
            if (TaskBarLocation != TaskBarLocation.Top)
            {
                MoveDirection = AnimationHelper.MoveDirection.Up;
                this.ToCornerUp();
            }
            else
            {
                ViewModel.IsCorner = false;
            }
        }

        private void HandleRightCorner()
        {
            if (TaskBarLocation != TaskBarLocation.Right)
            {
                MoveDirection = AnimationHelper.MoveDirection.Right;
                this.ToCornerRight();
            }
            else
            {
                ViewModel.IsCorner = false;
            }
        }

        private void HandleLeftCorner()
        {
            if (TaskBarLocation != TaskBarLocation.Top)
            {
                MoveDirection = AnimationHelper.MoveDirection.Left;
                this.ToCornerLeft();
            }
            else
            {
                ViewModel.IsCorner = false;
            }
        }

        /// <summary>
        /// After a hover change (fromOverChanged true), a click sets the menu to the opposite of
        /// IsShowMenu and clears the flag. Otherwise a click only closes: with IsToggleMenu true, v
        /// is false and the menu closes; with it false, v is true and only the console line runs.
        /// In both modes a real drag forces the menu closed.
        /// </summary>
        public void HandleToggleMenuClick()
        {
            if (fromOverChanged)
            {
                if (ViewModel.IsMenuDragging)
                {
                    ViewModel.IsToggleMenu = false;
                }
                else
                {
                    ViewModel.IsToggleMenu = !ViewModel.IsShowMenu;
                    if (ViewModel.IsToggleMenu)
                    {
                        Console.WriteLine("ABC!");
                    }
                }
                fromOverChanged = false;
            }
            else
            {
                if (ViewModel.IsMenuDragging)
                {
                    ViewModel.IsToggleMenu = false;
                }
                else
                {
                    var v = !ViewModel.IsToggleMenu;
                    if (!v)
                    {
                        ViewModel.IsToggleMenu = !ViewModel.IsToggleMenu;
                    }
                    else
                    {
                        Console.WriteLine("EFG!");
                    }
                }
            }
        }

        /// <summary>
        /// Only a plain click with a file present and no language panel expanded counts. The file
        /// flag is cleared unless the menu content says the click came from the menu. FromMenu is
        /// reset every time, so that exemption lasts one click.
        /// </summary>
        private void HandleHasFile()
        {
            if (!ViewModel.IsMenuDragging)
            {
                if (ViewModel.IsHasFile && !ViewModel.IsExpandLeft && !ViewModel.IsExpandRight)
                {
                    if (outerLogoTp.Content is UILogedMenuModel model)
                    {
                        if (!model.FromMenu)
                        {
                            ViewModel.IsHasFile = false;
                        }
                        model.FromMenu = false;
                    }
                }

            }
        }

        /// <summary>
        /// A click without dragging on a cornered logo that shows the corner model restores the
        /// full menu and pulls the logo back to a normal spot.
        /// </summary>
        private void HandleCornerToNormal()
        {
            if (ViewModel.IsCorner && ViewModel.MenuModel is UICornerModel && !ViewModel.IsMenuDragging)
            {
                ViewModel.MenuModel = new UILogedMenuModel();
                ViewModel.IsCorner = false;
                ToNormalLayOut();
            }
        }

        #endregion

        #region Animation

        public void ToCorner()
        {
        }


        /// <summary>
        /// The ToCorner* methods share one shape: the distance is half the logo width minus 70 (240
        /// wide gives 50), and the duration is the KeyTimeD2 unit. Tocorner_Completed sets the
        /// corner state when the motion ends, but Direction is set at once, before the animation
        /// runs. lineStart is computed but not used in the motion.
        /// </summary>
        public void ToCornerLeft()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), leftline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, startlogogrid_Outer.ActualWidth / 2 - 70, AnimationHelper.MoveDirection.Left, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += Tocorner_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
            ViewModel.Direction = RotateDirection.Left;
        }

        public void ToCornerRight()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), rightline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, startlogogrid_Outer.ActualWidth / 2 - 70, AnimationHelper.MoveDirection.Right, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += Tocorner_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
            ViewModel.Direction = RotateDirection.Right;
        }


        public void ToCornerUp()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), topline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, startlogogrid_Outer.ActualWidth / 2 - 70, AnimationHelper.MoveDirection.Up, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += Tocorner_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
            ViewModel.Direction = RotateDirection.Up;
        }

        public void ToCornerDown()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bottomline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, startlogogrid_Outer.ActualWidth / 2 - 70, AnimationHelper.MoveDirection.Down, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += Tocorner_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
            ViewModel.Direction = RotateDirection.Down;
        }
        /// <summary>
        /// The four corner placements move the logo onto the matching big* reference element. A
        /// duration of 0 when TimeManger.IsZero makes the move instant, yet ToNormal_Completed
        /// still runs through the storyboard's Completed event.
        /// </summary>
        public void ToTopLeft(double time = 0.2)
        {
            Storyboard sb = AnimationHelper.CaculatePathAni(startlogogrid_Outer, bigTL, AnimationHelper.LocationType.TopLeft, TimeManger.IsZero ? 0 : time);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }
        public void ToBottomLeft(double time = 0.2)
        {
            Storyboard sb = AnimationHelper.CaculatePathAni(startlogogrid_Outer, bigBL, AnimationHelper.LocationType.BottomLeft, TimeManger.IsZero ? 0 : time);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }
        public void ToTopRight(double time = 0.2)
        {
            Storyboard sb = AnimationHelper.CaculatePathAni(startlogogrid_Outer, bigTR, AnimationHelper.LocationType.TopRight, TimeManger.IsZero ? 0 : time);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }
        public void ToBottomRight(double time = 0.2)
        {
            Storyboard sb = AnimationHelper.CaculatePathAni(startlogogrid_Outer, bigBR, AnimationHelper.LocationType.BottomRight, TimeManger.IsZero ? 0 : time);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }


        /// <summary>
        /// The distance is the logo's current X offset from leftline, so the move covers exactly
        /// the gap to that line.
        /// </summary>
        public void ToNormalLeft()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), leftline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, lineStart.X, AnimationHelper.MoveDirection.Left, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }

        /// <summary>
        /// LG块从LOGO块对齐移动到中心点
        /// </summary>
        /// <param name="time"></param>
        public void ToCenter(double time = 0.2)
        {
            Storyboard sb = AnimationHelper.CaculatePathAni(startlogogrid_Outer, Center, AnimationHelper.LocationType.Center, TimeManger.IsZero ? 0 : time);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }

        /// <summary>
        /// Returns the storyboard without starting it, so Restart can attach its Completed handlers
        /// before calling Begin.
        /// </summary>
        public Storyboard ToLoginLocation(double time = 0.2)
        {
            Storyboard sb = AnimationHelper.CaculatePathAni(startlogogrid_Outer, logolocation, AnimationHelper.LocationType.Center, TimeManger.IsZero ? 0 : time);
            return sb;
        }


        public void ToLoginCenter(double time = 0.2)
        {
            //Login块从Login块对齐移动到中心点
            Storyboard sb = AnimationHelper.CaculatePathAni(loginGrid, loginLocationGrid, AnimationHelper.LocationType.Center, TimeManger.IsZero ? 0 : time);

        }

        /// <summary>
        /// Moves 220 beyond the current left-line offset to clear the expanding left panel.
        /// Example: offset 100 gives a distance of 100 - 220 = -120.
        /// </summary>
        public void ToNormalLeft2()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), leftline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, lineStart.X - 220, AnimationHelper.MoveDirection.Left, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }

        /// <summary>
        /// Distance is the negated sum of the right-line offset and the logo width: offset -200
        /// with width 140 gives -(-200 + 140) = 60.
        /// </summary>
        public void ToNormalRight()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), rightline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, -(lineStart.X + startlogogrid_Outer.ActualWidth), AnimationHelper.MoveDirection.Right, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }

        /// <summary>
        /// Uses a fixed 389 + 70 = 459 in place of the logo width, matching the right-panel range
        /// HandleExpandLang tests. Offset -300 gives -(-300 + 459) = -159.
        /// </summary>
        public void ToNormalRight2()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), rightline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, -(lineStart.X + 389 + 70), AnimationHelper.MoveDirection.Right, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }

        /// <summary>
        /// Upward counterpart of ToNormalLeft: the distance is the logo's current Y offset from
        /// topline.
        /// </summary>
        public void ToNormalUp()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), topline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, lineStart.Y, AnimationHelper.MoveDirection.Up, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }

        /// <summary>
        /// Downward counterpart of ToNormalRight: the distance is the negated sum of the
        /// bottom-line offset and the logo height.
        /// </summary>
        public void ToNormalDown()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bottomline);
            Storyboard sb = AnimationHelper.CaculatePathAniPoint(startlogogrid_Outer, -(lineStart.Y + startlogogrid_Outer.ActualHeight), AnimationHelper.MoveDirection.Down, TimeSpanManager.TimeManger.Unit.KeyTimeD2.TimeSpan.TotalSeconds);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
        }

        /// <summary>
        /// The corner model takes the current translation state and percent, so progress shown in
        /// the docked view continues from the same value.
        /// </summary>
        private void Tocorner_Completed(object sender, EventArgs e)
        {
            ViewModel.MenuModel = new UICornerModel() { IsTranslating = ViewModel.IsTranslating, TranslatePercent = ViewModel.TranslatePercent };
            ViewModel.IsCorner = true;
        }



        /// <summary>
        /// Completion point for every normal placement. In the First view process the login block
        /// takes input and the logo ignores it. Later, a pending guide blocks the logo and starts
        /// once, with IsShowGuide cleared so it does not start again. Otherwise the logo accepts
        /// input. The logo then leaves corner state, and MDX/MDY record where it stopped for the
        /// moved-since checks. UpdateLocation publishes its screen rectangle.
        /// </summary>
        private void ToNormal_Completed(object sender, EventArgs e)
        {
            if (CacheService.Current.ViewProcess == CurrentViewProcess.First)
            {
                loginGrid.IsHitTestVisible = true;
                startlogogrid_Outer.IsHitTestVisible = false;
            }
            else
            {
                if (ViewModel.IsShowGuide)
                {
                    startlogogrid_Outer.IsHitTestVisible = false;
                    ShowGuideDemoRepeat();
                    ViewModel.IsShowGuide = false;
                }
                else
                {
                    startlogogrid_Outer.IsHitTestVisible = true;
                }
            }

            ViewModel.IsCorner = false;
            fromCorner = true;
            MDX = MDLogo.X;
            MDY = MDLogo.Y;

            UpdateLocation();
        }



        /// <summary>
        /// Chains three animations: the Word guide pops in, then Word travels along a path to the
        /// element HandleFirstGuide returns, then Sb_Completed starts the callout storyboard.
        /// </summary>
        private void ShowDemoGuide_Completed(object sender, EventArgs e)
        {
            var target = HandleFirstGuide();
            Storyboard sb1 = HandleShowDemoGuide(Word, () =>
            {
                var sb = Drarinia.Client.Controls.AnimationHelper.AnimationHelper.GetToTargetElementPath(Word, target, demoGrid2);
                sb.Completed += Sb_Completed;
                sb.Begin(Word);
            });
            sb1.Begin();
        }

        public void ShowMenuAction()
        {
        }

        /// <summary>
        /// Same fallback order as HandleLayout, written out: left, right, up, then down; each
        /// Handle* returns true once it has started a move.
        /// </summary>
        private void HandleNoCornerToDisplayAll()
        {
            if (!HandleLeft())
            {
                if (!HandleRight())
                {
                    if (!HandleUp())
                    {
                        HandleDown();
                    }
                }
            }
        }

        /// <summary>
        /// A logo that has not moved since its last normal placement is relaid out only if it is
        /// cornered; a moved logo is always relaid out. Example: MDX and MDY equal and IsCorner
        /// false, so nothing runs.
        /// </summary>
        private void ToNormalLayOut()
        {
            if (MDX == MDLogo.X && MDY == MDLogo.Y)
            {
                if (ViewModel.IsCorner)
                {
                    HandleLayout();
                }
            }
            else
            {
                HandleLayout();
            }
        }

        /// <summary>
        /// Left is tested first, then right, up and down through HandleOtherDirectionFormLeft; the
        /// first test that starts an animation stops the chain.
        /// </summary>
        private void HandleLayout()
        {
            if (!HandleLeft())
            {
                HandleOtherDirectionFormLeft();
            }
        }

        private void HandleOtherDirectionFormDown()
        {
            if (!HandleLeft())
            {
                if (!HandleRight())
                {
                    HandleUp();
                }
            }
        }

        private void HandleOtherDirectionFormTop()
        {
            if (!HandleLeft())
            {
                if (!HandleRight())
                {
                    HandleDown();
                }
            }
        }

        private void HandleOtherDirectionFromRight()
        {
            if (!HandleLeft())
            {
                if (!HandleUp())
                {
                    HandleDown();
                }
            }
        }

        private void HandleOtherDirectionFormLeft()
        {
            if (!HandleRight())
            {
                if (!HandleUp())
                {
                    HandleDown();
                }
            }
        }

        /// <summary>
        /// Acts only when the logo is within 70 units left of leftline (X in [-70, 0]): it goes
        /// top-left when Y is also in [-70, 0], straight left otherwise.
        /// </summary>
        private void ToDisplay240pxSizeFunc()
        {
            var lineStart = startlogogrid_Outer.TranslatePoint(new Point(0, 0), leftline);
            if (lineStart.X <= 0 && lineStart.X >= -70)
            {
                if (lineStart.Y >= -70 && lineStart.Y <= 0)
                {
                    ToTopLeft();
                }
                else
                {
                    ToNormalLeft();
                }
            }
        }

        /// <summary>
        /// Measures the logo against bigTR and bigBR. At a rounded X of exactly 120 it always
        /// moves: top-right when Y from bigTR is in [-70, 0), bottom-right when Y from bigBR is in
        /// (0, 70], otherwise right. With X in (0, 70) it goes bottom-right or right for positive
        /// Y, top-right for Y in (-70, 0). Example: X 50, Y 20, bottom Y 40 goes bottom-right.
        /// False lets the caller try the next direction.
        /// </summary>
        private bool HandleRight()
        {
            var topRight = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bigTR);
            var bottomRight = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bigBR);
            if (Math.Round(topRight.X) == 120)
            {
                if (Math.Round(topRight.Y) >= -70 && Math.Round(topRight.Y) < 0)
                {
                    ToTopRight();
                }
                else if (Math.Round(bottomRight.Y) <= 70 && Math.Round(bottomRight.Y) > 0)
                {
                    ToBottomRight();
                }
                else
                {
                    ToNormalRight();
                }
                return true;
            }

            if (Math.Round(topRight.X) > 0 && Math.Round(topRight.X) < 70)
            {
                if (Math.Round(topRight.Y) > 0)
                {
                    if (Math.Round(bottomRight.Y) > 0 && Math.Round(bottomRight.Y) < 70)
                    {
                        ToBottomRight();
                        return true;
                    }
                    ToNormalRight();
                    return true;
                }
                if (Math.Round(topRight.Y) < 0 && Math.Round(topRight.Y) > -70)
                {
                    ToTopRight();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirror of HandleRight against bigTL and bigBL at -120 and X in [-70, 0), with slightly
        /// different inclusive bounds: here Y of 0 counts as the lower band, and a bottom offset of
        /// exactly 70 still picks bottom-left.
        /// </summary>
        private bool HandleLeft()
        {
            var topLeft = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bigTL);
            var bottomLeft = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bigBL);
            if (Math.Round(topLeft.X) == -120)
            {
                if (Math.Round(topLeft.Y) >= -70 && Math.Round(topLeft.Y) < 0)
                {
                    ToTopLeft();
                }
                else if (Math.Round(bottomLeft.Y) <= 70 && Math.Round(bottomLeft.Y) > 0)
                {
                    ToBottomLeft();
                }
                else
                {
                    ToNormalLeft();
                }
                return true;
            }

            if (Math.Round(topLeft.X) < 0 && Math.Round(topLeft.X) >= -70)
            {
                if (Math.Round(topLeft.Y) >= 0)
                {
                    if (Math.Round(bottomLeft.Y) > 0 && Math.Round(bottomLeft.Y) <= 70)
                    {
                        ToBottomLeft();
                        return true;
                    }
                    ToNormalLeft();
                    return true;
                }
                if (Math.Round(topLeft.Y) < 0 && Math.Round(topLeft.Y) >= -70)
                {
                    ToTopLeft();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// At a rounded top offset of exactly -120, the logo goes to a top corner if its X from
        /// bigTR or bigTL is in (0, 70], and straight up otherwise. A top offset in [-70, 0) also
        /// goes up. Example: top Y -50 gives ToNormalUp.
        /// </summary>
        private bool HandleUp()
        {
            var top = startlogogrid_Outer.TranslatePoint(new Point(0, 0), topline);
            if (Math.Round(top.Y) == -120)
            {
                var topRight = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bigTR);
                if (topRight.X > 0 && topRight.X <= 70)
                {
                    ToTopRight();
                    return true;
                }
                var topLeft = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bigTL);
                if (topLeft.X > 0 && topLeft.X <= 70)
                {
                    ToTopLeft();
                    return true;
                }
                ToNormalUp();
                return true;
            }

            if (top.Y >= -70 && Math.Round(top.Y) < 0)
            {
                ToNormalUp();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Covers a rounded bottom offset of exactly -170 or a raw offset strictly between -240 and
        /// -170; both start ToNormalDown, e.g. -200.
        /// </summary>
        private bool HandleDown()
        {
            var bottom = startlogogrid_Outer.TranslatePoint(new Point(0, 0), bottomline);
            if (Math.Round(bottom.Y) == -170)
            {
                ToNormalDown();
                return true;
            }

            if (bottom.Y > -240 && bottom.Y < -170)
            {
                ToNormalDown();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits 0.5 s after the logo transition, then, only the first time (IsLogin false), moves
        /// the logo to the user's configured location using the KeyTimeD5 unit. It also places the
        /// guide callout and keeps its target for the guide loop. IsLogin is set even for a
        /// Location outside the five cases, so later transitions skip this. The language panels are
        /// revealed at once, without the delay.
        /// </summary>
        private void outerLogoTp_TransitionEnd(object sender, RoutedEventArgs e)
        {
            PrismAsyncHelper.DelayAction(() =>
            {
                if (!ViewModel.IsLogin)
                {
                    switch (ViewModel.UserConfig.Location)
                    {
                        case LocationEnum.Center:
                            ToCenter(TimeSpanManager.TimeManger.Unit.KeyTimeD5.TimeSpan.TotalSeconds);
                            break;
                        case LocationEnum.TopLeft:
                            ToTopLeft(TimeSpanManager.TimeManger.Unit.KeyTimeD5.TimeSpan.TotalSeconds);
                            break;
                        case LocationEnum.TopRight:
                            ToTopRight(TimeSpanManager.TimeManger.Unit.KeyTimeD5.TimeSpan.TotalSeconds);
                            break;
                        case LocationEnum.BottomLeft:
                            ToBottomLeft(TimeSpanManager.TimeManger.Unit.KeyTimeD5.TimeSpan.TotalSeconds);
                            break;
                        case LocationEnum.BottomRight:
                            ToBottomRight(TimeSpanManager.TimeManger.Unit.KeyTimeD5.TimeSpan.TotalSeconds);
                            break;
                    }
                    target = HandleFirstGuide();
                    ViewModel.IsLogin = true;
                }
            }, 0.5);

            if (leftBR.Visibility == Visibility.Collapsed)
            {
                leftBR.Visibility = rightBR.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Looks up children named "arrow" and "polygon" inside the given grid (First throws if
        /// either is missing). It builds ScaleX/ScaleY key-frame animations on the first transform
        /// of each, with the polygon's list longer than the arrow's. The storyboard is returned
        /// unstarted, and Complete runs on its Completed event.
        /// </summary>
        private Storyboard HandleShowDemoGuide(Grid sender, Action Complete = null)
        {
            Storyboard sb = new Storyboard();
            var arrow = (sender.Children.Cast<FrameworkElement>()).ToList().First(T => T.Name == "arrow");
            var polygon = (sender.Children.Cast<FrameworkElement>()).ToList().First(T => T.Name == "polygon");
            DoubleAnimationUsingKeyFrames s1 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", arrow, new List<string>
            {
                "0,0",
                "0.3,1",
            });

            DoubleAnimationUsingKeyFrames s2 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", arrow, new List<string>
            {
                "0,0",
                "0.3,1",
            });

            DoubleAnimationUsingKeyFrames s3 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", polygon, new List<string>
            {
                "0,0",
                "0.3,0",
                "0.5,1",
                "1.5,1",
            });

            DoubleAnimationUsingKeyFrames s4 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", polygon, new List<string>
            {
                "0,0",
                "0.3,0",
                "0.5,1",
                "1.5,1",
            });

            sb.Children.Add(s1);
            sb.Children.Add(s2);
            sb.Children.Add(s3);
            sb.Children.Add(s4);
            sb.Completed += (Sen, ar) =>
            {
                Complete?.Invoke();
            };
            return sb;
        }

        /// <summary>
        /// Same pop-in on the fixed arrow0/polygon0. When it ends, source2 travels a path to
        /// target, and only when that path ends is Complete hooked to the passed Storyboard's
        /// Completed. Complete therefore fires on a later completion of that storyboard, not on
        /// this one.
        /// </summary>
        private Storyboard HandleShowDemoGuide2(FrameworkElement source1, FrameworkElement source2, FrameworkElement target, Storyboard Storyboard, Action Complete = null)
        {
            Storyboard sb = new Storyboard();
            var arrow = arrow0;
            var polygon = polygon0;
            DoubleAnimationUsingKeyFrames s1 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", arrow, new List<string>
            {
                "0,0",
                "0.3,1",
            });

            DoubleAnimationUsingKeyFrames s2 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", arrow, new List<string>
            {
                "0,0",
                "0.3,1",
            });

            DoubleAnimationUsingKeyFrames s3 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", polygon, new List<string>
            {
                "0,0",
                "0.3,0",
                "0.5,1",
                "1.5,1",
            });

            DoubleAnimationUsingKeyFrames s4 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", polygon, new List<string>
            {
                "0,0",
                "0.3,0",
                "0.5,1",
                "1.5,1",
            });

            sb.Children.Add(s1);
            sb.Children.Add(s2);
            sb.Children.Add(s3);
            sb.Children.Add(s4);
            sb.Completed += (Sen, ar) =>
            {
                var sb1 = Drarinia.Client.Controls.AnimationHelper.AnimationHelper.GetToTargetElementPath(source2, target, demoGrid2);
                sb1.Completed += (bb, rr) =>
                {
                    Storyboard.Completed += (aa, ss) =>
                    {
                        Complete?.Invoke();
                    };
                };
                sb1?.Begin(source2);
            };
            return sb;
        }

        /// <summary>
        /// Builds ScaleX/ScaleY animations for the grid's "arrow" and "polygon" children from the
        /// shorter key-frame lists and returns them unstarted; target is not used.
        /// </summary>
        private Storyboard HandleHideDemoGuide(Grid sender, FrameworkElement target)
        {
            Storyboard sb = new Storyboard();
            var arrow = (sender.Children.Cast<FrameworkElement>()).ToList().First(T => T.Name == "arrow");
            var polygon = (sender.Children.Cast<FrameworkElement>()).ToList().First(T => T.Name == "polygon");
            DoubleAnimationUsingKeyFrames s1 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", arrow, new List<string>
            {
                "0,0",
                "3,0",
            });

            DoubleAnimationUsingKeyFrames s2 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", arrow, new List<string>
            {
                "0,0",
                "3,0",
            });

            DoubleAnimationUsingKeyFrames s3 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", polygon, new List<string>
            {
                "0,0",
                "3,0",
            });

            DoubleAnimationUsingKeyFrames s4 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", polygon, new List<string>
            {
                "0,0",
                "3,0",
            });

            sb.Children.Add(s1);
            sb.Children.Add(s2);
            sb.Children.Add(s3);
            sb.Children.Add(s4);
            return sb;
        }

        /// <summary>
        /// Anchors the callout to the side of the configured location and offsets it by 75 (50 +
        /// 25) toward the center, or by -265 vertically for bottom locations. Center also moves
        /// demoGrid to the top-left with a 75/75 translate. Returns the matching center* element as
        /// the guide target, or null for any other location.
        /// </summary>
        private FrameworkElement HandleFirstGuide()
        {
            FrameworkElement target = null;
            switch (this.ViewModel.UserConfig.Location)
            {
                case LocationEnum.Center:
                    callout.VerticalAlignment = VerticalAlignment.Center;
                    callout.HorizontalAlignment = HorizontalAlignment.Center;
                    this.callTrans.X = 0;
                    this.callTrans.Y = -(90);
                    demoGrid.VerticalAlignment = VerticalAlignment.Top;
                    demoGrid.HorizontalAlignment = HorizontalAlignment.Left;
                    transGrid.X = 50 + 25;
                    transGrid.Y = 50 + 25;
                    target = centerCenter;
                    break;
                case LocationEnum.TopLeft:
                    callout.VerticalAlignment = VerticalAlignment.Top;
                    callout.HorizontalAlignment = HorizontalAlignment.Left;
                    this.callTrans.X = (50) + 25;
                    this.callTrans.Y = (50) + 25;
                    target = centerTL;
                    break;
                case LocationEnum.TopRight:
                    callout.VerticalAlignment = VerticalAlignment.Top;
                    callout.HorizontalAlignment = HorizontalAlignment.Right;
                    this.callTrans.X = -(50) - 25;
                    this.callTrans.Y = (50) + 25;
                    target = centerTR;
                    break;
                case LocationEnum.BottomLeft:
                    callout.VerticalAlignment = VerticalAlignment.Bottom;
                    callout.HorizontalAlignment = HorizontalAlignment.Left;
                    this.callTrans.X = (50) + 25;
                    this.callTrans.Y = -265;
                    target = centerBL;
                    break;
                case LocationEnum.BottomRight:
                    callout.VerticalAlignment = VerticalAlignment.Bottom;
                    callout.HorizontalAlignment = HorizontalAlignment.Right;
                    this.callTrans.X = -(50) - 25;
                    this.callTrans.Y = -265;
                    target = centerBR;
                    break;
                default:
                    break;
            }
            return target;
        }

        /// <summary>
        /// Starts the callout storyboard taken from this control's resources; the lookup gives
        /// null, and Begin throws, if that resource is not a Storyboard.
        /// </summary>
        private void Sb_Completed(object sender, EventArgs e)
        {
            (this.Resources["CallOutSb"] as Storyboard).Begin();
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            ShowGuideDemoRepeat();
        }

        /// <summary>
        /// After the shared ShowDemoGuide resource storyboard finishes, the callout is widened to
        /// 325 for the ko-KR language, the mask is shown to catch clicks, the callout storyboard
        /// starts, and the arrow loop begins. Each call adds one more Completed handler to that
        /// same resource storyboard.
        /// </summary>
        private void ShowGuideDemoRepeat()
        {
            var sb = this.Resources["ShowDemoGuide"] as Storyboard;
            sb.Completed += (SS, EE) =>
            {
                if (CacheService.Current.SepicalLang == "ko-KR")
                {
                    callout.Width = 325;
                }
                maskGuide.Visibility = Visibility.Visible;
                (this.Resources["CallOutSb"] as Storyboard).Begin();
                RepeatMove();
            };
            sb.Begin();
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            HideDemoGuide();
        }

        /// <summary>
        /// The stop flag is set first, so the loop still running ends its current cycle by clearing
        /// its panels instead of starting another. The mask is then hidden and the hide storyboard
        /// started; when it completes, the logo takes input again.
        /// </summary>
        private void HideDemoGuide()
        {
            stopRepeatGiude = true;
            maskGuide.Visibility = Visibility.Collapsed;
            var sb = this.Resources["HideDemoGuide"] as Storyboard;
            sb.Completed += HideDemoGuide_Completed;
            sb?.Begin();
        }

        private void HideDemoGuide_Completed(object sender, EventArgs e)
        {
            startlogogrid_Outer.IsHitTestVisible = true;
        }

        /// <summary>
        /// Clicking the demo mask does the same as the hide button.
        /// </summary>
        private void demoMask_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button_Click_5(null, null);
        }
        #endregion

        #region Languages
        //语言包部分事件
        private void br_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked language element's DataContext is passed as the command parameter; the
            // left and right panels use separate commands.
            ViewModel.ChangeLeftLangCommand.Execute((sender as FrameworkElement).DataContext);
        }

        private void br_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            ViewModel.ChangeRightLangCommand.Execute((sender as FrameworkElement).DataContext);
        }

        #endregion

        #region File Chosen

        /// <summary>
        /// Only the first dropped path is used. It is refused while translating, with no extension,
        /// with a type FileValidate rejects, when empty, or when over 20 MB unless TranslateLarge
        /// is set. Each refusal that returns clears IsOverOnMenu so the hover menu closes. Example:
        /// 26214400 bytes / 1048576 = 25 MB, which is over 20 and refused. Shift plus a PDF or
        /// image asks for an output type first; everything else goes straight to HandleTrans.
        /// </summary>
        private void File_Drop(object sender, DragEventArgs e)
        {
            if (ViewModel.IsTranslating)
            {
                MessageBase.Info(Lang.StringMsg_Translating);
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var fileName = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                if (fileName.LastIndexOf('.') == -1)
                {
                    MessageBase.Info(Lang.StringMsg_NotSupportFileType);
                    ViewModel.IsOverOnMenu = false;
                    return;
                }

                // For C:\docs\Report.DOCX: fileType becomes "docx" and shortFileName becomes
                // "\Report.DOCX". Substring starts at the last backslash, so the leading backslash
                // stays and TrimEnd does not remove it.
                var fileType = fileName.Substring(fileName.LastIndexOf('.')).ToLower().TrimStart('.');
                var shortFileName = fileName.Substring(fileName.LastIndexOf('\\')).TrimEnd('\\');
                if (!FileValidate.ValidateFileForTranslate(fileName))
                {
                    MessageBase.Info(Lang.StringMsg_NotSupportFileType);
                    ViewModel.IsOverOnMenu = false;
                    return;
                }

                var fileInfo = new FileInfo(fileName);
                if (fileInfo.Length == 0)
                {
                    MessageBase.Info(Lang.StringMsg_DropNullFile);
                    ViewModel.IsOverOnMenu = false;
                }
                else if (!GetTranslateLarge() && (decimal)fileInfo.Length / 1048576 > 20)
                {
                    MessageBase.Info(Lang.StringMsg_DropLargeFile);
                    ViewModel.IsOverOnMenu = false;
                }
                else
                {
                    bool isShiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
                    // Reset before the Shift check, so an output type chosen for an earlier drop
                    // does not carry over to this one.
                    CacheService.Current.TranslateSelectFileType = TgtFileTypeForPdfOrImage.None;
                    var extension = System.IO.Path.GetExtension(shortFileName);
                    if (isShiftDown && (extension.ToLower() == ".pdf" || isImage(extension)))
                    {
                        ViewModel.IsOverOnMenu = false;
                        HandleSepicelTrans(fileName, fileType, shortFileName);
                    }
                    else
                    {
                        HandleTrans(fileName, fileType, shortFileName);
                    }
                }
            }
        }

        /// <summary>
        /// A missing key hands null to bool.Parse, and text that is not a bool also throws; both
        /// land in the catch and give false. "true" in any case gives true.
        /// </summary>
        private static bool GetTranslateLarge()
        {
            try
            {
                var value = ConfigurationManager.AppSettings["TranslateLarge"];
                return bool.Parse(value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the type-selection dialog; on cancel nothing happens. On confirm, a Word, Ppt or
        /// Excel choice is stored as the output type, and any other choice leaves it at None before
        /// HandleTrans runs.
        /// </summary>
        private void HandleSepicelTrans(string fileName, string fileType, string shortFileName)
        {
            var title = Lang.StringMsg_PleaseWait;
            ViewModel.CallSelectTransTypeRequest.Raise(new CallBackNotification { Title = title, MessageTag = "SelectPdf" }, r =>
            {
                if (r.Confirmed)
                {
                    var item = r.CallBackItem as KeyValueModel<int, FileTypeV2Model>;
                    if (item.Value.FileType == FileType.Word)
                    {
                        CacheService.Current.TranslateSelectFileType = TgtFileTypeForPdfOrImage.Word;
                    }
                    else if (item.Value.FileType == FileType.Ppt)
                    {
                        CacheService.Current.TranslateSelectFileType = TgtFileTypeForPdfOrImage.Ppt;
                    }
                    else if (item.Value.FileType == FileType.Excel)
                    {
                        CacheService.Current.TranslateSelectFileType = TgtFileTypeForPdfOrImage.Excel;
                    }
                    HandleTrans(fileName, fileType, shortFileName);
                }
            });
        }

        /// <summary>
        /// Compares the whole extension, dot included and case ignored, so ".JPG" matches ".Jpg"
        /// but "jpg" without the dot does not.
        /// </summary>
        private bool isImage(string name)
        {
            var imageTypes = new List<string> { ".Jpg", ".Jpeg", ".Png", ".Gif", ".Bmp", ".Tif", ".Jfif", ".Tiff", ".Jp2" };
            return imageTypes.Any(T => string.Equals(T, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Builds the output path next to the source with a lowercase "_source_target" suffix
        /// before the extension. Example: C:\docs\report.docx with codes En and Fr gives
        /// shortFileName "\report.docx", which becomes "report_en_fr.docx" once the backslash is
        /// stripped, so the target is C:\docs\report_en_fr.docx. The codes must parse as
        /// LanguageType names, or Enum.Parse throws. GetUserConfig is awaited with .Result,
        /// blocking the calling thread until it returns.
        /// </summary>
        private void HandleTrans(string fileName, string fileType, string shortFileName)
        {
            var userConfig = ViewModel.LocalClientService.GetUserConfig().Result;
            var directory = System.IO.Path.GetDirectoryName(fileName);
            var sourceLang = CacheService.Current.Flags.FirstOrDefault(T => T.IsSourceLang).LangCode;
            var targetLang = CacheService.Current.Flags.FirstOrDefault(T => T.IsTargetLang).LangCode;
            var langSuffix = string.Format("{0}_{1}", sourceLang, targetLang).ToLower();
            var targetPath = System.IO.Path.Combine(directory, shortFileName.Replace($".{fileType}", $"_{langSuffix}.{fileType}").Replace("\\", ""));
            Lib.Log.Log.Debug("HandleTransFile!-> 01");
            SourcePath = fileName;
            TargetPath = targetPath;
            // Translation itself starts elsewhere, from the "StartTranslate" message carrying both
            // paths and both languages.
            MessageBase.NotifyObject("StartTranslate", (SourcePath, TargetPath, (LanguageType)Enum.Parse(typeof(LanguageType), sourceLang), (LanguageType)Enum.Parse(typeof(LanguageType), targetLang)));
        }

        #region Helper

        /// <summary>
        /// Only the exact lowercase text "true" short-circuits to hovering; any other value is
        /// decided by whether the pointer is over either language panel.
        /// </summary>
        public void HandleIsOverOnMenu(object isOverMenu)
        {
            if (isOverMenu.ToString() == "true")
            {
                ViewModel.IsOverOnMenu = true;
                return;
            }
            if (leftBR.IsMouseIn() || rightBR.IsMouseIn())
            {
                ViewModel.IsOverOnMenu = true;
            }
            else
            {
                ViewModel.IsOverOnMenu = false;
            }
        }

        #region cmbr事件

        /// <summary>
        /// The guard sets the flag once per drag instead of on every drag-over event; the throttled
        /// hover stream then opens the menu so the drop can land.
        /// </summary>
        private void Border_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (!ViewModel.IsOverOnMenu)
            {
                ViewModel.IsOverOnMenu = true;
            }
        }

        private void Border_DragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the drop zone clears hover, and the throttled stream then reacts as for a normal
        /// mouse-out.
        /// </summary>
        private void Border_DragLeave(object sender, DragEventArgs e)
        {
            ViewModel.IsOverOnMenu = false;
        }

        #endregion

        #endregion

        #endregion

        #region Demo File

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
        }

        private void DemoFile_Completed(object sender, EventArgs e)
        {
        }

        private void root_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Test();
        }

        /// <summary>
        /// A running translation only triggers an info message; the restart continues, and the stop
        /// request is sent regardless. The login block is re-centered and the view process set to
        /// First at once, so ToNormal_Completed treats the returning logo as pre-login. With zero
        /// timing, the logo is snapped onto the login block after 0.1 s. Otherwise the view models
        /// are rebuilt after 0.5 s and Restart_Completed snaps the logo when the 0.5 s move ends.
        /// </summary>
        private void Restart()
        {
            if (ViewModel.IsTranslating)
            {
                MessageBase.Info(Lang.StringMsg_BackTransting);
            }

            MessageBase.Notify(MessageTag.RestartToStopTranslate.ToString(), "");

            RestMDLogin();
            if (TimeManger.IsZero)
                PrismAsyncHelper.DelayAction(() =>
                {
                    MDLogo.X = MDLogin.X + (loginGrid.ActualWidth - this.startlogogrid_Outer.ActualWidth) / 2 + translate.X;
                    MDLogo.Y = MDLogin.Y + (loginGrid.ActualHeight - this.startlogogrid_Outer.ActualHeight) / 2 + translate.Y;
                    ClearVars();
                    NewLoginUI();
                }, 0.1);
            else
            {
                PrismAsyncHelper.DelayAction(() =>
                {
                    ClearVars();
                    NewLoginUI();
                }, 0.5);
            }
            Storyboard sb = ToLoginLocation(0.5);
            if (sb != null)
            {
                sb.Completed += ToNormal_Completed;
                if (!TimeManger.IsZero) sb.Completed += Restart_Completed;
                sb.Begin(this.startlogogrid_Outer);
            }
            this.startlogogrid_Outer.IsHitTestVisible = true;
        }

        /// <summary>
        /// Replaces every UI model with a fresh pre-login one; the SG region gets its own logo
        /// model.
        /// </summary>
        private void NewLoginUI()
        {
            ViewModel.MenuModel = new UINoneModel();

            if (CountryBase.CountryRegion == CountryRegion.SG)
            {
                ViewModel.StartLogoModel = new UIFireSGLogoModel();
            }
            else
            {
                ViewModel.StartLogoModel = new UIFireLogoModel();
            }

            ViewModel.LoginInputModel = new LoginInputUIModel();
            ViewModel.LeftGridModel = new UILeftGridModel();
            ViewModel.TopGridModel = new UITopGridModel();
        }

        /// <summary>
        /// Returns the view-model flags to their pre-login values; canLeftEndCommand is the only
        /// one set to true.
        /// </summary>
        private void ClearVars()
        {
            ViewModel.IsHasFile = false;
            ViewModel.ToPreLogin = false;
            ViewModel.canRightEndCommand = false;
            ViewModel.canLeftEndCommand = true;
            CacheService.Current.ViewProcess = CurrentViewProcess.First;
        }

        /// <summary>
        /// Runs after the animated restart move so the logo ends exactly centered on the login
        /// block, using the same formula as MDLogin_Dragging.
        /// </summary>
        private void Restart_Completed(object sender, EventArgs e)
        {
            MDLogo.X = MDLogin.X + (loginGrid.ActualWidth - startlogogrid_Outer.ActualWidth) / 2 + translate.X;
            MDLogo.Y = MDLogin.Y + (loginGrid.ActualHeight - startlogogrid_Outer.ActualHeight) / 2 + translate.Y;
        }

        /// <summary>
        /// Publishes the logo's screen rectangle through AnimationHelper's static rec;
        /// PointToScreen throws if the element is not attached to a visible window.
        /// </summary>
        private void UpdateLocation()
        {

            var location = this.startlogogrid_Outer.PointToScreen(new Point());

            AnimationHelper.rec = new AnimationHelper.PointCls
            {
                X = location.X,
                Y = location.Y,
                W = this.startlogogrid_Outer.ActualWidth,
                H = this.startlogogrid_Outer.ActualHeight
            };
        }
        #endregion

        //总动画控制开关（demo）
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Turns all animation timing off (zero durations) for the whole view.
            this.HandleAniEnable(false);
        }

        /// <summary>
        /// isEnable false sets IsZero through ChangeTimeSpan(true); the HandleRepeatAni message
        /// then restarts the forever storyboards under the new timing.
        /// </summary>
        private void HandleAniEnable(bool isEnable)
        {
            this.ChangeTimeSpan(!isEnable);
            MessageBase.Notify(MessageTag.HandleRepeatAni.ToString(), "");
        }


        /// <summary>
        /// Centers the login block in the hosting window from its declared size: a window 1000 wide
        /// and a grid 400 wide give X = 300. It also puts the view back in the First process and
        /// lets the login block take input.
        /// </summary>
        private void RestMDLogin()
        {
            var w = System.Windows.Window.GetWindow(this).ActualWidth;
            var h = System.Windows.Window.GetWindow(this).ActualHeight;
            this.MDLogin.X = (w - this.loginGrid.Width) / 2;
            this.MDLogin.Y = (h - this.loginGrid.Height) / 2;

            CacheService.Current.ViewProcess = CurrentViewProcess.First;

            loginGrid.IsHitTestVisible = true;
        }

        /// <summary>
        /// Left takes precedence: when both flags are true, only the left panel scales open and the
        /// right panel keeps its current scale. ExpandLang is set true on an expand but not reset
        /// here on a collapse.
        /// </summary>
        public void MakeExpand()
        {
            if (ViewModel.IsExpandLeft)
            {
                CacheService.Current.ExpandLang = true;
                AnimationHelper.ExpandScaleStoryboard(this.leftBR, 1).Begin();
                MessageBase.Notify(MessageTag.MainMenuLangExpand.ToString(), "");
            }
            else
            {
                AnimationHelper.ExpandScaleStoryboard(this.leftBR, 0).Begin();
                MessageBase.Notify(MessageTag.MainMenuLangCollapsed.ToString(), "");
                if (ViewModel.IsExpandRight)
                {
                    CacheService.Current.ExpandLang = true;
                    AnimationHelper.ExpandScaleStoryboard(this.rightBR, 1).Begin();
                    MessageBase.Notify(MessageTag.MainMenuLangExpand.ToString(), "");
                }
                else
                {
                    AnimationHelper.ExpandScaleStoryboard(this.rightBR, 0).Begin();
                    MessageBase.Notify(MessageTag.MainMenuLangCollapsed.ToString(), "");
                }
            }
        }
        #region Show Demo Guide

        /// <summary>
        /// Each guide cycle calls back here from its last animation, so the loop continues until
        /// stopRepeatGiude is set.
        /// </summary>
        private void RepeatMove()
        {
            CaculateMove();
        }

        /// <summary>
        /// Pops the polygon0 highlight in and holds it, then calls Complete; Complete must not be
        /// null.
        /// </summary>
        private void ShowHit(Action Complete)
        {
            Storyboard sb = new Storyboard();
            var arrow = arrow0;
            var polygon = polygon0;
            DoubleAnimationUsingKeyFrames s1 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", polygon, new List<string>
            {
                "0,0",
                "0.3,1",
                 "1,1"
            });

            DoubleAnimationUsingKeyFrames s2 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", polygon, new List<string>
            {
                "0,0",
                "0.3,1",
                 "1,1"
            });

            sb.Children.Add(s1);
            sb.Children.Add(s2);
            sb.CompletedAction(() =>
            {
                Complete.Invoke();
            });

            sb.Begin();
        }

        /// <summary>
        /// Mask clicks are ignored until one full guide cycle has finished.
        /// </summary>
        private void maskGuide_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (hasRepeatOneGuide)
            {
                HideDemoGuide();
            }
        }

        private void callout_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The "openPath" entry is disabled in both menus while no translated file name is cached,
        /// and enabled otherwise; each menu must contain an entry with that tag, or FirstOrDefault
        /// returns null and the assignment throws.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (string.IsNullOrEmpty(CacheService.Current.TransFileName))
            {
                ViewModel.Menus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = true;
                ViewModel.MainMenus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = true;
            }
            else
            {
                ViewModel.Menus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = false;
                ViewModel.MainMenus.FirstOrDefault(t => t.Tag.ToString() == "openPath").Disabled = false;
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (CountryBase.CountryRegion == CountryRegion.SG)
            {
                var gr = sender as Grid;
            }
        }

        /// <summary>
        /// Plays the polygon0 scale animations built from this shorter key-frame list, then calls
        /// Complete, which must not be null.
        /// </summary>
        private void HideHit(Action Complete)
        {
            Storyboard sb = new Storyboard();
            var arrow = arrow0;
            var polygon = polygon0;
            DoubleAnimationUsingKeyFrames s1 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", polygon, new List<string>
            {
                "0.3,0",
                "0,1",
            });

            DoubleAnimationUsingKeyFrames s2 = AnimationHelper.BuildDoubleAnimationUsingKeyFrames("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", polygon, new List<string>
            {
                "0.3,0",
                "0,1",
            });
            sb.Children.Add(s1);
            sb.Children.Add(s2);
            sb.CompletedAction(() =>
            {
                Complete.Invoke();
            });
            sb.Begin();
        }

        /// <summary>
        /// Needs at least four Grid children in GRLocation and GRFile, because stops 0 to 3 are
        /// indexed. The order is a random permutation rerolled until its first stop differs from
        /// SBINT, so a cycle never starts where the last one ended. The arrow visits four
        /// containers in turn and the highlight shows. The arrow and the fourth container's file
        /// then travel to the guide target. After the highlight hides and 2 s pass, both return to
        /// that container and the loop repeats or clears.
        /// </summary>
        private void CaculateMove()
        {
            Containers = this.GRLocation.Children.Cast<Grid>().ToList();
            Elements = this.GRFile.Children.Cast<Grid>().ToList();
            Random random = new Random();
            int count = Containers.Count;
            List<int> Indexs = new List<int>();
            RamdomIndex(random, count, Indexs);
            while (true)
            {
                if (SBINT == Indexs[0])
                {
                    Indexs = new List<int>();
                    RamdomIndex(random, count, Indexs);
                    continue;
                }
                break;
            }

            List<Storyboard> sts = new List<Storyboard>();
            var result = string.Join(",", Indexs.Select(t => t.ToString()));
            if (SBINT == Indexs[0])
            {
                MessageBox.Show("SBINT == Indexs[0]");
            }
            else
            {
                this.arrowGrid.GetToTargetElementPath(Containers[Indexs[0]], demoGrid2).CompletedAction(() =>
                 {
                     this.arrowGrid.GetToTargetElementPath(Containers[Indexs[1]], demoGrid2).CompletedAction(() =>
                     {
                         this.arrowGrid.GetToTargetElementPath(Containers[Indexs[2]], demoGrid2).CompletedAction(() =>
                         {
                             this.arrowGrid.GetToTargetElementPath(Containers[Indexs[3]], demoGrid2).CompletedAction(() =>
                             {
                                 ShowHit(() =>
                                 {
                                     this.arrowGrid.GetToTargetElementPath(target, demoGrid2).Begin(this.arrowGrid);
                                     var targetst = Elements[Indexs[3]].GetToTargetElementPath(target, demoGrid2);
                                     targetst.Completed += (la, st) =>
                                     {
                                         HideHit(() =>
                                         {
                                             PrismAsyncHelper.DelayAction(() =>
                                             {
                                                 Elements[Indexs[3]].GetToTargetElementPath(Containers[Indexs[3]], demoGrid2).Begin(Elements[Indexs[3]]);
                                                 var backSb = this.arrowGrid.GetToTargetElementPath(Containers[Indexs[3]], demoGrid2);
                                                 backSb.CompletedAction(() =>
                                                 {
                                                     if (!stopRepeatGiude)
                                                     {
                                                         hasRepeatOneGuide = true;
                                                         RepeatMove();
                                                     }
                                                     else
                                                     {
                                                         this.GRLocation.Children.Clear();
                                                         this.GRFile.Children.Clear();
                                                     }
                                                 });
                                                 backSb.Begin(this.arrowGrid);
                                             }, 2);
                                         });
                                     };
                                     targetst.Begin(Elements[Indexs[3]]);
                                 });
                             }).Begin(this.arrowGrid);
                         }).Begin(this.arrowGrid);
                     }).Begin(this.arrowGrid);
                 }).Begin(this.arrowGrid);
                // SBINT is updated as soon as the chain starts, not when it ends, so the next call
                // compares against this cycle's last stop.
                SBINT = Indexs[3];
            }
        }

        /// <summary>
        /// Appends a permutation of 0..count-1 to the list by redrawing any index already taken.
        /// Example with count 4: draws 2, then 2 again and redraws to 0, then 3, then 1, giving [2,
        /// 0, 3, 1]. The caller must pass an empty list, or the loop never finishes.
        /// </summary>
        private void RamdomIndex(Random random, int count, List<int> Indexs)
        {
            for (int i = 0; i < count; i++)
            {
                var randomIndex = random.Next(0, count);
                if (Indexs.Any(t => t == randomIndex))
                {
                    while (true)
                    {
                        randomIndex = random.Next(0, count);
                        if (!Indexs.Any(t => t == randomIndex))
                        {
                            Indexs.Add(randomIndex);
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    Indexs.Add(randomIndex);
                }
            }
        }
        #endregion
    }
}
