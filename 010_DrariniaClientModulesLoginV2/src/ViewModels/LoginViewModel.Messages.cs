/*
 * Sets up the login view model's message, dialog and settings delegates in InitMessageActions,
 * which assigns a lambda or method to each action property. Other code later invokes these
 * properties, so none of the lambdas run during initialisation. Most delegates build a content
 * model or a CallBackNotification and raise an interaction request for the view to show. The rest
 * forward to LocalClientService for the theme, palette, animation and chat address, or to methods
 * of this partial class for flags, memories and login failure. They share state through FlagLists,
 * the first-memory flags and the cached current user in StaticService.CacheService.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Extessions;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls;
using Drarinia.Client.Controls.Themes;
using Drarinia.Client.Controls.ViewModel;
using Drarinia.Client.EntityModels;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.Model;
using Newtonsoft.Json;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using StaticService = Drarinia.Client.Service.StaticService;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public partial class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Each assignment stores a delegate, so a property holds the value set here once this
        /// method has run, and its body executes only when that property is invoked.
        /// </summary>
        private void InitMessageActions()
        {
            // Wraps a plain message string in an EnsureViewModel and raises the ensure dialog
            // without a callback.
            ShowMessageInfoAction = Arg =>
            {
                EnsureViewModel EnsureModel = new EnsureViewModel()
                {
                    Title = LanguageManager.Lang.StringMsg_Ensure,
                    Message = Arg

                };
                EnsureNotification.Raise(new EnsureNotification()
                {
                    Title = LanguageManager.Lang.StringMsg_Tip,
                    Content = EnsureModel
                });
            };
            // The callback given to Raise does nothing, so any follow-up work comes from
            // Arg.Action, which is passed as FinishInteraction on the content model.
            ShowEnsureMessageInfo = Arg =>
            {
                EnsureViewModel EnsureModel = new EnsureViewModel()
                {
                    Title = LanguageManager.Lang.StringMsg_Tip,
                    Message = Arg.Message,
                    FinishInteraction = Arg.Action,
                    MessageType = Arg.MessageType

                };
                EnsureNotification.Raise(new EnsureNotification()
                {
                    Title = LanguageManager.Lang.StringMsg_Tip,
                    Content = EnsureModel
                }, a => { });
            };

            // Copies every option of the confirm argument into a MessageViewModel, including the
            // true and false actions, the custom button texts and the close behaviour, so the
            // dialog can pick which action to run.
            ConfirmMessageInfoAction = Arg =>
            {
                MessageViewModel EnsureModel = new MessageViewModel()
                {
                    Title = LanguageManager.Lang.StringMsg_Tip,
                    Message = Arg.Message,
                    Action = Arg.Action,
                    FalseAction = Arg.FalseAction,
                    IsSepical = Arg.IsSepical,
                    IsCustom = Arg.IsCustom,
                    OkContent = Arg.OkContent,
                    CancelContent = Arg.CancelContent,
                    FalseActionWhenClose = Arg.FalseActionWhenClose,
                    CloseAction = Arg.CloseAction
                };
                ConfirmRequest.Raise(new MessageNotification()
                {
                    Title = LanguageManager.Lang.StringMsg_Tip,
                    Content = EnsureModel
                });
            };

            // The context menu call with false is awaited before both first-memory flags are
            // cleared, so the panel stays visible until that call completes.
            CloseFirstMemoryAction = async Arg =>
            {
                await InitContextMenu(false);
                ShowFirstMemory = false;
                IsFirstMemoryShow = false;
            };

            ToFailedLoginAction = Arg =>
             {
                 LoginFailed();
             };

            // Translation progress updates go straight to the change handlers instead of being
            // wrapped in lambdas.
            UpdateTranslateStatusAction = OnTranslatingChanged;
            UpdateTranslateFileTypeAction = OnTransFileTypeChanged;
            UpdateTranslatePercentAction = OnTranslatePercentChanged;
            UpdateTranslateFileNameAction = OnTransFileNameChanged;

            // The Settings, About and password dialogs use the same pattern: a
            // CallBackNotification whose MessageTag names the window, and a callback that does
            // nothing on confirmation.
            ShowSettingAction = Arg =>
            {
                CallSettingRequest.Raise(new CallBackNotification()
                {
                    Title = LanguageManager.Lang.StringWindow_Settings,
                    MessageTag = "Settings"
                }, r =>
                {
                    r.Confirmed.TrueAction(() => { });
                });
            };

            ShowAboutTELBEZOAction = Arg =>
            {
                CallAboutTELBEZORequest.Raise(new CallBackNotification()
                {
                    Title = LanguageManager.Lang.StringWindow_About,
                    MessageTag = "About"
                }, r =>
                {
                    r.Confirmed.TrueAction(() => { });
                });
            };

            ShowModifyPasswordAction = Arg =>
            {
                CallModifyPasswordRequest.Raise(new CallBackNotification()
                {
                    Title = LanguageManager.Lang.StringWindow_ModifyPassword,
                    MessageTag = "Password"
                }, r =>
                {
                    r.Confirmed.TrueAction(() => { });
                });
            };

            ShowChatAddressAction = Arg =>
            {
                LocalClientService.HandleChatAddress();
            };

            ShowMemoriesAndFilesAction = Arg =>
            {
                // Arg.Para must convert to a string such as "True" or "false". bool.Parse throws
                // on anything else, so the request is not raised, and a null Para fails on
                // ToString.
                StaticService.CacheService.Current.IsShowWithMemory = bool.Parse(Arg.Para.ToString());
                CallMemoriesAndFilesRequest.Raise(new CallBackNotification()
                {
                    Para = Arg.Para,
                    Title = Arg.Title,
                    MessageTag = "MemoriesAndFiles"
                }, r =>
                {
                    r.Confirmed.TrueAction(() => { });
                });
            };

            ShowSetLangAction = Arg =>
            {
                CallSelectLangRequest.Raise(new CallBackNotification()
                {
                    Title = LanguageManager.Lang.StringWindow_SetLang,
                    MessageTag = "SetLang"
                }, r =>
                {
                    r.Confirmed.TrueAction(() =>
                    {
                        // On confirmation, the returned items replace FlagLists as a new
                        // collection, and a null CallBackItems keeps the current list. Cast throws
                        // if any item is not a FlagInfoVModel.
                        FlagLists = r.CallBackItems != null
                            ? new ObservableCollection<FlagInfoVModel>(r.CallBackItems.Cast<FlagInfoVModel>().ToList())
                            : FlagLists;
                        // Arg.Action gets the whole result, and it runs only after FlagLists has
                        // been updated.
                        Arg.Action(r);
                    });
                });
            };

            UpdateFlagsAction = async Arg =>
            {
                // UpdateFlags is awaited first, so SaveFlags runs after it finishes.
                await UpdateFlags();
                await SaveFlags();
            };

            SetThemeAction = Arg =>
            {
                // Applies the theme named by Arg's string form, then changes the palette using
                // that name and the value UpdateUserTheme returns for it.
                LocalClientService.ChangeTheme(Arg.ToString());
                LocalClientService.ChangePalletteByXaml(Arg.ToString(), UpdateUserTheme(Arg.ToString()));
            };

            SetThemeColorAction = Arg =>
            {
                // The third tuple item must parse as a boolean. Both branches first call
                // UpdateThemeColor with the first two items. True stores them as the current
                // user's custom XAML, and false applies them to the palette directly.
                if (bool.Parse(Arg.Item3.ToString()))
                {
                    UpdateThemeColor(Arg.Item1.ToString(), Arg.Item2.ToString());
                    ChangeUserCustomXaml(StaticService.CacheService.Current.User.UserName, Arg.Item1.ToString(), Arg.Item2.ToString());
                }
                else
                {
                    UpdateThemeColor(Arg.Item1.ToString(), Arg.Item2.ToString());
                    LocalClientService.ChangePalletteByXaml(Arg.Item1, Arg.Item2);
                }
            };

            SetEnableAniAction = async Arg =>
            {
                // Reads the domain user info for the cached user name, sets EnabledAni and writes
                // it back. It then sets the time-span flags to the opposite value. For example,
                // Arg "False" gives EnabledAni false and IsZero true.
                VersionModel duserinfo = await LocalClientService.GetDomainUserInfo(StaticService.CacheService.Current.User.UserName);
                duserinfo.EnabledAni = bool.Parse(Arg.ToString());
                await LocalClientService.SetDomainUserInfo(StaticService.CacheService.Current.User.UserName, duserinfo);
                TimeSpanManager.TimeManger.IsZero = !duserinfo.EnabledAni;
                LocalClientService.ChangeTimeSpan(!duserinfo.EnabledAni);
                // After the time span has changed, the "HandleRepeatAni" notification is sent with
                // an empty payload.
                MessageBase.Notify("HandleRepeatAni", "");
            };

            ShowAddMemoryAction = Arg =>
            {
                // IsAddFirstMemory is cleared before CallNewMemory runs.
                IsAddFirstMemory = false;
                CallNewMemory();
            };
        }
    }
}
