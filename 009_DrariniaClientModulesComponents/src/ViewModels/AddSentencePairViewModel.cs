/*
 * Dialog for adding one source/target sentence pair to the memory library held in the client
 * cache. On load it clears both texts and builds two language combo models from all local flags.
 * The languages marked as source and target in the cached flag list start out checked. OK checks
 * that both texts have non-whitespace content, saves the pair through the remote proxy, then marks
 * the notification confirmed and closes. Cancel clears the callback items, marks the notification
 * unconfirmed and closes. Prism sets Notification and FinishInteraction before either command
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Drarinia.Client.Common;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.WcfService;
using Prism.Interactivity.InteractionRequest;
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Service.LocalService;
using Drarinia.Client.EntityModels;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.Service;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.Model;
using Prism.Events;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    public class AddSentencePairViewModel : ViewModelBase, IInteractionRequestAware
    {
        #region 绑定属性

        /// <summary>
        /// The single-item models hold the selected language; the CBViewModel fields hold the full
        /// menu lists built in LoadedAction.
        /// </summary>
        private MenuInfoVModel _SourceLangCBModel;
        private CBViewModel _SourceLangCBModels;

        private MenuInfoVModel _TargetLangCBModel;
        private CBViewModel _TargetLangCBModels;

        private string _sourceText;
        private string _targetText;

        private ICallBackNotification _notification;
        /// <summary>
        /// 原文菜单绑定成员
        /// </summary>
        public MenuInfoVModel SourceLangCBModel
        {
            get { return _SourceLangCBModel; }
            set { _SourceLangCBModel = value; RaisePropertyChanged("SourceLangCBModel"); }
        }
        /// <summary>
        /// 原文菜单绑定的模型
        /// </summary>
        public CBViewModel SourceLangCBModels
        {
            get { return _SourceLangCBModels; }
            set { _SourceLangCBModels = value; RaisePropertyChanged("SourceLangCBModels"); }
        }
        /// <summary>
        /// 译文菜单绑定成员
        /// </summary>
        public MenuInfoVModel TargetLangCBModel
        {
            get { return _TargetLangCBModel; }
            set { _TargetLangCBModel = value; RaisePropertyChanged("TargetLangCBModel"); }
        }
        /// <summary>
        /// 译文菜单绑定的模型
        /// </summary>
        public CBViewModel TargetLangCBModels
        {
            get { return _TargetLangCBModels; }
            set { _TargetLangCBModels = value; RaisePropertyChanged("TargetLangCBModels"); }
        }

        /// <summary>
        /// 源内容
        /// </summary>
        public string SourceText
        {
            get { return _sourceText; }
            set { _sourceText = value; RaisePropertyChanged("SourceText"); }
        }
        /// <summary>
        /// 目标内容
        /// </summary>
        public string TargetText
        {
            get { return _targetText; }
            set { _targetText = value; RaisePropertyChanged("TargetText"); }
        }
        #endregion

        #region Command
        public RelayCommand OKCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        #endregion


        public Action FinishInteraction { get; set; }

        public INotification Notification
        {
            get
            {
                return _notification;
            }
            set
            {
                // Cast to ICallBackNotification so the commands can set Confirmed and
                // CallBackItems; any other INotification type throws InvalidCastException here.
                SetProperty(ref _notification, (ICallBackNotification)value, "Notification");
            }
        }

        /// <summary>
        /// Each instance creates its own local services; LocalClientService supplies the flag list
        /// and the FlagInfo4Lang step in LoadedAction.
        /// </summary>
        private LocalClientService LocalClientService = new LocalClientService();
        private LocalService LocalService = new LocalService();
        public AddSentencePairViewModel()
        {
            // Commands are built first; the selection models start as empty MenuInfoVModel
            // instances so they are not null before the view binds.
            InitCommand();
            SourceLangCBModel = new MenuInfoVModel();
            TargetLangCBModel = new MenuInfoVModel(); 
            MessageReceiver.MessageReceive(this, "UpdateLangMenus", (o) =>
            {
            });
        }
        private void InitCommand()
        {
            OKCommand = new RelayCommand(
                async () =>
            {
                // Rejects null, empty or whitespace-only text on either side with an info message
                // and returns without closing, so the user can correct the input.
                if (string.IsNullOrWhiteSpace(SourceText) || string.IsNullOrWhiteSpace(TargetText) || string.IsNullOrWhiteSpace(SourceText.TrimEnd(' ').TrimStart(' ')) || string.IsNullOrWhiteSpace(TargetText.TrimEnd(' ').TrimStart(' ')))
                {
                    MessageBase.Info(LanguageManager.Lang.StringMsg_EnterNullText);
                    return;
                }
                // The save is awaited before Confirmed is set, so the dialog closes only after the
                // request finishes; if the awaited call throws, the lines below are skipped and
                // the dialog stays open.
                await SaveSentence();
                _notification.Confirmed = true;
                if (FinishInteraction != null)
                    FinishInteraction();
            }
            , () => { return true; }
            );
            CancelCommand = new RelayCommand(() =>
            {
                // Clearing CallBackItems means the caller reads nothing back from a cancelled
                // dialog.
                _notification.CallBackItems = null;
                _notification.Confirmed = false;
                if (FinishInteraction != null)
                    FinishInteraction();
            });
        }
        private async Task  SaveSentence()
        {
            // The library id is unboxed from the cached MemoryLib.Tag, so that Tag must hold a
            // Guid. Each language Tag is turned into text and parsed by Enum.Parse, so it must
            // match a LanguageType member name or number, or an ArgumentException results. A null
            // text would be sent as an empty string.
            await AsyncExtessions.ExecuteRequestAsync(this, ClientManager.Proxy.AddOrUpdateMemoryItemAsync
                    ((Guid)StaticService.CacheService.Current.MemoryLib.Tag,
                    (LanguageType)Enum.Parse(typeof(LanguageType),SourceLangCBModel.Tag.ToString()),
                    (LanguageType)Enum.Parse(typeof(LanguageType), TargetLangCBModel.Tag.ToString()),
                    SourceText==null?"":SourceText,
                    TargetText==null?"":TargetText), null);
        }

        /// <summary>
        /// 加载语言菜单
        /// </summary>
        public async override void LoadedAction()
        {
            base.LoadedAction();

            // Clears both texts so a reopened dialog starts empty.
            SourceText = TargetText = null;
            List<Drarinia.Client.EntityModels.Login.FlagInfo> allFlags = await LocalClientService.GetAllFlags();
              List<FlagInfoVModel> flags = StaticService.CacheService.Current.Flags;


            LocalClientService.FlagInfo4Lang(allFlags);
            // The default selections come from the cached flags, while the menu entries come from
            // the full local flag list.
            FlagInfoVModel source = flags.FirstOrDefault(T => T.IsSourceLang);
            FlagInfoVModel target = flags.FirstOrDefault(T => T.IsTargetLang);

            // Each menu gets its own new MenuInfoVModel items, so checking an entry in one list
            // does not check it in the other; Tag holds the flag's LangCode, which SaveSentence
            // later parses.
            List<MenuInfoVModel> sourceLangs = allFlags.Clone().Select(flag => new MenuInfoVModel()
            {
                Tag = flag.LangCode,
                Name = flag.Name,
                IsChecked = false
            }).ToList();
            // Only the first entry whose Tag text equals the cached source language's code is
            // checked; all others stay unchecked.
            sourceLangs.FirstOrDefault(T => T.Tag.ToString() == source.LangCode).IsChecked = true;
            SourceLangCBModels = new CBViewModel(sourceLangs, "Combo");

            List<MenuInfoVModel> targetLangs = allFlags.Clone().Select(flag => new MenuInfoVModel()
            {
                Tag = flag.LangCode,
                Name = flag.Name,
                IsChecked = false
            }).ToList();
            // The target menu is selected the same way, using the cached target-language flag.
            targetLangs.FirstOrDefault(T => T.Tag.ToString() == target.LangCode).IsChecked = true;
            TargetLangCBModels = new CBViewModel(targetLangs, "Combo");

        }
    }
}
