/*
 * Holds the bindable state of the main menu page. This covers layout flags for corner expansion,
 * overlay, visibility, press state, side panels and menu expansion, plus button size, the current
 * UIModel, a file-type filter and whether a file is present. Most properties raise a change
 * notification on every set, while IsHasFile notifies only when its value actually changes.
 * IsNotLOrRExpand is derived from the left and right expansion flags, and both of their setters
 * refresh it. ToTranslateCommand swaps UIModel for a translation model carrying the command
 * parameter, and LoadedAction marks the opening transition as finished.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.MapModels;
using Prism.Interactivity.InteractionRequest;
using System.Collections.Specialized;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    /// <summary>
    /// 主菜单页面逻辑
    /// </summary>
    public class MainMenuViewModel : ViewModelBase
    {
        #region 属性
        private bool _isCorner;
        /// <summary>
        /// 是否是角落展开
        /// </summary>
        public bool IsCorner
        {
            get { return _isCorner; }
            set
            {
                _isCorner = value;
                RaisePropertyChanged("IsCorner");
            }
        }
        private bool _isOverMenu;
        /// <summary>
        /// 是否覆盖菜单
        /// </summary>
        public bool IsOverMenu
        {
            get { return _isOverMenu; }
            set
            {
                _isOverMenu = value;
                RaisePropertyChanged("IsOverMenu");
            }
        }
        private bool _isShowMenu;
        /// <summary>
        /// 是否显示菜单栏
        /// </summary>
        public bool IsShowMenu
        {
            get { return _isShowMenu; }
            set
            {
                _isShowMenu = value;
                RaisePropertyChanged("IsShowMenu");
            }
        }

        private double _tpHeight;
        /// <summary>
        /// 按钮高度
        /// </summary>
        public double TPHeight
        {
            get { return _tpHeight; }
            set
            {
                _tpHeight = value;
                RaisePropertyChanged("TPHeight");
            }
        }

        private double _tpWidth;
        /// <summary>
        /// 按钮宽度
        /// </summary>
        public double TPWidth
        {
            get { return _tpWidth; }
            set
            {
                _tpWidth = value;
                RaisePropertyChanged("TPWidth");
            }
        }
        private bool _isPressed;
        /// <summary>
        /// 是否按下
        /// </summary>
        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                _isPressed = value;
                RaisePropertyChanged("IsPressed");
            }
        }

        private bool _isTransitionEnd;
        /// <summary>
        /// 展开菜单过渡是否结束
        /// </summary>
        public bool IsTransitionEnd
        {
            get { return _isTransitionEnd; }
            set
            {
                _isTransitionEnd = value;
                RaisePropertyChanged("IsTransitionEnd");
            }
        }

        private bool _IsExpandLeft;
        /// <summary>
        /// 是否展开翻译 或控制 左侧
        /// </summary>
        public bool IsExpandLeft
        {
            get
            { return _IsExpandLeft; }
            set
            {
                _IsExpandLeft = value;
                RaisePropertyChanged("IsExpandLeft");
                // IsNotLOrRExpand is computed from both side flags, so it is re-announced here.
                // Otherwise a bound view would keep the stale value, for example still showing
                // true after the left side expands.
                RaisePropertyChanged("IsNotLOrRExpand");
            }
        }

        private bool _IsExpandRight;
        /// <summary>
        /// 是否展开设置 或帮助 右侧
        /// </summary>
        public bool IsExpandRight
        {
            get
            { return _IsExpandRight; }
            set
            {
                _IsExpandRight = value;
                RaisePropertyChanged("IsExpandRight");
                RaisePropertyChanged("IsNotLOrRExpand");
            }
        }

        /// <summary>
        /// Starts true, matching both side flags starting false.
        /// </summary>
        private bool _IsNotLOrRExpand = true;
        /// <summary>
        /// 左右两侧是否均未展开
        /// </summary>
        public bool IsNotLOrRExpand
        {
            get
            {
                // The getter recomputes the value from the two flags and stores it, so a value
                // written through the setter lasts only until the next read. For example, with
                // both flags false, setting this to false still reads back true.
                return _IsNotLOrRExpand = !IsExpandLeft && !IsExpandRight;
            }
            // The setter can announce a new value, but the next get overrides it with the computed
            // one.
            set
            {
                _IsNotLOrRExpand = value;
                RaisePropertyChanged("IsNotLOrRExpand");
            }
        }

        private bool _IsExpandMenu;
        /// <summary>
        /// 是否展开菜单
        /// </summary>
        public bool IsExpandMenu
        {
            get { return _IsExpandMenu; }
            set
            {
                _IsExpandMenu = value;
                RaisePropertyChanged("IsExpandMenu");
            }
        }


        private UIModel _UIModel;
        /// <summary>
        /// UI模型
        /// </summary>
        public UIModel UIModel { get { return _UIModel; } set { _UIModel = value; RaisePropertyChanged("UIModel"); } }



        /// <summary>
        /// 快速翻译命令
        /// </summary>
        public RelayCommand ToTranslateCommand { get; set; }

        /// <summary>
        /// Nullable, and starts with no file type chosen.
        /// </summary>
        private TransFileType? _FileType = null;
        /// <summary>
        /// 文件筛选类型
        /// </summary>
        public TransFileType? FileType
        {
            get => _FileType;
            set
            {
                _FileType = value;
                RaisePropertyChanged("FileType");
            }
        }

        private bool _isHasFile;

        public bool IsHasFile
        {
            get { return _isHasFile; }
            set
            {
                // Unlike the other properties, equal assignments are ignored, so repeated sets of
                // the same value raise no notification.
                if (_isHasFile != value)
                {
                    _isHasFile = value;
                    RaisePropertyChanged("IsHasFile");
                }
            }
        }

        #endregion
        public MainMenuViewModel()
        {
            // The parameter is passed through unchanged as Pars. Each execution creates a new
            // UITransModel, so the UIModel notification fires even when the parameter repeats.
            ToTranslateCommand = new RelayCommand((obj) =>
            {
                UIModel = new UITransModel() { Pars = obj };
            });
        }

        private void Menus_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            var s = "Update";
        }

        public void CallAni()
        {

        }

        /// <summary>
        /// Runs the base load first, then flags the menu transition as finished so bindings that
        /// wait on it can react.
        /// </summary>
        public override void LoadedAction()
        {
            base.LoadedAction();
            IsTransitionEnd = true;
        }
    }
}
