/*
 * Signs a user in and prepares the logged-in client state: the tray menus, the right-click menus,
 * language flags and the locally stored per-user configuration. LoginAction drives the flow in a
 * fixed order: it calls the server login and marks CacheService.Current.ViewProcess as Login. It
 * then checks for memory libraries, writes the user configuration and builds the context menus,
 * and finally LoginSuccessed loads flags and tray menus. The methods share state through
 * CacheService.Current (User, DomainType, ViewProcess, AllDomains) and through view-model
 * properties such as Menus, FlagLists, ReConnected and IsFirstMemoryShow. Some work runs on
 * thread-pool tasks, so any UI object touched there goes through the dispatcher.
 */
namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    using Basic;
    using Common;
    using Common.Base;
    using Common.Extessions;
    using Common.ViewModel;
    using Controls.Themes;
    using EntityModels.Login;
    using Lib.Log;
    using MapModels;
    using Service;
    using Service.StaticService;
    using Service.WcfService;
    using Drarinia.Core.ClientService.Client;
    using Prism.Commands;
    using Prism.Events;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Remoting.Messaging;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Media;
    using Prism.Regions;



    public partial class LoginViewModel : ViewModelBase
    {
        #region 方法
        /// <summary>
        /// 保存语言
        /// </summary>
        /// <returns></returns>

        private async Task SaveFlags()
        {
            // Persists the current flag list first, then lets HandleLRFlag settle LeftFlag and
            // RightFlag, because the source and target codes copied below are read from those two
            // properties.
            await LocalClientService.SaveUserFlags(FlagLists.Select(T => FlagInfoMapper.MapVmodelToEntity(T)).ToList());
            HandleLRFlag();
            //调整  语言列表点击确定时会更改需要中英药切换
            UserConfigurationVModel currentConfig = LocalClientService.GetUserConfiguration((Y, K) => Y == UserInfo.UserName);
            // The left flag becomes the source language and the right flag the target. The full
            // ordered list of codes is stored too, and the updated entity is broadcast under
            // "UpdateUserConfigrations".
            currentConfig.SoureLangCode = LeftFlag.LangCode;
            currentConfig.TargetLangCode = RightFlag.LangCode;
            currentConfig.Flags = FlagLists.Select(T => T.LangCode).ToList();
            MessageBase.NotifyObject("UpdateUserConfigrations", ExtendUserConfigurationMapper.MapVmodelToEntity(currentConfig));
        }

        /// <summary>
        /// 登录
        /// </summary>
        private async void LoginAction()
        {
            var systemLang = LanguageManager.Lang.StringLabel_SetTranslateFilePathAsDeskTop;
            var user = UserInfo;
            var langcul = CacheService.Current.SepicalLang;
            // The cached user is set from UserInfo.Clone before the request, and later code such
            // as GetCurrentThemColor reads the user name from CacheService.Current.User.
            CacheService.Current.User = UserInfo.Clone<UserInfoVModel>();
            // Only three UI cultures are passed to the server, and anything else (including null)
            // falls back to "zh-CN". For example, "ja-JP" becomes "zh-CN", while "en-US" is kept
            // and later split to "en".
            if (langcul != "zh-CN" && langcul != "ko-KR" && langcul != "en-US")
            {
                langcul = "zh-CN";
            }
            Log.Info($"LoginAsync->{user.UserName},{CacheService.Current.DomainType},{langcul.Split('-')[0]},{CountryBase.CountryRegion}");

            // cancelExceptionHandle 为true 时，异常抛到上一层方法抛出异常 如果为false 由该方法catch异常，这里写成true，是因为连接服务地址没问题，但是服务不可用时，
            //将回调方法中的UI操作移动到该层方法来执行，保证提示较精确
            await (this).ExecuteRequestAsync(ClientManager.LoginAsync(user.UserName, user.Password, Drarinia.Core.ClientService.DataContract.LoginApp.Client, CacheService.Current.DomainType, langcul.Split('-')[0]), LoginFailed, false, true);

            // Must be set before InitContextMenu, which wires menu commands only when ViewProcess
            // is Login. LoginSuccessed also reads it to decide how to handle ReConnected.
            CacheService.Current.ViewProcess = CurrentViewProcess.Login;
            await CallFirstMemory();
            GetDomains();
            await UpdateUserConfigraution();
            ShowFirstMemory = false;
            IsFirstMemoryShow = false;
            await InitContextMenu();
            // After a reconnect the already-open windows are told to reload, and the
            // memory-library windows are told to re-enable creation and their controls.
            if (ReConnected)
            {
                MessageBase.Notify("SettingLoaded", "");
                MessageBase.Notify("SetLangLoaded", "");
                MessageBase.Notify("ModifyPasswordLoaded", "");
                MessageBase.Notify("SetChatAddressLoaded", "");
                MessageBase.Notify("SetMemoriesAndFilesLoaded", "");//为了修改关于文件或者记忆库窗体
                MessageBase.NotifyObject("AddMemoryLoaded", false); //重连后可以创建记忆库
                MessageBase.NotifyObject("FirstMemoryLoaded", true);//重连后添加记忆库窗口所有控件可用
            }
            await LoginSuccessed(user);
        }

        /// <summary>
        /// 获取全部领域
        /// </summary>
        private void GetDomains()
        {
            var d = LocalClientService.GetAllDomains().Result;
        }

        /// <summary>
        /// 保存一些个性化配置 
        /// </summary>
        private Task UpdateUserConfigraution()
        {
            // Runs on a thread-pool task. The palette change below therefore goes through
            // Application.Current.Dispatcher, because resources belong to the UI thread.
            return Task.Run(() =>
            {
                // First pass clears RecentLogin on every stored configuration, so that after this
                // method only the current user's record is marked as most recent.
                List<UserConfigurationVModel> userCfgs = LocalClientService.GetAllUserConfigurations();
                // 将本地的用户配置表中的最近登录用户全部设置为False
                userCfgs.ForEach(U => { U.RecentLogin = false; LocalClientService.SetUserConfiguration(U.UserName, ExtendUserConfigurationMapper.MapVmodelToEntity(U));});

                // 保存最近一次配置
                UserConfiguration currentConfig = new UserConfiguration();
                // 当用户登录时的user名在其中  则当前局部变量currentConfig属性赋值为其对应的UserConfiguration
                if(userCfgs.Any(user => user.UserName == UserInfo.UserName))
                {
                    // Known user: the stored record is reused, and only the remember-password
                    // flag, RecentLogin and, when a special UI language is active, UILang are
                    // overwritten before saving.
                    currentConfig = ExtendUserConfigurationMapper.MapVmodelToEntity(userCfgs.First(T => T.UserName == UserInfo.UserName));

                    currentConfig.IsRemenbered = UserInfo.IsRememberPw;
                    currentConfig.RecentLogin = true;
                    if (CacheService.Current.IsSepicalLang)
                    {
                        currentConfig.UILang = CacheService.Current.SepicalLang;
                    }
                    LocalClientService.SetUserConfiguration(UserInfo.UserName, currentConfig);
                    // The image setting and opacity from the saved configuration are applied
                    // immediately, so the floating window reflects this user's preferences right
                    // after login.
                    LocalClientService.EnableIsImage(currentConfig.EnableTransImage);
                    //当前用户的不透明度改变，影响浮窗的不透明读
                    Application.Current.Dispatcher.Invoke(() => {
                        // Requires the first merged resource dictionary to hold a PaletteManager
                        // under the key "paletteManager". Otherwise p is null and setting
                        // ImageOpacity throws.
                        PaletteManager p = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
                        p.ImageOpacity = currentConfig.ImageOpacity;
                    });
                }
                else
                {
                    // Unknown user: a fresh configuration object is filled with defaults and saved
                    // by HandleNullConfigraution.
                    HandleNullConfigraution(currentConfig);
                }
            });
        }

        /// <summary>
        /// Builds and stores a default configuration for a user who has no local record:
        /// credentials, theme, colors, opacity, default language pair and default memory domain.
        /// </summary>
        private void HandleNullConfigraution(UserConfiguration currentConfig)
        {
            currentConfig.UserName = UserInfo.UserName;
            currentConfig.DesPassword = UserInfo.Password;

            // 操作后保证其他所有登录记录中的 RecentLogin 为 false
            List<UserConfigurationVModel> userCfgs = LocalClientService.GetAllUserConfigurations();
            if (userCfgs.Count != 0)
            {
                userCfgs.ForEach(cg =>
                {
                    cg.RecentLogin = false;
                    LocalClientService.SetUserConfiguration(cg.UserName, ExtendUserConfigurationMapper.MapVmodelToEntity(cg));
                });
            }
            currentConfig.IsRemenbered = UserInfo.IsRememberPw;
            currentConfig.RecentLogin = true;
            // The first theme returned becomes the default ThemeName, so GetThemes must return at
            // least one theme or First throws.
            List<StyleToColor> themes = LocalClientService.GetThemes();
            currentConfig.ThemeName = themes.First().StyleName;
            currentConfig.Themes = themes.Select(th => th.StyleName).ToList();
            currentConfig.ColorName = CacheService.Current.DomainType.ToString();

            // Maps each theme name to its color names, for example a theme "Dark" with colors Blue
            // and Red gives Colors["Dark"] = ["Blue", "Red"]. Dictionary.Add throws on a repeated
            // StyleName, so theme names must be unique.
            currentConfig.Colors = new Dictionary<string, List<string>>();
            themes.ForEach(theme =>
           {
               currentConfig.Colors.Add(theme.StyleName, themes.First(t => t.StyleName == theme.StyleName).ColorNames.Select(p => p.Name).ToList());
           });

            // New users start with an ImageOpacity of 1, the value later pushed to the palette for
            // the floating window.
            currentConfig.ImageOpacity = 1;

            // 设置默认to -> from 语言
            List<FlagInfo> toAndform = LocalClientService.GetDefaultFlags().Result;
            // The default flag list needs at least two entries: the first is the source language
            // and the second the target. For example, [zh, en] gives source zh and target en.
            currentConfig.Flags = toAndform.Select(t => t.LangCode).ToList();
            currentConfig.SoureLangCode = toAndform.First().LangCode;
            currentConfig.TargetLangCode = toAndform.Skip(1).First().LangCode;

            //添加默认领域类型 此领域类型是当前领域同级的第一个 如：工程--》工程合同 --》》
            //当前领域类型和配置保存的领域类型不符合，不可能为 ""；配置保存的领域类型为 "" 则需要更改 记忆库方面的记录
            //当前领域类型赋值为配置保存的领域类型时，应将记忆库方面的记录一起调整
            currentConfig.DomainType = CacheService.Current.DomainType.ToString();
            // The default memory domain comes from the first cached domain, so AllDomains must
            // already be loaded and non-empty.
            List<Drarinia.Core.ClientService.Model.Domain> allDomains = CacheService.Current.AllDomains;
            Drarinia.Core.ClientService.Model.Domain wantDomain = allDomains.First();
            // If that domain has child domains, the first child's Id is used; otherwise, when
            // Domains is null or empty, the domain's own Id is used. Example: first domain Id 3
            // with children [7, 9] gives "7", and with no children gives "3".
            if (wantDomain.Domains == null)
            {
                currentConfig.MemoryDomainTypeID = wantDomain.Id.ToString();
            }
            else
            {
                if (wantDomain.Domains.Count != 0)
                {
                    currentConfig.MemoryDomainTypeID = wantDomain.Domains[0].Id.ToString();
                }
                else
                {
                    currentConfig.MemoryDomainTypeID = wantDomain.Id.ToString();
                }
            }
            // The record is written through SaveExtend and then again through
            // SetUserConfiguration. In between, ExportPath picks up the configuration's
            // TranslateFilePath.
            LocalClientService.SaveExtend(currentConfig, false);
            UserConfig.ExportPath = currentConfig.TranslateFilePath;
            LocalClientService.SetUserConfiguration(UserInfo.UserName, currentConfig);
        }

        /// <summary>
        /// 登录成功
        /// </summary>
        private async Task LoginSuccessed(UserInfoVModel user)
        {
            // Builds the tray tooltip text. The "Version" slot is filled with the domain type,
            // giving for example "<label> : user1 (Version:<DomainType>)".
            NotifyName = string.Format("{0} : {1} (Version:{2})", LanguageManager.Lang.StringLabel_NormalVersion, user.UserName, CacheService.Current.DomainType.ToString());
            //如果修改语言包,不成功，EntityFramewor会自动重置，修改标记
            LocalClientService.IsFlagsChanged();
            //全部语言种类
            List<FlagInfo> allLangs = await LocalClientService.GetAllFlags();
            // Flags must be loaded before the tray menus are built. Both run after the login
            // request has succeeded.
            await UpdateFlags();
            SetNotifyMenus();
            // Whichever branch runs, ReConnected is false when this method returns. The logged-in
            // UI switch happens only when this was not a reconnect, or when the view is no longer
            // in the Login stage.
            if (CacheService.Current.ViewProcess != CurrentViewProcess.Login)
            {
                ReConnected = false;
            }

            if (!ReConnected)
            {
                ChangeLoginSuccessedUIModel();
            }
            else
            {
                ReConnected = false;
            }

        }
        /// <summary>
        /// 保存语言状态
        /// </summary>
        private void AddLangInfo(UserInfoVModel user)
        {
            // Creates a language-state record only when none exists for the user. The UI language
            // is the two-letter code of the current culture, for example "en" for en-US.
            VersionModel umodel = LocalClientService.GetDomainUserInfo(user.UserName).Result;
            if (umodel == null)
            {
                #region 用户信息(维护用户的语言状态)
                string uilang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                VersionModel userModel = new VersionModel
                {
                    UILanguage = uilang
                };
                bool flag = LocalClientService.SetDomainUserInfo(user.UserName, userModel).Result;
                #endregion
            }
        }

        /// <summary>
        /// 得到当前主题
        /// </summary>
        private void GetCurrentThemColor()
        {

            List<StyleToColorVModel> sMode = LocalClientService.GetCurrentThemeColors(CacheService.Current.User.UserName, CacheService.Current.DomainType);
        }

        /// <summary>
        /// 设置托盘菜单
        /// </summary>
        private void SetNotifyMenus(bool isdisconnected = false)
        {
            //添加魔法框菜单 退出菜单
            NotifyMenus = new ObservableCollection<MenuInfoVModel>(LocalClientService.GetLginedNotifyMenus(isdisconnected));
            // Each tray entry is matched by its Tag text, so every menu and submenu item needs a
            // non-null Tag or ToString throws. Entries with unknown tags keep whatever command
            // they came with.
            NotifyMenus.ToList().ForEach(menu =>
            {
                if (menu.Tag.ToString() == "exit1" || menu.Tag.ToString() == "exit0")
                {
                    //退出魔法框
                    menu.ActionCommand = new RelayCommand(OBJ => { CanExitAction(); });
                }
                else if (menu.Tag.ToString() == "show1" || menu.Tag.ToString() == "show0")
                {
                    //显示魔法框
                    menu.ActionCommand = new RelayCommand(OBJ =>
                    {
                        #region 魔法框显示隐藏
                        // While the first-memory-library dialog is pending, showing the window is
                        // refused with a message. In the Memory view a minimized main window is
                        // restored to Maximized; in other views the floating window is asked to
                        // show.
                        if (IsFirstMemoryShow)
                        {
                            MessageBase.Info(LanguageManager.Lang.StringMsg_SelectMemoryLib);
                        }
                        else
                        {
                            if (CacheService.Current.ViewProcess == CurrentViewProcess.Memory)
                            {
                                if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                                {
                                    Application.Current.MainWindow.WindowState = WindowState.Maximized;
                                }
                            }
                            else
                            {
                                //显示的时候 可能对话框隐藏 还需要显示
                                MessageBase.NotifyObject("ShowOrHideFloatWindow", true);
                            }
                        }
                        #endregion
                    });
                }
                else if (menu.Tag.ToString() == "sys1")
                {
                    #region 系统设置
                    {
                        // Settings and change-password are submenu items of "sys1". Both are
                        // refused with the same message while the first-memory-library dialog is
                        // open.
                        var setting = menu.Items.FirstOrDefault(T => T.Tag.ToString() == "set1");
                        if (setting != null)
                        {
                            setting.ActionCommand = new RelayCommand(obj => {
                                if (IsFirstMemoryShow)
                                {
                                    MessageBase.Info(LanguageManager.Lang.StringMsg_SelectMemoryLib);
                                }
                                else
                            ShowSettingCommand.Execute(null);
                        });
                        }
                    }
                    #endregion

                    #region 用户登录设置
                    {
                        var pwChange = menu.Items.FirstOrDefault(T => T.Tag.ToString() == "changepw1");
                        if (pwChange != null)
                        {
                            pwChange.ActionCommand = new RelayCommand(obj => {
                                if (IsFirstMemoryShow)
                                {
                                    MessageBase.Info(LanguageManager.Lang.StringMsg_SelectMemoryLib);
                                }
                                else
                            ShowModifyPassCommand.Execute(null);
                        });
                        }
                    }
                    #endregion
                }
            });
        }

        /// <summary>
        /// 初始化右键菜单
        /// </summary>
        public async Task InitContextMenu(bool isdiconnected = false)
        {
            // Existing Menus is cleared in place before being replaced, so anything still bound to
            // the old collection sees it empty.
            var menus = await LocalClientService.GetContextMenuItems();
            if (Menus != null)
            {
                Menus.Clear();
            }
            // Connected: every item is kept. Disconnected: only "exit" and "openPath" remain. In
            // both cases MainMenus is the same list without "mymemory" and "historyfile".
            if (!isdiconnected)
            {
                Menus = new ObservableCollection<MenuInfoVModel>(menus.Select(T => MenuInfoMapper.MapEntityToVModel(T)));
                MainMenus = new ObservableCollection<MenuInfoVModel>(Menus.Where(T => T.Tag.ToString() != "mymemory" && T.Tag.ToString() != "historyfile").ToList());
            }
            else
            {
                var diconnectedMenus = menus.Where(m => (m.Tag.ToString() == "exit" || m.Tag.ToString() == "openPath")).ToList();
                Menus = new ObservableCollection<MenuInfoVModel>(diconnectedMenus.Select(T => MenuInfoMapper.MapEntityToVModel(T)));
                MainMenus = new ObservableCollection<MenuInfoVModel>(Menus.Where(T => T.Tag.ToString() != "mymemory" && T.Tag.ToString() != "historyfile").ToList());
            }


            // Commands are attached only during the Login stage. Calls made in other stages leave
            // the rebuilt items without commands from here.
            if (CacheService.Current.ViewProcess == CurrentViewProcess.Login)
            {
                await SetMenuCommand();
            }
        }

        /// <summary>
        /// 设置右键菜单命令
        /// </summary>
        private Task SetMenuCommand()
        {
            // Runs on a thread-pool task and returns at once when userConfig is null, leaving
            // every menu item without a command.
            return Task.Run(() =>
            {
                if (userConfig == null) return;
                // The "account" item's command depends on the member data from LoginMember. It is
                // set only when both MaxSrting and UserName are non-null.
                var more = Menus.FirstOrDefault(T => T.Tag.ToString() == "account");
                (more != null).TrueAction(() =>
                {
                    LZString nmc;
                    nmc = LocalClientService.LoginMember();
                    if (nmc.MaxSrting != null && nmc.UserName != null)
                    {
                        // When MaxSrting starts with the user name, the member page is opened
                        // directly. Otherwise MaxSrting is passed through SetBASE64String,
                        // GetBase64Decompressed and CompressToEncodedURIComponent, prefixed with
                        // "?", and converted with To64 using UTF-8 to form the URL for
                        // LoginMemberAsync.
                        if (nmc.MaxSrting.StartsWith(nmc.UserName))
                        {
                            more.ActionCommand = new RelayCommand((T) => LocalClientService.ShowLoginMemberPage());
                        }
                        else
                        {
                            string URL;
                            string LZURL = nmc.MaxSrting;
                            string maxString = LZString.SetBASE64String(nmc.MaxSrting);
                            string utf16string = LZString.GetBase64Decompressed(maxString);
                            string LZstring = LZString.CompressToEncodedURIComponent(utf16string);
                            LZURL = "?" + LZstring;
                            URL = LZURL.To64(Encoding.UTF8);

                            more.ActionCommand = new RelayCommand((T) => LocalClientService.LoginMemberAsync(URL));
                        }
                    }
                });
                // "about" and "logout" are looked up inside the account item's children. The
                // null-conditional chain means a missing account item or child list simply leaves
                // them unset.
                var about = more?.Items?.FirstOrDefault(T => T.Tag.ToString() == "about");
                (about != null).TrueAction(() => about.ActionCommand = new RelayCommand((T) => MessageBase.Notify("ShowAboutTELBEZO")));
                var logout = more?.Items?.FirstOrDefault(T => T.Tag.ToString() == "logout");
                (logout != null).TrueAction(() => logout.ActionCommand = new RelayCommand((T) => MessageBase.Notify(MessageTag.Restart.ToString())));
                // The remaining items are looked up at the top level of Menus by tag. Each gets a
                // command only if present, so a reduced disconnected list wires only exit and
                // openPath.
                var uiLang = Menus.FirstOrDefault(T => T.Tag.ToString() == "uilang");
                (uiLang != null).TrueAction(() => uiLang.ActionCommand = new RelayCommand((T) => LoadLangAsync()));
                var themeColor = Menus.FirstOrDefault(T => T.Tag.ToString() == "themeColor");
                (themeColor != null).TrueAction(() => themeColor.ActionCommand = new RelayCommand((T) => LoadThemeColorAsync()));
                var openPath = Menus.FirstOrDefault(T => T.Tag.ToString() == "openPath");
                (openPath != null).TrueAction(() => openPath.ActionCommand = new RelayCommand((T) => LocalClientService.ShowClientPath()));
                var setLang = Menus.FirstOrDefault(T => T.Tag.ToString() == "langsetting");
                (setLang != null).TrueAction(() => setLang.ActionCommand = new RelayCommand((T) => LoadSetLangAsync()));
                var memory = Menus.FirstOrDefault(T => T.Tag.ToString() == "mymemory");
                (memory != null).TrueAction(() => memory.ActionCommand = new RelayCommand((T) => LoadMyMemoryAsync()));
                var myFile = Menus.FirstOrDefault(T => T.Tag.ToString() == "historyfile");
                (myFile != null).TrueAction(() => myFile.ActionCommand = new RelayCommand((T) => LoadMyFileAync()));
                var sys = Menus.FirstOrDefault(T => T.Tag.ToString() == "sys");
                (sys != null).TrueAction(() => sys.ActionCommand = new RelayCommand((T) => LoadSysSetAsync()));
                var help = Menus.FirstOrDefault(T => T.Tag.ToString() == "help");
                (help != null).TrueAction(() => help.ActionCommand = new RelayCommand((T) => LocalClientService.ShowUserGuide()));

                

                var hide = Menus.FirstOrDefault(T => T.Tag.ToString() == "hide");
                (hide != null).TrueAction(() => hide.ActionCommand = new RelayCommand((T) => HideAction()));
                var doublelang = Menus.FirstOrDefault(T => T.Tag.ToString() == "doublelang");
                (doublelang != null).TrueAction(() => doublelang.ActionCommand = new RelayCommand((T) => LoadDobuleLangAsync()));
                var exit = Menus.FirstOrDefault(T => T.Tag.ToString() == "exit");
                (exit != null).TrueAction(() => exit.ActionCommand = new RelayCommand((T) => { CanExitAction(); }));
            });
        }
        /// <summary>
        /// 更新语言
        /// </summary>
        public async Task UpdateFlags()
        {
            // Rebuilds FlagLists from the user's stored flags after FlagInfo4Lang processing.
            // HandleLRFlag then recomputes the left and right flags from the new list, in the same
            // order SaveFlags uses.
            var userFlags = await LocalClientService.GetUserFlags();
                FlagLists = new ObservableCollection<FlagInfoVModel>(LocalClientService.FlagInfo4Lang(userFlags).Select(T => FlagInfoMapper.MapEntityToVModel(T)));
            HandleLRFlag();
        }
        /// <summary>
        /// 检查是否添加了记忆
        /// 如果一个记忆库都没有 则需要使用添加记忆库
        /// </summary>
        public async Task CallFirstMemory()
        {
            // Asks the server for the user's memory libraries. Failures are handled as in the
            // login request, with the exception passed up to the caller.
            var memoryLibs = await AsyncExtessions.ExecuteRequestAsync((this), ClientManager.Proxy.GetMemoryLibsAsync(), null, false, true);
            // With no library at all, the context menu is replaced by a single add-library entry,
            // both first-memory flags are set and the new-library flow is started. These flags
            // block the tray show, settings and password actions.
            if (memoryLibs.Count == 0)
            {

                Menus = new ObservableCollection<MenuInfoVModel>() { new MenuInfoVModel() { Header = LanguageManager.Lang.StringMsg_AddMemoryLib } };
                IsAddFirstMemory = IsFirstMemoryShow = true;
                this.CallNewMemory();
            }
        }

        #endregion
    }
}
