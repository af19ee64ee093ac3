/*
 * Backs a chat and translation window that holds bindable language menus, text fields, URL fields
 * and commands, and reads and writes the user's source and target language choice through the
 * shared flag cache and LocalClientService. The constructor wires the commands and loads memory
 * libraries from ClientManager.Proxy into a combo model. Each load of the window rebuilds the
 * language menus through UpdateLang and InitFlagInfo, then creates the shared WebAppClient if
 * there is none and requests a chat URL from it. A language change copies the cached flags into
 * currentFlags, edits that copy, saves it through UpdateFlags, rebuilds the menus and notifies
 * other views.
 */
using ChatUrlClient;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Extessions;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.Model;
using Lib.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    public class ChatWindowViewModel : ViewModelBase
    {
        #region MyRegion
        /// <summary>
        /// Static, so every instance of this view model shares one client; LoadedAction creates it
        /// only while it is still null, and later loads reuse it.
        /// </summary>
        private static WebAppClient WebAppClient;
        public MenuInfoVModel SourceInfo
        {
            get => _sourceInfo; set
            {
                _sourceInfo = value;
                RaisePropertyChanged(nameof(SourceInfo));
            }
        }
        public MenuInfoVModel TargetInfo
        {
            get => _targetInfo; set
            {
                _targetInfo = value;
                RaisePropertyChanged(nameof(TargetInfo));
            }
        }
        private MenuInfoVModel _sourceInfo;
        private MenuInfoVModel _targetInfo;
        public ObservableCollection<MenuInfoVModel> LeftMenuLists
        {
            get => _leftMenuLists; set
            {
                _leftMenuLists = value;
                RaisePropertyChanged(nameof(LeftMenuLists));
            }
        }
        private ObservableCollection<MenuInfoVModel> _leftMenuLists;
        public ObservableCollection<MenuInfoVModel> RightMenuLists
        {
            get => _rightMenuLists; set
            {
                _rightMenuLists = value;
                RaisePropertyChanged(nameof(RightMenuLists));
            }
        }
        private ObservableCollection<MenuInfoVModel> _rightMenuLists;
        private string _TestText;
        private string _CurrentUrl;
        private string _MyUrl;
        private string _YourUrl;
        public string TestText { get => _TestText; set => SetProperty(ref _TestText, value); }
        public string CurrentUrl { get => _CurrentUrl; set => SetProperty(ref _CurrentUrl, value); }
        public string MyUrl { get => _MyUrl; set => SetProperty(ref _MyUrl, value); }
        public string YourUrl { get => _YourUrl; set => SetProperty(ref _YourUrl, value); }
        public ObservableCollection<LanguageModelVModel> FlagLists
        {
            get => _flagLists; set
            {
                _flagLists = value;
                RaisePropertyChanged(nameof(FlagLists));
            }
        }

        public LanguageModelVModel SourceFlag
        {
            get => _flagsource; set
            {
                _flagsource = value;
                RaisePropertyChanged(nameof(SourceFlag));
            }
        }
        public LanguageModelVModel TargetFlag
        {
            get => _flagtarget; set
            {
                _flagtarget = value;
                RaisePropertyChanged(nameof(TargetFlag));
            }
        }

        private ObservableCollection<LanguageModelVModel> _flagLists;
        private LanguageModelVModel _flagsource;
        private LanguageModelVModel _flagtarget;
        private string _PreTransText;
        public string PreTransText
        {
            get => _PreTransText; set
            {
                _PreTransText = value;
                RaisePropertyChanged(nameof(PreTransText));
            }
        }
        private string _TransedText;
        public string TransedText
        {
            get => _TransedText; set
            {
                _TransedText = value;
                RaisePropertyChanged(nameof(TransedText));
            }
        }
        private bool _IsDoubleLang;
        public bool IsDoubleLang
        {
            get => _IsDoubleLang; set
            {
                _IsDoubleLang = value;
                RaisePropertyChanged(nameof(IsDoubleLang));
            }
        }
        private bool _IsOnlyTransedText;
        public bool IsOnlyTransedText
        {
            get => _IsOnlyTransedText; set
            {
                _IsOnlyTransedText = value;
                RaisePropertyChanged(nameof(IsOnlyTransedText));
            }
        }
        public RelayCommand SaveMemoryCommand { get; set; }
        public RelayCommand TransCommand { get; set; }
        public RelayCommand ClearCommand { get; set; }
        public RelayCommand ChangeFlagCommand { get; set; }
        public RelayCommand UpdateDoubleLangCommand { get; set; }
        public RelayCommand CopyYourUrlCommand { get; set; }
        public RelayCommand OpenMyUrlCommand { get; set; }
        public RelayCommand ToggleCommand { get; set; }
        #endregion
        /// <summary>
        /// Used to save the edited flags and to fetch the grouped flag menus for both language
        /// lists.
        /// </summary>
        public LocalClientService LocalClientService = new LocalClientService();
        public int TestIndex = 0;
        private MenuInfoVModel _memoryCBModel;
        private int _Counter;

        public MenuInfoVModel MemoryCBModel
        {
            get => _memoryCBModel; set
            {
                _memoryCBModel = value;
                RaisePropertyChanged(nameof(MemoryCBModel));
            }
        }

        public int Counter
        {
            get => _Counter; set
            {
                _Counter = value;
                RaisePropertyChanged(nameof(Counter));
            }
        }
        private bool _CantRefrensh;

        public bool CantRefrensh
        {
            get => _CantRefrensh; set
            {
                _CantRefrensh = value;
                RaisePropertyChanged(nameof(CantRefrensh));
            }
        }

        public ChatWindowViewModel()
        {
            InitCommand();

            // Runs during construction and blocks on the proxy call through Result, so the window
            // is not built until the library list arrives.
            GetMemoryLibs();
        }

        private void GetMemoryLibs()
        {
            var libs = ClientManager.Proxy.GetMemoryLibsAsync().Result;
            // With no libraries, MemoryCBModels stays null; otherwise each library becomes an item
            // carrying its Name and Id, and the first is pre-checked, so libraries A and B give A
            // checked and B unchecked.
            if (libs.Count != 0)
            {
                var libList = libs.Select(memory => new MenuInfoVModel() { Name = memory.Name, IsChecked = false, ID = memory.Id }).ToList();
                libList[0].IsChecked = true;
                MemoryCBModels = new CBViewModel(libList, "Combo");
            }
        }

        private CBViewModel _MemoryCBModel;

        public CBViewModel MemoryCBModels
        {
            get => _MemoryCBModel; set
            {
                _MemoryCBModel = value;
                RaisePropertyChanged(nameof(MemoryCBModels));
            }
        }

        private async Task AddNewToMemoryLib(Guid id)
        {
            // Both headers are parsed as LanguageType member names, so a header that is not a
            // member name makes Enum.Parse throw before anything is sent.
            await ClientManager.Proxy.AddOrUpdateMemoryItemAsync(id, (LanguageType)Enum.Parse(typeof(LanguageType), SourceInfo.Header), (LanguageType)Enum.Parse(typeof(LanguageType), TargetInfo.Header), PreTransText, TransedText);
        }

        private void InitCommand()
        {
            OpenMyUrlCommand = new RelayCommand((() =>
            {
                var Url = System.Diagnostics.Process.Start(MyUrl);
            }));

            // Copies the command parameter's text to the clipboard; the parameter must be non-null
            // because ToString is called on it.
            CopyYourUrlCommand = new RelayCommand((obj =>
            {
                Clipboard.SetDataObject(obj.ToString());
            }));

            ClearCommand = new RelayCommand((() =>
            {
                // Only the source text is cleared; TransedText keeps its value.
                PreTransText = null;
            }));

            SaveMemoryCommand = new RelayCommand((async () =>
            {
                // With no selected library, the user is asked whether to create a new private
                // library; accepting sends the "ToMemoryFileView" notification, and the save stops
                // here either way.
                if (MemoryCBModel == null)
                {
                    MessageBase.Confirm("是否新建私有云库？", () =>
                   {
                       MessageBase.Notify("ToMemoryFileView");
                   }, null, true);
                    return;
                }
                // Both the source and the translated text must contain non-whitespace characters
                // before anything is saved.
                if (string.IsNullOrWhiteSpace(PreTransText) || string.IsNullOrWhiteSpace(TransedText))
                {
                    MessageBase.Info("内容不合理！");
                    return;
                }
                await AddNewToMemoryLib(MemoryCBModel.ID);
                MessageBase.Info($"添加到私有云库 {MemoryCBModel.Name} 成功！");
                // Lets listeners for "UpdateMemoryLibs" refresh after the item is stored.
                MessageBase.Notify("UpdateMemoryLibs");
            }));

            UpdateDoubleLangCommand = new RelayCommand(() =>
            {
            });

            ToggleCommand = new RelayCommand((obj =>
            {
                // Ignores the parameter and just flips between showing only the translation and
                // showing both texts.
                IsOnlyTransedText = !IsOnlyTransedText;
            }));

            ChangeFlagCommand = new RelayCommand(() =>
            {
                // Works on a fresh entity copy of the cached flags, then swaps the roles of the
                // current source and target; for example English source and Chinese target become
                // Chinese source and English target, and the swap lambda is handed to TrueAction
                // along with whether both flags were found.
                currentFlags = StaticService.CacheService.Current.Flags.Select(t => FlagInfoMapper.MapVmodelToEntity(t)).ToList();
                var source = currentFlags.FirstOrDefault(t => t.IsSourceLang);
                var target = currentFlags.FirstOrDefault(t => t.IsTargetLang);
                (source != null && target != null).TrueAction(() =>
                {
                    source.IsTargetLang = true;
                    source.IsSourceLang = false;
                    target.IsTargetLang = false;
                    target.IsSourceLang = true;
                    UpdateFlags();
                });
            });
        }

        /// <summary>
        /// Working copy of the flags shared by ChangeFlagCommand, the menu commands and
        /// UpdateFlags; it must be filled before UpdateFlags is called.
        /// </summary>
        private List<FlagInfo> currentFlags { get; set; }

        private void UpdateFlags()
        {
            // Blocks on the save through Result; whether the save succeeds or fails, the menus are
            // rebuilt, and a failure also shows a message.
            var result = LocalClientService.SaveUserFlags(currentFlags).Result;
            result.TrueAction(() =>
            {
                InitFlagInfo();
            }).FalseAction(() =>
            {
                MessageBase.Info("Changed Failed !");
                InitFlagInfo();
            });
            // InitFlagInfo's task is not awaited here, so this notification can go out before the
            // menus are rebuilt.
            MessageBase.Notify("UpdateFlags");
        }

        private Task InitFlagInfo()
        {
            // Runs on a thread-pool thread; GetFlagMenuInfo(false) fills the left list and
            // GetFlagMenuInfo(true) fills the right list.
            return Task.Run(() =>
            {
                LeftMenuLists = new ObservableCollection<MenuInfoVModel>(LocalClientService.GetFlagMenuInfo(false).Select(T => MenuInfoMapper.MapEntityToVModel(T)).ToList());
                RightMenuLists = new ObservableCollection<MenuInfoVModel>(LocalClientService.GetFlagMenuInfo(true).Select(T => MenuInfoMapper.MapEntityToVModel(T)).ToList());
                (RightMenuLists.Count != 0).TrueAction(() =>
                {
                    SourceInfo = LeftMenuLists[0].Items.FirstOrDefault(T => T.IsChecked);
                    TargetInfo = RightMenuLists[0].Items.FirstOrDefault(T => T.IsChecked);
                    InitMenuCommand(LeftMenuLists[0].Items.ToList());
                    InitMenuCommand(RightMenuLists[0].Items.ToList(), false);
                });
            });
        }

        /// <summary>
        /// Gives each menu item a command that receives the clicked item as its parameter; isSource
        /// says whether the item belongs to the source menu or the target menu.
        /// </summary>
        private void InitMenuCommand(List<MenuInfoVModel> items, bool isSource = true)
        {
            items.ForEach(t => t.ActionCommand = new RelayCommand((obj =>
            {
                var item = obj as MenuInfoVModel;
                // Clicking the current source or target language in either menu swaps the two, so
                // with English source and Chinese target, clicking Chinese in the source menu
                // gives Chinese source and English target.
                if (item.Header == SourceInfo.Header || item.Header == TargetInfo.Header)
                {
                    currentFlags = StaticService.CacheService.Current.Flags.Select(t0 => FlagInfoMapper.MapVmodelToEntity(t0)).ToList();
                    var source = currentFlags.FirstOrDefault(T => T.IsSourceLang);
                    var target = currentFlags.FirstOrDefault(T => T.IsTargetLang);
                    // Chained assignments make the old source the target and the old target the
                    // source in two lines.
                    source.IsTargetLang = target.IsSourceLang = true;
                    target.IsTargetLang = source.IsSourceLang = false;
                    UpdateFlags();
                    return;
                }
                isSource.TrueAction(() =>
                {
                    currentFlags = StaticService.CacheService.Current.Flags.Select(t0 => FlagInfoMapper.MapVmodelToEntity(t0)).ToList();
                    // In the source menu, the flag whose LangCode matches the header becomes the
                    // only source; when no flag matches, nothing changes, but the unchanged copy
                    // is still saved below.
                    var target = currentFlags.FirstOrDefault(T => T.IsSourceLang);
                    currentFlags.FirstOrDefault(T => T.LangCode == item.Header)?.Action(() =>
                    {
                        target.IsSourceLang = false;
                        currentFlags.FirstOrDefault(T => T.LangCode == item.Header).IsSourceLang = true;
                    });
                }).FalseAction(() =>
                {
                    currentFlags = StaticService.CacheService.Current.Flags.Select(t0 => FlagInfoMapper.MapVmodelToEntity(t0)).ToList();
                    // The same rule applies to the target menu, this time moving the IsTargetLang
                    // mark.
                    var target = currentFlags.FirstOrDefault(T => T.IsTargetLang);
                    currentFlags.FirstOrDefault(T => T.LangCode == item.Header)?.Action(() =>
                    {
                        target.IsTargetLang = false;
                        currentFlags.FirstOrDefault(T => T.LangCode == item.Header).IsTargetLang = true;
                    });
                });
                UpdateFlags();
            })));
        }

        /// <summary>
        /// False while the first WebAppClient setup is pending; GetUrls uses it to choose between a
        /// direct call and a separately guarded one.
        /// </summary>
        private Boolean IsLoaded { get; set; }
        /// <summary>
        /// 切换加载该窗口时执行
        /// </summary>
        public async override void LoadedAction()
        {
            // Resets the per-load state before anything else so that each visit starts with
            // refreshing allowed and Counter at 10.
            IsLoaded = false;
            CantRefrensh = false;
            Counter = 10;
            // Awaited so that the language menus and SourceInfo and TargetInfo exist before the
            // URL request reads the flags.
            await UpdateLang();
            InitAggs();
            base.LoadedAction();
            if (WebAppClient == null)
            {
                // The client is built from the ChatAddress app setting and the cached user's name
                // and password. The second delegate marks the window loaded, and the third logs
                // the exception and shows a message.
                var chatAddress = ConfigurationManager.AppSettings["ChatAddress"];
                this.ExecuteAction(async () =>
                {
                    WebAppClient = new WebAppClient(chatAddress, StaticService.CacheService.Current.User.UserName, StaticService.CacheService.Current.User.Password);
                    await GetUrls();
                }, () => { IsLoaded = true; }, e =>
                {
                    Log.Error("", e);
                    MessageBase.Info("获取Url时通信异常！请重试！");
                });
            }
            else
            {
                // With the client already present, loading is marked complete first, so GetUrls
                // takes its guarded branch.
                IsLoaded = true;
                await GetUrls();
            } 
        }

        public async Task GetUrls()
        {
            // During first setup, the call runs unwrapped so that its errors pass to the
            // surrounding ExecuteAction. Later calls set CantRefrensh and use their own logging
            // and message handler.
            if (!IsLoaded)
            {
                await UpdateUrls();
            }
            else
            {
                CantRefrensh = true;
                this.ExecuteAction(async () =>
                {
                    await UpdateUrls();
                }, null, e =>
                {
                    Log.Error("", e);
                    MessageBase.Info("获取Url时通信异常！请重试！");
                });
            }
        }

        private async Task UpdateUrls()
        {
            // Reads the LangCode of the cached source and target flags; FirstOrDefault returns
            // null when no flag is marked, and the LangCode access then throws.
            var sourceLang = StaticService.CacheService.Current.Flags.FirstOrDefault(T => T.IsSourceLang).LangCode.ToString();
            var targetLang = StaticService.CacheService.Current.Flags.FirstOrDefault(T => T.IsTargetLang).LangCode.ToString();
            // The chat URL is requested from the shared client, so LoadedAction must have created
            // it first.
            var ret = await WebAppClient.CreateChatUrlAsync();
        }

        public async Task UpdateLang()
        {
            // Both flags are replaced with empty models before the menus are rebuilt, and awaiting
            // InitFlagInfo keeps LoadedAction waiting until the menus are filled.
            TargetFlag = new LanguageModelVModel();
            SourceFlag = new LanguageModelVModel();
            await InitFlagInfo();
        }
    }
}
