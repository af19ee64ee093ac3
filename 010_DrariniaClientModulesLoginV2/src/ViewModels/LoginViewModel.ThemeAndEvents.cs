/*
 * Keeps the current user's theme and palette choice in a locally stored theme list, and binds
 * named messages to this login view model's handlers. Both theme methods load the stored list, map
 * it to entity models, change the IsChecked flags in memory and write the whole list back with
 * SetThemeColors. InitEventAggs subscribes each message name either to an action method defined
 * elsewhere in the class or to an inline lambda that sets a connection flag or rebuilds menus.
 * ChangeDisConnected records the disconnected state on the shared palette manager and rebuilds the
 * context and notify menus to match it.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Themes;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Modules.LoginV2.Views;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Lib.Base;
using Lib.Log;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using Window = System.Windows.Window;
using StaticService = Drarinia.Client.Service.StaticService;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public partial class LoginViewModel : ViewModelBase
    {
        #region Methods

        #region Theme

        /// <summary>
        /// UpdateThemeColor
        /// </summary>
        /// <param name="themeName"></param>
        /// <param name="colorName"></param>
        private void UpdateThemeColor(string themeName, string colorName)
        {
            // Reads the stored styles for this user and domain type and maps them to entity
            // models, so their flags can be edited and saved back as one list.
            var stylesList = LocalClientService.GetCurrentThemeColors(UserInfo.UserName, StaticService.CacheService.Current.DomainType)
                .Select(t => t.MapVmodelToEntity()).ToList();
            // Requires a checked style: FirstOrDefault returns null when none is checked, and
            // reading ColorNames from null throws. The palettes of the first checked style are
            // edited in place.
            List<PaletteModel> paletteModels = stylesList.FirstOrDefault(t => t.IsChecked == true).ColorNames;
            // Clearing every palette first leaves at most one checked after the next line; if
            // colorName matches no palette, none stays checked.
            paletteModels.ForEach(T => T.IsChecked = false);
            if (paletteModels.FirstOrDefault(T => T.Name == colorName) != null) paletteModels.FirstOrDefault(T => T.Name == colorName).IsChecked = true;
            #region 更新颜色 更新 LocalServoce.GetCurrentThemeColor
            // Saves the whole edited list, replacing the stored colors for this user and domain
            // type.
            LocalClientService.SetThemeColors(UserInfo.UserName, StaticService.CacheService.Current.DomainType, stylesList.ToList());
            #endregion
        }

        /// <summary>
        /// UpdateUserTheme
        /// </summary>
        /// <param name="themeName"></param>
        private string UpdateUserTheme(string themeName)
        {
            // 更新列表
            var stylesList = LocalClientService.GetCurrentThemeColors(UserInfo.UserName, StaticService.CacheService.Current.DomainType)
                .Select(t => t.MapVmodelToEntity()).ToList();
            // Palettes must be cleared before the style itself is unchecked, because once the next
            // line runs, this IsChecked lookup no longer finds that style.
            stylesList.FirstOrDefault(T => T.IsChecked == true).ColorNames.ForEach(T => T.IsChecked = false);
            stylesList.FirstOrDefault(T => T.IsChecked == true).IsChecked = false;
            // themeName must match a StyleName; picking the style that was already checked simply
            // checks it again.
            stylesList.FirstOrDefault(T => T.StyleName == themeName).IsChecked = true;
            // Checks the palette whose Name equals the domain type's text, e.g. a domain type
            // printing as "Blue" selects the "Blue" palette.
            stylesList.FirstOrDefault(T => T.StyleName == themeName).ColorNames.FirstOrDefault(t => t.Name == StaticService.CacheService.Current.DomainType.ToString()).IsChecked = true;
            #region 更新颜色 更新 LocalServoce.GetCurrentThemeColor
            LocalClientService.SetThemeColors(UserInfo.UserName, StaticService.CacheService.Current.DomainType, stylesList.ToList());
            #endregion
            // Returns the name of the palette just checked, which equals the domain type's text.
            return stylesList.FirstOrDefault(T => T.StyleName == themeName).ColorNames.FirstOrDefault(t => t.Name == StaticService.CacheService.Current.DomainType.ToString()).Name;
        }

        #endregion

        #region InitEventAggs

        /// <summary>
        /// InitEventAggs
        /// </summary>
        private void InitEventAggs()
        {
            // Each subscription pairs a message name with a handler and passes this view model as
            // the receiver.
            MessageReceiver.MessageReceive(this, "ShowMessageInfo", ShowMessageInfoAction);
            MessageReceiver.MessageReceive(this, "ShowEnsureMessageInfo", ShowEnsureMessageInfo);
            MessageReceiver.MessageReceive(this, "ConfirmMessageInfo", ConfirmMessageInfoAction);
            MessageReceiver.MessageReceive(this, "SetEnableAni", SetEnableAniAction);
            MessageReceiver.MessageReceive(this, "SetTheme", SetThemeAction);
            MessageReceiver.MessageReceive(this, "SetThemeColor", SetThemeColorAction);
            MessageReceiver.MessageReceive(this, "ShowSetting", ShowSettingAction);
            MessageReceiver.MessageReceive(this, "ShowModifyPassword", ShowModifyPasswordAction);
            MessageReceiver.MessageReceive(this, "ShowSetLang", ShowSetLangAction);
            MessageReceiver.MessageReceive(this, "ShowChatAddress", ShowChatAddressAction);
            MessageReceiver.MessageReceive(this, "ShowAddMemory", ShowAddMemoryAction);
            MessageReceiver.MessageReceive(this, "ShowAboutTELBEZO", ShowAboutTELBEZOAction);
            MessageReceiver.MessageReceive(this, "UpdateTranslateStatus", UpdateTranslateStatusAction);
            MessageReceiver.MessageReceive(this, "UpdateTranslateFileType", UpdateTranslateFileTypeAction);
            MessageReceiver.MessageReceive(this, "UpdateTranslatePercent", UpdateTranslatePercentAction);
            MessageReceiver.MessageReceive(this, "UpdateTranslateFileName", UpdateTranslateFileNameAction);
            MessageReceiver.MessageReceive(this, "UpdateUserConfigs", UpdateUserConfigsAction);
            MessageReceiver.MessageReceive(this, "UpdateFlags", UpdateFlagsAction);
            MessageReceiver.MessageReceive(this, "CloseFirstMemory", CloseFirstMemoryAction);
            MessageReceiver.MessageReceive(this, "ToFailedLogin", ToFailedLoginAction);

            // A client manager disconnect ignores its argument and runs CanExitAction.
            MessageReceiver.MessageReceive(this, "ClientManager_DisConnected", arg => CanExitAction());

            #region 翻译语言改变更新右键菜单
            // The argument's text becomes the UI language; the context menu is awaited before the
            // notify menus and flags are rebuilt, so they are built after it.
            MessageReceiver.MessageReceive(this, "UpdateLangMenus", async arg =>
            {
                SetUILang(StaticService.CacheService.Current.User.UserName, arg.ToString());
                await InitContextMenu();
                SetNotifyMenus();
                UpdateFlagsAction(null);
            });
            #endregion

            //用户设置
            MessageReceiver.MessageReceive(this, "UpdateUserConfigrations", arg =>
            {
                // The argument is handed unchanged to UpdateUserCfg.
                UpdateUserCfg(arg);
            });

            MessageReceiver.MessageReceive(this, "UpdateMenuDoubleLang", arg =>
            {
                //notify双语
                var item = Menus.FirstOrDefault(T => T.Tag.ToString() == "doublelang");
                // If no menu has the tag "doublelang", item is null and is passed on as null.
                HandleDoubleLangMenus(item);
            });

            MessageReceiver.MessageReceive(this, "UpdateUserImageTransparent", async arg =>
            {
                await InitContextMenu();
                SetNotifyMenus();
            });

            MessageReceiver.MessageReceive(this, "ClientServerFinished", arg =>
            {
                // Set once the client server reports it has finished.
                IsClientConnecting = true;
            });

            MessageReceiver.MessageReceive(this, "UpdateServerFinished", arg =>
            {
                // Set once the update server reports it has finished.
                IsUpdateConnecting = true;
            });

            MessageReceiver.MessageReceive(this, "NetDisConnected", arg =>
            {
                // The argument must convert to text "True" or "False"; see ChangeDisConnected.
                ChangeDisConnected(arg);
            });

            MessageReceiver.MessageReceive(this, "LoginAction", arg =>
            {
                // ReConnected is set before LoginAction runs, so that login sees the reconnect
                // state.
                ReConnected = true;
                LoginAction();
            });

            MessageReceiver.MessageReceive(this, "ChangeSourceLang", arg =>
            {
                // When no flag has a LangCode equal to the argument, the command receives null.
                var model = FlagLists.FirstOrDefault(f => f.LangCode == arg.ToString());
                ChangeLeftLangCommand.Execute(model);
            });
            MessageReceiver.MessageReceive(this, "PlaySound", arg =>
            {
                // The argument is ignored; only the local sound is played.
                LocalClientService.PlaySound();
            });
        }

        /// <summary>
        /// ChangeDisConnected
        /// </summary>
        /// <param name="Arg"></param>
        private async void ChangeDisConnected(object Arg)
        {
            // The palette manager is looked up under the key "paletteManager" in the first merged
            // resource dictionary.
            var PaletteManager = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;

            // bool.Parse accepts only "True" or "False" (any case, spaces trimmed) and throws
            // FormatException on other text.
            PaletteManager.IsDisConnected = bool.Parse(Arg.ToString());

            // The context menu is rebuilt for the new connection state before the notify menus.
            await InitContextMenu(PaletteManager.IsDisConnected);
            //NotifyMenu
            if (StaticService.CacheService.Current.ViewProcess == CurrentViewProcess.工作在线)
            {
                // While working online, the notify menus are rebuilt for the connection state.
                SetNotifyMenus(PaletteManager.IsDisConnected);
            }
            else
            {
                // Outside the online view, the notify menus are replaced with the logged-out set
                // for the current connection state.
                NotifyMenus = new ObservableCollection<MenuInfoVModel>(LocalClientService.GetUnLoginNotifyMenus(PaletteManager.IsDisConnected));
            }
        }
        #endregion

        #endregion
    }
}
