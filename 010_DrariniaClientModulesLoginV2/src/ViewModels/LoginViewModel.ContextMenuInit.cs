/*
 * Wires the login view model's context-menu entries to their actions. Init asks
 * MainViewModel.Update to run a batch of lookups that fill eleven local menu references, then
 * gives each entry or its sub-items a RelayCommand. The UI-language and double-language entries
 * take their initial check marks from the current user's stored configuration. Their commands
 * change that same configuration object and broadcast it through MessageBase notifications. The
 * other commands send notifications, open the translated file, show system windows or shut the
 * application down.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Model.Models;
using Drarinia.Client.Service;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.Model;
using Lib.Log;
using Prism.Commands;
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public partial class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Call once per main view model: each call replaces the ActionCommand on the same menu
        /// items rather than adding handlers.
        /// </summary>
        public void Init(MainViewModel mainViewModel)
        {
            // Every local starts null and is filled only inside a lambda passed to Update, so the
            // code below depends on those lookups having run by the time Update returns.
            MenuInfoVModel uiLang = null, themeColor = null, openPath = null, setLang = null, memory = null, myFile = null,
                sys = null, help = null, hide = null, doublelang = null, exit = null;
            // Each delegate assigns one captured local as a side effect; themeColor, openPath and
            // setLang are looked up with no predicate, while the rest are picked by Name, or by
            // owning a DoubleLangClose child.
            mainViewModel.Update(new Func<MainViewModel, object>[]
            {
                t => uiLang = t.GetViewModel<MenuInfoVModel>(m=>m.Name==MenusName.UILangName&&m.Type==MenuType.SettingMenu),
                t => themeColor = t.GetViewModel<MenuInfoVModel>(), 
                t => openPath = t.GetViewModel<MenuInfoVModel>(),
                t => setLang = t.GetViewModel<MenuInfoVModel>(), 
                t => memory = t.GetViewModel<MenuInfoVModel>(m=>m.Name==MenusName.ShowMemoriesAndFilesName),
                t => myFile = t.GetViewModel<MenuInfoVModel>(m=>m.Name==MenusName.ShowMyFilesName),
                t => sys = t.GetViewModel<MenuInfoVModel>(m => m.Name == MenusName.SystemName),
                t => help = t.GetViewModel<MenuInfoVModel>(m=>m.Name==MenusName.HelpName),
                t => hide = t.GetViewModel<MenuInfoVModel>(m=>m.Name==MenusName.HideName),
                t => doublelang = t.GetViewModel<MenuInfoVModel>(m=>m.Items!=null&&m.Items.Any(i=>i.Name==MenusName.DoubleLangClose)), 
                t => exit = t.GetViewModel<MenuInfoVModel>(m=>m.Name==MenusName.ExitName)
            });
            // Only this menu's Items is checked for null; without it no language command is
            // attached.
            if (uiLang.Items != null)
            {
                // Tags are matched exactly, so an item absent from the menu gives null here and
                // its command is simply not set.
                var uilangzh = uiLang.Items.FirstOrDefault(T => T.Tag == "zh-CHS");
                var uilangko = uiLang.Items.FirstOrDefault(T => T.Tag == "ko");
                var uilangen = uiLang.Items.FirstOrDefault(T => T.Tag == "en");
                // Read once and captured by all three language handlers, so every click mutates
                // this same configuration instance.
                var userConfig = LocalClientService.GetUserConfiguration((key, n) => n.Id == ClientInfoStore.CurrentClient.UserId);
                // Tag.ToString() is compared with the stored full tag, e.g. "zh-CHS", so the saved
                // choice is re-checked on the next Init.
                var currentuiLang = uiLang.Items.FirstOrDefault(T => T.Tag.ToString() == userConfig.UILang);
                if (currentuiLang != null)
                {
                    currentuiLang.IsChecked = true;
                }
                if (uilangzh != null)
                {
                    // The server is sent only the part before the first hyphen:
                    // "zh-CHS".Split('-')[0] gives "zh".
                    uilangzh.ActionCommand = new RelayCommand(async obj =>
                    {
                        var uilang = LocalClientService.GetUserConfiguration((key, n) => n.Id == ClientInfoStore.CurrentClient.UserId).UILang;
                        await this.ExecuteRequestAsync(ClientManager.Proxy.SetLanguageAsync(uilangzh.Tag.ToString().Split('-')[0]), () =>
                        {
                        }, false, true);
                        // Clearing every item before checking the chosen one makes the submenu
                        // behave like a radio group; ToList iterates over a copy of Items.
                        uiLang.Items.ToList().ForEach(T => T.IsChecked = false);
                        uilangzh.IsChecked = true;

                        // The full tag ("zh-CHS", not "zh") is saved so it matches the comparison
                        // made when the menu is initialised.
                        userConfig.UILang = uilangzh.Tag.ToString();
                        // UpdateLangMenus is raised with the new tag, and its callback then
                        // publishes the changed configuration under UpdateUserConfigrations.
                        MessageBase.NotifyCallBack("UpdateLangMenus", () => { MessageBase.NotifyObject("UpdateUserConfigrations", userConfig); }, userConfig.UILang);
                    });
                }
                if (uilangko != null)
                {
                    // Same flow as the Chinese item; "ko" has no hyphen, so Split('-')[0] returns
                    // "ko" unchanged.
                    uilangko.ActionCommand = new RelayCommand(async obj =>
                    {
                        var uilang = LocalClientService.GetUserConfiguration((key, n) => n.Id == ClientInfoStore.CurrentClient.UserId).UILang;
                        await this.ExecuteRequestAsync(ClientManager.Proxy.SetLanguageAsync(uilangko.Tag.ToString().Split('-')[0]), () =>
                       {
                       }, false, true);
                        uiLang.Items.ToList().ForEach(T => T.IsChecked = false);
                        uilangko.IsChecked = true;

                        userConfig.UILang = uilangko.Tag.ToString();
                        MessageBase.NotifyCallBack("UpdateLangMenus", () => { MessageBase.NotifyObject("UpdateUserConfigrations", userConfig); }, userConfig.UILang);
                    });
                }
                if (uilangen != null)
                {
                    // Same flow again; "en" is sent to the server and stored as is.
                    uilangen.ActionCommand = new RelayCommand(async obj =>
                    {
                        var uilang = LocalClientService.GetUserConfiguration((key, n) => n.Id == ClientInfoStore.CurrentClient.UserId).UILang;
                        await this.ExecuteRequestAsync(ClientManager.Proxy.SetLanguageAsync(uilangen.Tag.ToString().Split('-')[0]), () =>
                       {
                       }, false, true);
                        uiLang.Items.ToList().ForEach(T => T.IsChecked = false);
                        uilangen.IsChecked = true;

                        userConfig.UILang = uilangen.Tag.ToString();

                        MessageBase.NotifyCallBack("UpdateLangMenus", () => { MessageBase.NotifyObject("UpdateUserConfigrations", userConfig); }, userConfig.UILang);
                    });
                }
            }

            themeColor.ActionCommand = new RelayCommand(OnSetTheme);
            // Opens the last translated file only when a name is cached, the menu item is enabled,
            // and both its directory and the file still exist; otherwise the click does nothing.
            openPath.ActionCommand = new RelayCommand(obj =>
            {
                if (!string.IsNullOrEmpty(CacheService.Current.TransFileName) && !openPath.Disabled)
                {
                    var dir = Path.GetDirectoryName(CacheService.Current.TransFileName);
                    if (Directory.Exists(dir))
                    {
                        if (File.Exists(CacheService.Current.TransFileName))
                        {
                            LocalClientService.OpenTransletedFile(CacheService.Current.TransFileName, true);
                        }
                    }
                }
            });
            setLang.ActionCommand = new RelayCommand(OpenLanguageSetup);

            // Both this item and the next raise ShowMemoriesAndFiles; the flag is true here and
            // false for my files.
            memory.ActionCommand = new RelayCommand(obj =>
             {
                 MessageBase.NotifyObject("ShowMemoriesAndFiles", true);
             });


            myFile.ActionCommand = new RelayCommand(obj =>
             {
                 MessageBase.NotifyObject("ShowMemoriesAndFiles", false);
             });


            // Each system sub-item is optional and gets a command only if an item with that name
            // is present.
            if (sys.Items != null)
            {
                var showAboutCommand = sys.Items.FirstOrDefault(T => T.Name == MenusName.ShowAboutWindowName);
                if (showAboutCommand != null)
                {
                    showAboutCommand.ActionCommand = new RelayCommand(ShowAboutWindow);
                }
                var showLogDirCommand = sys.Items.FirstOrDefault(T => T.Name == MenusName.ShowLogDirName);
                if (showLogDirCommand != null)
                {
                    showLogDirCommand.ActionCommand = new RelayCommand(ShowLogDirWindow);
                }
                var clearLogCommand = sys.Items.FirstOrDefault(T => T.Name == MenusName.ClearLogName);
                if (clearLogCommand != null)
                {
                    clearLogCommand.ActionCommand = new RelayCommand(ClearLogs);
                }
            }
            // The help entry only shows the please-wait message from the current language strings.
            help.ActionCommand = new RelayCommand(obj =>
             {
                 MessageBase.Info(LanguageManager.Lang.StringMsg_PleaseWait);
             });
            // Sends false to ShowOrHideFloatWindow, the hide request for the floating window.
            hide.ActionCommand = new RelayCommand(obj =>
             {
                 MessageBase.NotifyObject("ShowOrHideFloatWindow", false);
             });
            // doublelang was selected for containing a DoubleLangClose child, so that item is
            // found here; the before and after items are looked up the same way.
            var closedl = doublelang.Items.FirstOrDefault(T => T.Name == MenusName.DoubleLangClose);
            var beforedl = doublelang.Items.FirstOrDefault(T => T.Name == MenusName.DoubleLangBefore);
            var afterdl = doublelang.Items.FirstOrDefault(T => T.Name == MenusName.DoubleLangAfter);
            // A fresh configuration read, captured by the three double-language handlers below.
            var userConfig1 = LocalClientService.GetUserConfiguration((key, n) => n.Id == ClientInfoStore.CurrentClient.UserId);
            // The stored mode picks the checked item: Close sends UpdateIsDoubleLang false, Before
            // sends true, and any other value checks the after item and sends true.
            if (userConfig1.DoubleLang == DoubleLangEnum.Close)
            {
                closedl.IsChecked = true;
                MessageBase.NotifyObject("UpdateIsDoubleLang", false);
            }
            else if (userConfig1.DoubleLang == DoubleLangEnum.Before)
            {
                beforedl.IsChecked = true;
                MessageBase.NotifyObject("UpdateIsDoubleLang", true);
            }
            else
            {
                afterdl.IsChecked = true;
                MessageBase.NotifyObject("UpdateIsDoubleLang", true);
            }
            // Each handler saves the mode and publishes the configuration first, then resets the
            // radio check marks and sends the on/off state; Close is the only mode that sends
            // false.
            closedl.ActionCommand = new RelayCommand(
                obj =>
                {
                    userConfig1.DoubleLang = DoubleLangEnum.Close;
                    MessageBase.NotifyObject("UpdateUserConfigrations", userConfig1);

                    doublelang.Items.ToList().ForEach(T => T.IsChecked = false);
                    closedl.IsChecked = true;
                    MessageBase.NotifyObject("UpdateIsDoubleLang", false);
                });
            beforedl.ActionCommand = new RelayCommand(
              obj =>
              {
                  userConfig1.DoubleLang = DoubleLangEnum.Before;
                  MessageBase.NotifyObject("UpdateUserConfigrations", userConfig1);

                  doublelang.Items.ToList().ForEach(T => T.IsChecked = false);
                  beforedl.IsChecked = true;
                  MessageBase.NotifyObject("UpdateIsDoubleLang", true);
              });
            afterdl.ActionCommand = new RelayCommand(
              obj =>
              {
                  userConfig1.DoubleLang = DoubleLangEnum.After;
                  MessageBase.NotifyObject("UpdateUserConfigrations", userConfig1);

                  doublelang.Items.ToList().ForEach(T => T.IsChecked = false);
                  afterdl.IsChecked = true;
                  MessageBase.NotifyObject("UpdateIsDoubleLang", true);
              });

            // Shuts down the whole WPF application, not just this view.
            exit.ActionCommand = new RelayCommand(obj =>
             {
                 Application.Current.Shutdown();
             });
        }
    }
}
