/*
 * Backs a Prism dialog that shows a generated chat URL for the user's current source and target
 * languages, lets the user swap or change that language pair, and saves text pairs into a chosen
 * memory library. The constructor registers message handlers. Each LoadedAction rebuilds the
 * language menus from the locally stored flags, creates the shared WebAppClient on first use, and
 * then fetches a URL into MyUrl and YourUrl. Language picks and swaps rebuild currentFlags from
 * the cached flags, edit the source/target marks, save them through LocalClientService and rebuild
 * the menus. A static WebAppClient is shared by every instance.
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
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Lib.Log;
using Prism.Interactivity.InteractionRequest;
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
    public class ChatAddressViewModel : ViewModelBase, IInteractionRequestAware
    {
        /// <summary>
        /// Used for both sides of the language state: GetFlagMenuInfo builds the menus and
        /// SaveUserFlags persists edited flags.
        /// </summary>
        public LocalClientService LocalClientService = new LocalClientService();
        public int TestIndex = 0;
        public ChatAddressViewModel()
        {
            InitAggs();
            InitCommand();
            // On "SetChatAddressLoaded", InitData runs first, and only then are the memory
            // libraries loaded. GetMemoryLibs blocks on a service call, so it runs on a pool
            // thread to keep the caller free.
            MessageReceiver.MessageReceive(this, "SetChatAddressLoaded", async (data) =>
            {
                await this.ExecuteRequestAsync(InitData(), () => { }, true);
                await Task.Run(() =>
                {
                    GetMemoryLibs();
                });

            });
        }

        /// <summary>
        /// Blocks on the service call through Result. An empty library list leaves MemoryCBModels
        /// as it was. Otherwise every library becomes an unchecked item and the first is checked,
        /// so three libraries give three items with only the first preselected.
        /// </summary>
        private void GetMemoryLibs()
        {
            var memoryLibs = ClientManager.Proxy.GetMemoryLibsAsync().Result;
            if (memoryLibs.Count != 0)
            {
                var items = memoryLibs.Select((memory) => new MenuInfoVModel() { Name = memory.Name, IsChecked = false, ID = memory.Id }).ToList();
                items[0].IsChecked = true;
                MemoryCBModels = new CBViewModel(items, "Combo");
            }
        }

        #region Binding

        public MenuInfoVModel TempLeftMenuItem { get; set; }

        public MenuInfoVModel TempRightMenuItem { get; set; }

        private MenuInfoVModel _sourceInfo;
        /// <summary>
        /// Holds the checked item of the left (source) menu. Its Header is compared with clicked
        /// items in InitMenuCommand and parsed as a LanguageType name in AddNewToMemoryLib.
        /// </summary>
        public MenuInfoVModel SourceInfo
        {
            get { return _sourceInfo; }
            set
            {
                _sourceInfo = value;
                RaisePropertyChanged("SourceInfo");
            }
        }

        private MenuInfoVModel _targetInfo;
        /// <summary>
        /// Holds the checked item of the right (target) menu, used the same way as SourceInfo.
        /// </summary>
        public MenuInfoVModel TargetInfo
        {
            get { return _targetInfo; }
            set
            {
                _targetInfo = value;
                RaisePropertyChanged("TargetInfo");
            }
        }

        private ObservableCollection<MenuInfoVModel> _leftMenuLists;

        public ObservableCollection<MenuInfoVModel> LeftMenuLists
        {
            get => _leftMenuLists;
            set
            {
                _leftMenuLists = value;
                RaisePropertyChanged(nameof(LeftMenuLists));
            }
        }
        private ObservableCollection<MenuInfoVModel> _rightMenuLists;
        public ObservableCollection<MenuInfoVModel> RightMenuLists
        {
            get => _rightMenuLists;
            set
            {
                _rightMenuLists = value;
                RaisePropertyChanged(nameof(RightMenuLists));
            }
        }

        #region 浏览器Url

        private string _TestText;
        public string TestText
        {
            get
            {
                return _TestText;
            }
            set => SetProperty(ref _TestText, value);
        }

        private string _CurrentUrl;
        /// <summary>
        /// 地址栏Url
        /// </summary>
        public string CurrentUrl
        {
            get
            {
                return _CurrentUrl;
            }
            set => SetProperty(ref _CurrentUrl, value);
        }

        /// <summary>
        /// UpdateUrls sets this and YourUrl to the same generated URL, and OpenMyUrlCommand opens
        /// it.
        /// </summary>
        private string _MyUrl;
        /// <summary>
        /// 地址栏Url
        /// </summary>
        public string MyUrl
        {
            get
            {
                return _MyUrl;
            }
            set => SetProperty(ref _MyUrl, value);
        }

        /// <summary>
        /// Receives the same URL as MyUrl.
        /// </summary>
        private string _YourUrl;
        /// <summary>
        /// 地址栏Url
        /// </summary>
        public string YourUrl
        {
            get
            {
                return _YourUrl;
            }
            set => SetProperty(ref _YourUrl, value);
        }

        #endregion

        private ObservableCollection<LanguageModelVModel> _flagLists;

        public ObservableCollection<LanguageModelVModel> FlagLists
        {
            get => _flagLists;
            set
            {
                _flagLists = value;
                RaisePropertyChanged(nameof(FlagLists));
            }
        }

        private LanguageModelVModel _flagsource;

        /// <summary>
        /// UpdateLang replaces this with an empty model on every language refresh.
        /// </summary>
        public LanguageModelVModel SourceFlag
        {
            get => _flagsource;
            set
            {
                _flagsource = value;
                RaisePropertyChanged(nameof(SourceFlag));
            }
        }
        private LanguageModelVModel _flagtarget;
        public LanguageModelVModel TargetFlag
        {
            get => _flagtarget;
            set
            {
                _flagtarget = value;
                RaisePropertyChanged(nameof(TargetFlag));
            }
        }

        private string _PreTransText;
        public string PreTransText
        {
            get { return _PreTransText; }
            set
            {
                _PreTransText = value;
                RaisePropertyChanged("PreTransText");
            }
        }

        private string _TransedText;
        public string TransedText
        {
            get { return _TransedText; }
            set
            {
                _TransedText = value;
                RaisePropertyChanged("TransedText");
            }
        }

        private bool _IsDoubleLang;
        public bool IsDoubleLang
        {
            get => _IsDoubleLang;
            set
            {
                _IsDoubleLang = value;
                RaisePropertyChanged("IsDoubleLang");
            }
        }

        private bool _IsOnlyTransedText;
        /// <summary>
        /// ToggleCommand flips this value.
        /// </summary>
        public bool IsOnlyTransedText
        {
            get => _IsOnlyTransedText;
            set
            {
                _IsOnlyTransedText = value;
                RaisePropertyChanged("IsOnlyTransedText");
            }
        }

        private MenuInfoVModel _memoryCBModel;
        /// <summary>
        /// Holds the library chosen for SaveMemoryCommand. While it is null, saving only offers to
        /// create a library. Don't confuse it with MemoryCBModels, which holds the combo box built
        /// from the library list.
        /// </summary>
        public MenuInfoVModel MemoryCBModel
        {
            get => _memoryCBModel;
            set
            {
                _memoryCBModel = value;
                RaisePropertyChanged(nameof(MemoryCBModel));
            }
        }

        private int _Counter;
        /// <summary>
        /// Reset to 10 on every LoadedAction.
        /// </summary>
        public int Counter
        {
            get => _Counter;
            set
            {
                _Counter = value;
                RaisePropertyChanged(nameof(Counter));
            }
        }

        private bool _CantRefrensh;
        /// <summary>
        /// False at the start of each LoadedAction. GetUrls sets it to true only when it runs after
        /// loading has finished.
        /// </summary>
        public bool CantRefrensh
        {
            get => _CantRefrensh;
            set
            {
                _CantRefrensh = value;
                RaisePropertyChanged(nameof(CantRefrensh));
            }
        }

        private CBViewModel _MemoryCBModel;
        public CBViewModel MemoryCBModels
        {
            get => _MemoryCBModel;
            set
            {
                _MemoryCBModel = value;
                RaisePropertyChanged(nameof(MemoryCBModels));
            }
        }
        #endregion

        #region 追加项目
        /// <summary>
        /// Enum.Parse needs both menu headers to be exact LanguageType member names, otherwise it
        /// throws ArgumentException before the service is called. A null SourceInfo or TargetInfo
        /// fails at this point as well.
        /// </summary>
        private async Task AddNewToMemoryLib(Guid id)
        {
            await ClientManager.Proxy.AddOrUpdateMemoryItemAsync(id,
                (Core.Model.LanguageType)Enum.Parse(typeof(Core.Model.LanguageType), SourceInfo.Header),
                (Core.Model.LanguageType)Enum.Parse(typeof(Core.Model.LanguageType), TargetInfo.Header), PreTransText, TransedText);
        }
        #endregion

        #region 语言切换
        /// <summary>
        /// Expects currentFlags to have been rebuilt and edited just before. It blocks on the save.
        /// Both outcomes rebuild the menus, and a failed save also shows a message first.
        /// InitFlagInfo's task is not awaited, so "UpdateFlags" may be broadcast before the new
        /// menus are assigned.
        /// </summary>
        private void UpdateFlags()
        {
            var ret = LocalClientService.SaveUserFlags(currentFlags).Result;
            ret.TrueAction(() => 
            {
                InitFlagInfo();
            })
            .FalseAction(() =>
            {
                MessageBase.Info("Changed Failed !");
                InitFlagInfo();
            });
            MessageBase.Notify("UpdateFlags", data: "");
        }

        /// <summary>
        /// Gives each menu item a command that expects the item itself as its parameter. Picking
        /// the language that is currently the source or the target, in either menu, swaps the pair:
        /// with source en and target fr, picking fr gives source fr and target en. Any other pick
        /// moves only this menu's side: picking de on the left gives source de and keeps target fr.
        /// </summary>
        private void InitMenuCommand(List<MenuInfoVModel> items, bool isSource = true)
        {
            items.ForEach(t => t.ActionCommand = new RelayCommand((obj) =>
            {
                var item = (obj as MenuInfoVModel);
                if (item.Header == SourceInfo.Header || item.Header == TargetInfo.Header)
                {
                    // Rebuilt from the cached flags on every click, so each edit starts from the
                    // cache and not from the previous click's list.
                    currentFlags = StaticService.CacheService.Current.Flags.Select(t => FlagInfoMapper.MapVmodelToEntity(t)).ToList();
                    var source = currentFlags.FirstOrDefault(T => T.IsSourceLang);
                    // The two tuple assignments below turn the old target into the source and the
                    // old source into the target. Both flags must be found, or a
                    // NullReferenceException is raised.
                    var target = currentFlags.FirstOrDefault(T => T.IsTargetLang);
                    (target.IsSourceLang, source.IsTargetLang) = (true, true);
                    (target.IsTargetLang, source.IsSourceLang) = (false, false);
                }
                else
                {
                    isSource.TrueAction(() =>
                    {
                        currentFlags = StaticService.CacheService.Current.Flags.Select(t => FlagInfoMapper.MapVmodelToEntity(t)).ToList();
                        // target here holds the flag currently marked as source. It is cleared
                        // only if some flag matches the picked header, because the
                        // null-conditional call skips the lambda when no flag matches.
                        var target = currentFlags.FirstOrDefault(T => T.IsSourceLang);
                        currentFlags.FirstOrDefault(T => T.LangCode == item.Header)?.Action(() =>
                        {
                            target.IsSourceLang = false;
                            currentFlags.FirstOrDefault(T => T.LangCode == item.Header).IsSourceLang = true;
                        });
                    }).FalseAction(() =>
                    {
                        currentFlags = StaticService.CacheService.Current.Flags.Select(t => FlagInfoMapper.MapVmodelToEntity(t)).ToList();
                        var target = currentFlags.FirstOrDefault(T => T.IsTargetLang);
                        currentFlags.FirstOrDefault(T => T.LangCode == item.Header)?.Action(() =>
                        {
                            target.IsTargetLang = false;
                            currentFlags.FirstOrDefault(T => T.LangCode == item.Header).IsTargetLang = true;
                        });
                    });
                }
                // Runs after every branch, so a pick that changed nothing is still saved and the
                // menus are still rebuilt.
                UpdateFlags();
            }));
        }

        /// <summary>
        /// Working list shared by the menu commands, ChangeFlagCommand and UpdateFlags. It is valid
        /// only right after one of the commands has rebuilt it.
        /// </summary>
        private List<FlagInfo> currentFlags { get; set; }

        #endregion

        /// <summary>
        /// Runs on a pool thread. The left menu comes from GetFlagMenuInfo() and the right menu
        /// from GetFlagMenuInfo(true). Only the first top-level entry of each menu supplies the
        /// selection and the commands. The selection is the checked child, or null when none is
        /// checked. Commands are attached again each time because the items are new objects.
        /// </summary>
        private Task InitFlagInfo()
        {
            return Task.Run(() =>
            {
                LeftMenuLists = new ObservableCollection<MenuInfoVModel>(
                LocalClientService.GetFlagMenuInfo().Select(T => MenuInfoMapper.MapEntityToVModel(T)).ToList());
                RightMenuLists = new ObservableCollection<MenuInfoVModel>(
                LocalClientService.GetFlagMenuInfo(true).Select(T => MenuInfoMapper.MapEntityToVModel(T)).ToList());
                
                (RightMenuLists.Count != 0).TrueAction(() =>
                {
                    SourceInfo = LeftMenuLists[0].Items.FirstOrDefault(T => T.IsChecked);
                    TargetInfo = RightMenuLists[0].Items.FirstOrDefault(T => T.IsChecked);
                    InitMenuCommand(LeftMenuLists[0].Items.ToList(), true);
                    InitMenuCommand(RightMenuLists[0].Items.ToList(), false);
                });
            });
        }

        /// <summary>
        /// False while the first URL fetch of a load runs. GetUrls uses it to decide whether to set
        /// CantRefrensh.
        /// </summary>
        private bool IsLoaded { get; set; }

        /// <summary>
        /// Order matters. The state is reset and the menus are rebuilt before any URL work. On the
        /// first load across all instances, the client is created and GetUrls runs while IsLoaded
        /// is still false. Later loads set IsLoaded first, so GetUrls also sets CantRefrensh.
        /// Communication errors show a message and are rethrown into this async void method.
        /// </summary>
        public override async void LoadedAction()
        {
            base.LoadedAction();
            IsLoaded = false;
            CantRefrensh = false;
            Counter = 10;
            await UpdateLang();
            if (WebAppClient == null)
            {
                await this.ExecuteRequestHandleAsync(InitWebRequest(), (Exception) =>
                {
                    MessageBase.Info("获取Url时通信异常！请重试！");
                    throw Exception;
                });
                IsLoaded = true;
            }
            else
            {
                IsLoaded = true;
                await GetUrls();
            }
        }

        /// <summary>
        /// Static, so it is created once with the user name and password of whoever was current at
        /// that time, and later instances reuse it.
        /// </summary>
        private static WebAppClient WebAppClient = null;

        /// <summary>
        /// Reads the "ChatAddress" appSettings value on the calling thread, then builds the client
        /// and fetches URLs on a pool thread.
        /// </summary>
        public Task InitWebRequest()
        {
            var chatAddress = ConfigurationManager.AppSettings["ChatAddress"];
            return Task.Run(async () =>
            {
                WebAppClient = new WebAppClient(chatAddress, StaticService.CacheService.Current.User.UserName, StaticService.CacheService.Current.User.Password);
                await GetUrls();
            });
        }

        /// <summary>
        /// Both branches run UpdateUrls with the same error handler. They differ only in marking
        /// CantRefrensh after loading has finished.
        /// </summary>
        public async Task GetUrls()
        {
            if (!IsLoaded)
            {
                await this.ExecuteRequestHandleAsync(UpdateUrls(), (Exception) =>
                {
                    MessageBase.Info("获取Url时通信异常！请重试！");
                    throw Exception;
                });
            }
            else
            {
                CantRefrensh = true;
                await this.ExecuteRequestHandleAsync(UpdateUrls(), (Exception) =>
                {
                    MessageBase.Info("获取Url时通信异常！请重试！");
                    throw Exception;
                });

            }

        }

        /// <summary>
        /// Reading LangCode throws NullReferenceException when no cached flag is marked as source
        /// or target, and this happens before the client check. A missing client raises a plain
        /// Exception, which reaches the caller's error handler.
        /// </summary>
        private async Task UpdateUrls()
        {
            var sourceLang = StaticService.CacheService.Current.Flags.FirstOrDefault(T => T.IsSourceLang).LangCode.ToString();
            var targetLang = StaticService.CacheService.Current.Flags.FirstOrDefault(T => T.IsTargetLang).LangCode.ToString();
            if (WebAppClient == null)
            {
                throw new Exception("通信异常！");
            }

            var ret = await WebAppClient.CreateChatUrlAsync();
            MyUrl = YourUrl = ret;
        }

        /// <summary>
        /// Clears both flag models and waits until the menus and selections have been rebuilt.
        /// </summary>
        public async Task UpdateLang()
        {
            TargetFlag = new LanguageModelVModel();
            SourceFlag = new LanguageModelVModel();
            await InitFlagInfo();
        }

        #region 消息聚合
        /// <summary>
        /// An "UpdateLang" message is acted on only once IsLoadedReady is true. It then rebuilds
        /// the menus and waits for that to finish before fetching a new URL.
        /// </summary>
        private void InitAggs()
        {
            MessageReceiver.MessageReceive(this, "UpdateLang", async (Arg) =>
            {
                if (IsLoadedReady)
                {
                    await UpdateLang();
                    await GetUrls();
                }
            });
        }
        #endregion

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <returns></returns>
        private Task InitData()
        {
            // Calls the base LoadedAction directly, so this class's override, with its menu and
            // URL work, does not run here.
            return Task.Run(() =>
            {
                base.LoadedAction();
            });
        }

        #region 命令
        /// <summary>
        /// Creates every command once, in the constructor.
        /// </summary>
        private void InitCommand()
        {
            OKCommand = new RelayCommand(
                () =>
                {
                    // Requires Notification to have been set by the host, because _notification is
                    // dereferenced without a check.
                    this._notification.Confirmed = true;
                    FinishInteraction?.Invoke();
                },
                () =>
                {
                    return true;
                });

            CancelCommand = new RelayCommand(
                () =>
                {
                    // Cancel also clears CallBackItems, so no items are passed back to the caller.
                    this._notification.CallBackItems = null;
                    this._notification.Confirmed = false;
                    FinishInteraction?.Invoke();
                });
            OpenMyUrlCommand = new RelayCommand(() =>
            {
                // Hands the URL to the shell, which opens it with the system's default handler. A
                // null MyUrl throws.
                Process.Start(MyUrl);
            });
            CopyYourUrlCommand = new RelayCommand((obj) =>
            {
                // The binding must supply a non-null parameter. Its ToString result is what lands
                // on the clipboard.
                Clipboard.SetDataObject(obj.ToString());
            });
            ClearCommand = new RelayCommand(() =>
            {
                PreTransText = null;
            });

            // The checks run in order. With no library chosen, the user is offered to create one,
            // and confirming sends "ToMemoryFileView". Blank source or translated text shows a
            // message. Otherwise the pair is saved, then the success message and
            // "UpdateMemoryLibs" follow.
            SaveMemoryCommand = new RelayCommand(async () =>
            {
                if (MemoryCBModel == null)
                {
                    MessageBase.Confirm("是否新建私有云库？", () =>
                    {
                        MessageBase.Notify("ToMemoryFileView");
                    });
                    return;
                }
                if (string.IsNullOrWhiteSpace(PreTransText) || string.IsNullOrWhiteSpace(TransedText))
                {
                    MessageBase.Info("内容不合理！");
                    return;
                }
                await AddNewToMemoryLib(MemoryCBModel.ID);
                MessageBase.Info($"添加到私有云库 {MemoryCBModel.Name} 成功！");
                MessageBase.Notify("UpdateMemoryLibs");
            });
            UpdateDoubleLangCommand = new RelayCommand(() =>
            {
            });

            ToggleCommand = new RelayCommand((obj) =>
            {
                // XOR with true inverts the current value.
                IsOnlyTransedText = IsOnlyTransedText ^ true;
            });

            // Swaps the source and target marks, for example source en and target fr become source
            // fr and target en. If either mark is missing, nothing is edited or saved.
            ChangeFlagCommand = new RelayCommand(() =>
            {
                currentFlags = StaticService.CacheService.Current.Flags.Select(t => FlagInfoMapper.MapVmodelToEntity(t)).ToList();
                var source = currentFlags.FirstOrDefault(T => T.IsSourceLang);
                var target = currentFlags.FirstOrDefault(T => T.IsTargetLang);
                (source != null && target != null).TrueAction(() =>
                {
                    (source.IsTargetLang, source.IsSourceLang) = (true, false);
                    (target.IsTargetLang, target.IsSourceLang) = (false, true);
                    UpdateFlags();
                });
            });

            TransCommand = new RelayCommand(async () => {
            });
        }
        #endregion

        #region WebBrower::Url
        public RelayCommand SaveMemoryCommand { get; set; }
        public RelayCommand TransCommand { get; set; }
        public RelayCommand ClearCommand { get; set; }
        public RelayCommand ChangeFlagCommand { get; set; }
        public RelayCommand UpdateDoubleLangCommand { get; set; }
        public RelayCommand CopyYourUrlCommand { get; set; }
        public RelayCommand OpenMyUrlCommand { get; set; }
        public RelayCommand ToggleCommand { get; set; }
        #endregion

        #region InteractionRequest
        public RelayCommand CheckedCommand { get; private set; }

        public RelayCommand OKCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        /// <summary>
        /// Prism sets this on the hosted view model. The null-conditional calls make closing a
        /// no-op when it is unset.
        /// </summary>
        public Action FinishInteraction { get; set; }

        private ICallBackNotification _notification;
        /// <summary>
        /// The setter casts the value to ICallBackNotification, so a notification that does not
        /// implement it throws InvalidCastException.
        /// </summary>
        public INotification Notification
        {
            get
            {
                return this._notification;
            }
            set
            {
                this.SetProperty(ref this._notification, (ICallBackNotification)value);
            }
        }

        #endregion
    }
}
