/*
 * Holds the state of a login screen's view model: callback delegates, backing fields for bindable
 * flags, collections and UI models, and Prism interaction requests that let a bound view show
 * dialogs. The constructor runs four setup steps in a fixed order, and creating the interaction
 * requests is the last of them. Field initializers run before the constructor body, so the
 * UINoneModel placeholders, the culture name and the default flags are already set when InitVars
 * runs.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Transition;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.WcfService;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public partial class LoginViewModel : ViewModelBase
    {

        /// <summary>
        /// Delegate slots that stay null until something assigns them; the dynamic-typed ones take
        /// an argument whose members are bound at run time rather than checked at compile time.
        /// </summary>
        System.Action<dynamic> ShowMessageInfoAction;
        System.Action<dynamic> ShowEnsureMessageInfo;
        System.Action<dynamic> ConfirmMessageInfoAction;
        System.Action<object> CloseFirstMemoryAction;
        System.Action<object> ToFailedLoginAction;
        System.Action<object> UpdateTranslateStatusAction;
        System.Action<object> UpdateTranslateFileTypeAction;
        System.Action<object> UpdateTranslatePercentAction;
        System.Action<object> UpdateTranslateFileNameAction;
        System.Action<object> ShowSettingAction;
        System.Action<dynamic> ShowSetLangAction;
        System.Action<object> UpdateUserConfigsAction;
        System.Action<object> SetThemeAction;
        System.Action<dynamic> SetThemeColorAction;
        System.Action<object> SetEnableAniAction;
        System.Action<object> ShowModifyPasswordAction;
        System.Action<object> ShowChatAddressAction;
        System.Action<object> UpdateFlagsAction;
        System.Action<dynamic> ShowMemoriesAndFilesAction;
        System.Action<object> ShowAddMemoryAction;
        System.Action<object> ShowAboutTELBEZOAction;

        ICommand _LeftEndCommand;
        ICommand _RightEndCommand;
        bool _isToggleMenu;
        bool _isCorner;
        bool _IsShowGuide;
        bool _IsMenuDragStart;
        bool _IsMenuDragging;
        bool _IsMenuDragged;
        bool _IsOverOnMenu;
        bool _IsShowMenu;
        bool _IsExpandLeft;
        bool _IsExpandRight;
        bool _showMenuOuter;
        bool _ToPreLogin;
        bool _isHasFile;
        bool _isExpandLang;
        ObservableCollection<DemoModel> _FileDemoModels;
        ObservableCollection<UIModel> _logoUIModels;
        UIModel _StartLogoModel;
        UIModel _NotifyModel;
        bool _IsNotConnecting;
        UserInfoVModel userInfoVModel;
        UserConfigVModel userConfig;
        string _backImagePath;
        string _NotifyName;
        ObservableCollection<MenuInfoVModel> _mainmenus;
        ObservableCollection<MenuInfoVModel> _menus;
        bool _OpenCapsLock;
        ObservableCollection<MenuInfoVModel> _NotifyMenus;
        CountryRegion _CountryRegion;
        ObservableCollection<FlagInfoVModel> _FlagLists;
        FlagInfoVModel _leftFlag;
        FlagInfoVModel _rightFlag;

        /// <summary>
        /// Created once per view model instance as a field initializer, so it exists before any of
        /// the constructor's setup steps run.
        /// </summary>
        public LocalClientService LocalClientService = new LocalClientService();
        bool ReConnected = false;

        string LastUserName = "";

        ICommand _endCommand;
        /// <summary>
        /// The right end command starts disabled while the left and general end commands start
        /// enabled; these are plain public fields, so changing them raises no property change
        /// notification.
        /// </summary>
        public bool canRightEndCommand = false;
        public bool canLeftEndCommand = true;
        public bool canEndCommand = true;

        public bool IsLogin = false;

        public LoginViewModel() {
            // The interaction requests are created only after variables, commands and event
            // subscriptions have been set up.
            InitVars();
            InitCommand();
            InitEventAggs();
            InitRequest();
        }

        /// <summary>
        /// Gives each dialog request a fresh Prism InteractionRequest carrying
        /// ICallBackNotification, so a view bound to one of these properties receives the Raised
        /// events this instance fires.
        /// </summary>
        void InitRequest()
        {
            TestRequest = new InteractionRequest<ICallBackNotification>();

            CallFirstMemoryRequest = new InteractionRequest<ICallBackNotification>();
            CallSelectLangRequest = new InteractionRequest<ICallBackNotification>();
            CallSettingRequest = new InteractionRequest<ICallBackNotification>();
            CallModifyPasswordRequest = new InteractionRequest<ICallBackNotification>();
            CallAboutTELBEZORequest = new InteractionRequest<ICallBackNotification>();
            CallChatAddressPasswordRequest = new InteractionRequest<ICallBackNotification>();
            CallMemoriesAndFilesRequest = new InteractionRequest<ICallBackNotification>();
            CallThemeColorSettingsRequest = new InteractionRequest<ICallBackNotification>();
            CallSelectTransTypeRequest = new InteractionRequest<ICallBackNotification>();
        }

        /// <summary>
        /// Each UI model slot starts as a UINoneModel instance rather than null, so bindings have
        /// an object to read from the moment the view model exists.
        /// </summary>
        UIModel _RightGridModel = new UINoneModel();

        UIModel _LeftGridModel = new UINoneModel();

        UIModel _TopGridModel = new UINoneModel();

        UIModel _UITransModel = new UINoneModel();

        UIModel _LoginInputModel = new UINoneModel();

        /// <summary>
        /// Read once from the current culture when the view model is created, and a later culture
        /// change does not update it; under en-US it holds "en-US".
        /// </summary>
        string _CulName = System.Globalization.CultureInfo.CurrentCulture.Name;

        UIModel _MenuModel = new UINoneModel();

        RotateDirection _Direction = RotateDirection.None;

        /// <summary>
        /// The first-memory entry starts out allowed but hidden, and the start logo is marked as
        /// not yet finished.
        /// </summary>
        bool _IsAddFirstMemory = true;

        public bool IsEnableOverMenu = true;

        bool _ShowFirstMemory = false;

        bool _IsStartLogoEnd = false;

        #region 更新
        /// <summary>
        /// Both flags start false, meaning no update connection and no client connection is in
        /// progress when the view model is built.
        /// </summary>
        bool _IsUpdateConnecting = false;

        bool _IsClientConnecting = false;

        #endregion
    }
}
