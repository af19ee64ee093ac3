/*
 * Holds the floating window's bound state and moves it from the login screen to the signed-in
 * menu. InitVars fills the sign-in panel from the most recent account and sets the login-stage UI
 * models; InitCommand builds the commands, and LoginCommand hands over to LoginAction. The outcome
 * ends in LoginFailed, which returns to the panel, or in ChangeLoginSuccessedUIModel, which swaps
 * every panel for the menu; CacheService.Current.ViewProcess marks the stage as First or Second.
 * FlagLists carries one source and one target mark, which ChangeLang moves. The menu loaders find
 * items by tag and attach commands, or post named messages through MessageBase, while
 * configuration read from LocalClientService is copied into UserConfig.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Extessions;
using Drarinia.Client.Common.Transition;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.Controls.Themes;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.ClientService.Client;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    /// <summary>
    /// The bound state, the commands and the menu handlers of the floating window.
    /// </summary>
    public partial class LoginViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// LoginCommand sets ToPreLogin to true before LoginAction runs; LoginFailed and
        /// ChangeLoginSuccessedUIModel set it back to false. ChangeLang resets IsExpandLeft and
        /// IsExpandRight to false after each language choice.
        /// </summary>
        public bool IsToggleMenu { get => _isToggleMenu; set => SetProperty(ref _isToggleMenu, value); }
        public bool IsCorner { get => _isCorner; set => SetProperty(ref _isCorner, value); }
        public bool IsShowGuide { get => _IsShowGuide; set => SetProperty(ref _IsShowGuide, value); }
        public bool IsMenuDragStart { get => _IsMenuDragStart; set => SetProperty(ref _IsMenuDragStart, value); }
        public bool IsMenuDragging { get => _IsMenuDragging; set => SetProperty(ref _IsMenuDragging, value); }
        public bool IsOverOnMenu { get => _IsOverOnMenu; set => SetProperty(ref _IsOverOnMenu, value); }
        public bool IsShowMenu { get => _IsShowMenu; set => SetProperty(ref _IsShowMenu, value); }
        public bool IsExpandLeft { get => _IsExpandLeft; set => SetProperty(ref _IsExpandLeft, value); }
        public bool IsExpandRight { get => _IsExpandRight; set => SetProperty(ref _IsExpandRight, value); }
        public bool ToPreLogin { get => _ToPreLogin; set => SetProperty(ref _ToPreLogin, value); }
        public bool IsHasFile { get => _isHasFile; set => SetProperty(ref _isHasFile, value); }
        public bool IsAddFirstMemory { get => _IsAddFirstMemory; set => SetProperty(ref _IsAddFirstMemory, value); }
        public bool ShowFirstMemory { get => _ShowFirstMemory; set => SetProperty(ref _ShowFirstMemory, value); }
        bool _IsFirstMemoryShow;
        public bool IsFirstMemoryShow { get => _IsFirstMemoryShow; set => SetProperty(ref _IsFirstMemoryShow, value); }
        public bool IsUpdateConnecting { get => _IsUpdateConnecting; set => SetProperty(ref _IsUpdateConnecting, value); }
        public bool IsClientConnecting { get => _IsClientConnecting; set => SetProperty(ref _IsClientConnecting, value); }

        /// <summary>
        /// InitVars sets the login-stage models. ChangeLoginSuccessedUIModel replaces all four with
        /// UINoneModel and gives MenuModel a UILogedMenuModel, so MenuModel has no value before
        /// sign-in.
        /// </summary>
        public UIModel StartLogoModel { get => _StartLogoModel; set => SetProperty(ref _StartLogoModel, value); }
        public UIModel MenuModel { get => _MenuModel; set => SetProperty(ref _MenuModel, value); }
        public UIModel LoginInputModel { get => _LoginInputModel; set => SetProperty(ref _LoginInputModel, value); }
        public UIModel LeftGridModel { get => _LeftGridModel; set => SetProperty(ref _LeftGridModel, value); }
        public UIModel TopGridModel { get => _TopGridModel; set => SetProperty(ref _TopGridModel, value); }
        public RotateDirection Direction { get => _Direction; set => SetProperty(ref _Direction, value); }
        public string NotifyName { get => _NotifyName; set => SetProperty(ref _NotifyName, value); }
        public string CulName => _CulName;

        /// <summary>
        /// The menu loaders look up top-level items in Menus by Tag ("uilang", "doublelang", "sys")
        /// and use the result without a null check, so those items must exist before the loaders
        /// run.
        /// </summary>
        public ObservableCollection<MenuInfoVModel> Menus { get => _menus; set => SetProperty(ref _menus, value); }
        public ObservableCollection<MenuInfoVModel> MainMenus { get => _mainmenus; set => SetProperty(ref _mainmenus, value); }
        public ObservableCollection<MenuInfoVModel> NotifyMenus { get => _NotifyMenus; set => SetProperty(ref _NotifyMenus, value); }
        /// <summary>
        /// ChangeLang and HandleLRFlag look for the flag marked IsSourceLang and the one marked
        /// IsTargetLang. ChangeLang dereferences both, so each mark must be on some flag.
        /// </summary>
        public ObservableCollection<FlagInfoVModel> FlagLists { get => _FlagLists; set => SetProperty(ref _FlagLists, value); }
        public FlagInfoVModel LeftFlag { get => _leftFlag; set => SetProperty(ref _leftFlag, value); }
        public FlagInfoVModel RightFlag { get => _rightFlag; set => SetProperty(ref _rightFlag, value); }
        public UserInfoVModel UserInfo { get => userInfoVModel; set => SetProperty(ref userInfoVModel, value); }
        public UserConfigVModel UserConfig { get => userConfig; set => SetProperty(ref userConfig, value); }

        /// <summary>
        /// These requests have public setters and no initializer, so they must be assigned before
        /// Test or LoadThemeColorAsync raises them. EnsureNotification and ConfirmRequest are
        /// created with the object.
        /// </summary>
        public InteractionRequest<ICallBackNotification> TestRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallFirstMemoryRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallSelectLangRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallSettingRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallModifyPasswordRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallAboutTELBEZORequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallChatAddressPasswordRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallMemoriesAndFilesRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallThemeColorSettingsRequest { get; set; }
        public InteractionRequest<ICallBackNotification> CallSelectTransTypeRequest { get; set; }
        public InteractionRequest<EnsureNotification> EnsureNotification { get; } = new InteractionRequest<EnsureNotification>();
        public InteractionRequest<MessageNotification> ConfirmRequest { get; } = new InteractionRequest<MessageNotification>();

        /// <summary>
        /// Signs in with the login panel's user name and, from the panel's PasswordBox (the
        /// parameter), its password; an empty box keeps a remembered password.
        /// </summary>
        public ICommand LoginCommand { get; private set; }
        /// <summary>
        /// The parameter is cast with "as", so anything other than a FlagInfoVModel reaches
        /// ChangeLang as null. The left command changes the source language and the right command
        /// changes the target.
        /// </summary>
        public ICommand ChangeLeftLangCommand { get; private set; }
        public ICommand ChangeRightLangCommand { get; private set; }
        public ICommand ShowSettingCommand { get; private set; }
        public ICommand ShowModifyPassCommand { get; private set; }

        #endregion

        #region Init

        /// <summary>
        /// The message handlers, the login screen and the account last signed in with (its
        /// password too, when it was remembered).
        /// </summary>
        private void InitVars()
        {
            InitMessageActions();
            // Only the first configuration flagged RecentLogin is used. With none, recent is null:
            // the user name stays null, IsRememberPw is false and no password is filled in.
            var recent = LocalClientService.GetAllUserConfigurations().FirstOrDefault(c => c.RecentLogin);
            UserInfo = new UserInfoVModel
            {
                UserName = recent?.UserName,
                IsRememberPw = recent?.IsRemenbered == true,
                Password = recent?.IsRemenbered == true ? recent.DesPassword : null
            };
            UserConfig = new UserConfigVModel();
            // Only the SG region gets its own logo model; every other region gets UIFireLogoModel.
            StartLogoModel = CountryBase.CountryRegion == CountryRegion.SG ? (UIModel)new UIFireSGLogoModel() : new UIFireLogoModel();
            LoginInputModel = new LoginInputUIModel();
            LeftGridModel = new UILeftGridModel();
            TopGridModel = new UITopGridModel();
            // First marks the login stage. ChangeLoginSuccessedUIModel moves it to Second, and
            // LoginFailed sets it back to First.
            CacheService.Current.ViewProcess = CurrentViewProcess.First;
        }

        private void InitCommand()
        {
            LoginCommand = new RelayCommand(obj =>
            {
                // A box that is not a PasswordBox, or an empty one, leaves UserInfo.Password as
                // InitVars set it. That is the remembered password, or null.
                if (obj is PasswordBox box && box.Password.Length > 0)
                    UserInfo.Password = box.Password;
                ToPreLogin = true;
                LoginAction();
            });
            ChangeLeftLangCommand = new RelayCommand(async obj => await ChangeLang(obj as FlagInfoVModel, true));
            ChangeRightLangCommand = new RelayCommand(async obj => await ChangeLang(obj as FlagInfoVModel, false));
            // These commands open nothing themselves; they post "ShowSetting" and
            // "ShowModifyPassword" through MessageBase. LoadSysSetAsync attaches them to the
            // system menu items.
            ShowSettingCommand = new RelayCommand(() => MessageBase.Notify("ShowSetting"));
            ShowModifyPassCommand = new RelayCommand(() => MessageBase.Notify("ShowModifyPassword"));
        }

        #endregion

        #region Sign-in

        /// <summary>
        /// Back to the login panel after a refused sign-in.
        /// </summary>
        public void LoginFailed()
        {
            ToPreLogin = false;
            CacheService.Current.ViewProcess = CurrentViewProcess.First;
        }

        /// <summary>
        /// From the login screen to the signed-in one: the panels close, the logo becomes the main
        /// menu, and the logo flies to the place the user's configuration names.
        /// </summary>
        private void ChangeLoginSuccessedUIModel()
        {
            // The configuration is found by the user name in the login panel and used without a
            // null check, so a configuration must be stored under that name.
            var configuration = LocalClientService.GetUserConfiguration((name, config) => name == UserInfo.UserName);
            // UpdateUserCfg copies the same three fields, so UserConfig follows the stored
            // configuration whether it is read at sign-in or changed later.
            UserConfig.Location = configuration.StartLocation;
            UserConfig.ExportPath = configuration.TranslateFilePath;
            UserConfig.IsRemembered = configuration.IsRemenbered;
            ToPreLogin = false;
            StartLogoModel = new UINoneModel();
            LoginInputModel = new UINoneModel();
            LeftGridModel = new UINoneModel();
            TopGridModel = new UINoneModel();
            MenuModel = new UILogedMenuModel();
            CacheService.Current.ViewProcess = CurrentViewProcess.Second;
        }

        #endregion

        #region Languages

        /// <summary>
        /// The source (left) and target (right) flags of the list.
        /// </summary>
        private void HandleLRFlag()
        {
            // FirstOrDefault leaves a side null when no flag carries its mark. ChangeLang does not
            // call this, so LeftFlag and RightFlag keep their values until this runs again.
            LeftFlag = FlagLists.FirstOrDefault(t => t.IsSourceLang);
            RightFlag = FlagLists.FirstOrDefault(t => t.IsTargetLang);
        }

        /// <summary>
        /// Makes the flag the source or the target language; choosing the other side's language
        /// swaps the pair. The list is then saved.
        /// </summary>
        private async Task ChangeLang(FlagInfoVModel flag, bool source)
        {
            // Both old flags are captured before any mark changes. With A as source, B as target
            // and C unmarked: choosing B on the left moves the target mark to A and the source
            // mark to B, which swaps the pair. Choosing C on the left moves only the source mark,
            // from A to C, and B stays the target.
            var oldSource = FlagLists.FirstOrDefault(t => t.IsSourceLang);
            var oldTarget = FlagLists.FirstOrDefault(t => t.IsTargetLang);
            if (source)
            {
                if (flag == oldTarget)
                {
                    oldTarget.IsTargetLang = false;
                    oldSource.IsTargetLang = true;
                }
                oldSource.IsSourceLang = false;
                flag.IsSourceLang = true;
            }
            else
            {
                if (flag == oldSource)
                {
                    oldSource.IsSourceLang = false;
                    oldTarget.IsSourceLang = true;
                }
                oldTarget.IsTargetLang = false;
                flag.IsTargetLang = true;
            }
            IsExpandLeft = IsExpandRight = false;
            await SaveFlags();
        }

        /// <summary>
        /// The interface texts in the language of the culture (zh-CN, ko-KR or en-US).
        /// </summary>
        private void SetUILang(string userName, string culture)
        {
            // The culture names the dictionary file, so "en-US" loads
            // /Drarinia.Client.Controls;component/Language/en-US.xaml from the controls assembly.
            LanguageManager.Lang.Source = new Uri($"/Drarinia.Client.Controls;component/Language/{culture}.xaml", UriKind.RelativeOrAbsolute);
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Stores the user's configuration the settings send (as an entity or a view model) and
        /// takes over what the floating window shows of it.
        /// </summary>
        private void UpdateUserCfg(dynamic cfg)
        {
            // A UserConfigurationVModel is mapped to an entity. Anything else is cast to
            // UserConfiguration, and that cast throws InvalidCastException at runtime for any
            // other type.
            UserConfiguration configuration = cfg is UserConfigurationVModel model ? model.MapVmodelToEntity() : (UserConfiguration)cfg;
            // The row is keyed by the signed-in user's name from CacheService, not by a name
            // inside the configuration.
            LocalClientService.SetUserConfiguration(CacheService.Current.User.UserName, configuration);
            UserConfig.Location = configuration.StartLocation;
            UserConfig.ExportPath = configuration.TranslateFilePath;
            UserConfig.IsRemembered = configuration.IsRemenbered;
        }

        /// <summary>
        /// Lays the user's own colours, saved for this theme and colour, over the palette.
        /// </summary>
        private void ChangeUserCustomXaml(string userName, string themeName, string colorName)
        {
            // Theme and colour are cached before the brushes are read; GetCustomColorNames later
            // uses these cached names to pick the user's colours and mark the checked one.
            CacheService.Current.ThemeName = themeName;
            CacheService.Current.ColorName = colorName;
            var brushes = LocalClientService.GetCustomBrushes(userName, themeName, colorName);
            // The palette lives in the application's resources, so it is changed on the dispatcher
            // thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The palette manager is expected under the key "paletteManager" in the first
                // merged dictionary.
                var paletteManager = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
                // Each brush name is matched by reflection to a property of Pallette. A name with
                // no such property is skipped, and a null list does nothing. The value is parsed
                // by ColorConverter, e.g. "#FF336699", which throws on text that is not a colour.
                brushes?.ForEach(brush => typeof(Pallette).GetProperty(brush.Name)?.SetValue(paletteManager.Pallette, (Color)ColorConverter.ConvertFromString(brush.Value)));
            });
        }

        #endregion

        #region Menu handlers

        /// <summary>
        /// The interface language items: the current one checked, each switching the server's
        /// language and the interface, then storing the choice.
        /// </summary>
        private void LoadLangAsync()
        {
            var uiLang = Menus.FirstOrDefault(T => T.Tag.ToString() == "uilang");
            var configuration = LocalClientService.GetUserConfiguration((name, config) => name == CacheService.Current.User.UserName);
            foreach (var item in uiLang.Items)
            {
                // An item is checked when its tag, e.g. "ko-KR", equals the stored UILang exactly.
                item.IsChecked = item.Tag.ToString() == configuration.UILang;
                // Each command closes over its own item. The configuration object is the one read
                // when the menu was built, and every click changes and sends that same object.
                item.ActionCommand = new RelayCommand(async obj =>
                {
                    // The server receives only the part before the dash, so "zh-CN" sends "zh".
                    await this.ExecuteRequestAsync(ClientManager.Proxy.SetLanguageAsync(item.Tag.ToString().Split('-')[0]), () => { }, false, true);
                    // Every item is unchecked before the chosen one is checked, so one item stays
                    // checked.
                    uiLang.Items.ToList().ForEach(T => T.IsChecked = false);
                    item.IsChecked = true;
                    configuration.UILang = item.Tag.ToString();
                    // "UpdateLangMenus" carries the new culture. The configuration is posted as
                    // "UpdateUserConfigrations" only in the callback, after that message is
                    // handled.
                    MessageBase.NotifyCallBack("UpdateLangMenus", () => { MessageBase.NotifyObject("UpdateUserConfigrations", configuration); }, configuration.UILang);
                });
            }
        }

        /// <summary>
        /// The bilingual output items: the current mode checked, each storing its mode.
        /// </summary>
        private void LoadDobuleLangAsync()
        {
            var doublelang = Menus.FirstOrDefault(T => T.Tag.ToString() == "doublelang");
            // Run once at load to mark the menu from the stored mode, and again after each change.
            HandleDoubleLangMenus(doublelang);
            // Each item tag maps to the DoubleLangEnum value stored when that item is clicked.
            var modes = new[] { ("closedl", DoubleLangEnum.Close), ("beforedl", DoubleLangEnum.BeforeSource), ("afterdl", DoubleLangEnum.After) };
            foreach (var (tag, mode) in modes)
            {
                // Every tag must match an item, since the result is used without a null check.
                var item = doublelang.Items.FirstOrDefault(T => T.Tag.ToString() == tag);
                item.ActionCommand = new RelayCommand(obj =>
                {
                    // Unlike the interface-language items, each click reads the configuration
                    // afresh, so it changes the latest stored values.
                    var configuration = LocalClientService.GetUserConfiguration((name, config) => name == CacheService.Current.User.UserName);
                    configuration.DoubleLang = mode;
                    MessageBase.NotifyObject("UpdateUserConfigrations", configuration);
                    HandleDoubleLangMenus(doublelang);
                });
            }
        }

        /// <summary>
        /// The system items: settings and the password change.
        /// </summary>
        private void LoadSysSetAsync()
        {
            // The "sys" item must exist. The two child items are compared with null before a
            // command is attached.
            var sys = Menus.FirstOrDefault(T => T.Tag.ToString() == "sys");
            var setting = sys.Items.FirstOrDefault(T => T.Tag.ToString() == "set");
            (setting != null).TrueAction(() => setting.ActionCommand = ShowSettingCommand);
            var pwChange = sys.Items.FirstOrDefault(T => T.Tag.ToString() == "changepw");
            (pwChange != null).TrueAction(() => pwChange.ActionCommand = ShowModifyPassCommand);
        }

        private void LoadThemeColorAsync()
        {
            // The callback is empty, so closing the dialog triggers nothing here.
            CallThemeColorSettingsRequest.Raise(new CallBackNotification()
            {
                Title = LanguageManager.Lang.StringWindow_Settings,
                MessageTag = "ThemeColor"
            }, r => { });
        }

        /// <summary>
        /// Opens the language list; a confirmed choice is read back and stored.
        /// </summary>
        private void LoadSetLangAsync()
        {
            MessageBase.NotifyObject("ShowSetLang", new { Action = new Action<ICallBackNotification>(r => UpdateFlagsAction(null)) });
        }

        private void LoadMyMemoryAsync()
        {
            // The same message opens the memories view when the flag is true and the files view
            // when it is false.
            MessageBase.NotifyObject(MessageTag.ShowMemoriesAndFiles.ToString(), true);
        }

        private void LoadMyFileAync()
        {
            MessageBase.NotifyObject(MessageTag.ShowMemoriesAndFiles.ToString(), false);
        }

        private void HideAction()
        {
            // False asks for the floating window to be hidden.
            MessageBase.NotifyObject(MessageTag.ShowOrHideFloatWindow.ToString(), false);
        }

        /// <summary>
        /// The test view's request.
        /// </summary>
        public void Test()
        {
            TestRequest.Raise(new CallBackNotification(), r => { });
        }

        #endregion
    }
}
