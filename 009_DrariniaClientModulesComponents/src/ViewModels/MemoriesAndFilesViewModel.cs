/*
 * Drives a window with two views of server data: memory libraries with their sentence pairs, and
 * translated files with their sentences. IsExpand1 picks the view. Reload fetches that view's list
 * and re-selects the entry remembered in CacheService.Current, or else the first. It then hands
 * that entry to LoadMemoryItems or LoadFileItems, which record it in the cache and replace the row
 * collection with freshly numbered MFModel rows. Commands, date changes and incoming messages all
 * lead back into these loaders, and every ClientManager call goes through ExecuteRequestAsync.
 */
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.LocalService;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    /// <summary>
    /// The memory and file library window: the account's memory libraries with their sentence
    /// pairs (IsExpand1), and its translated files with their sentences (IsExpand2), read from and
    /// saved to the translation server.
    /// </summary>
    public class MemoriesAndFilesViewModel : ViewModelBase
    {
        private bool _isMenuDetail = true;
        private bool _isSplit;
        private double _menuWidth = 200;
        private bool _isExpand1;
        private bool _isExpand2;
        // The date search compares against both ends, so each always holds a date: the last year.
        private DateTime? _memoryItemDateFrom = DateTime.Today.AddYears(-1);
        private DateTime? _memoryItemDateTo = DateTime.Today;
        private int _fileItemIndex;
        private string _doubleLangToolTip;
        /// <summary>
        /// The four collections start empty, so bindings have something to show before the first
        /// Reload finishes. Reload and the loaders replace them wholesale rather than editing them.
        /// </summary>
        private ObservableCollection<ExtendMenuInfoVModel> _memoryLibs = new ObservableCollection<ExtendMenuInfoVModel>();
        private ObservableCollection<FileInfoVModel> _fileLibs = new ObservableCollection<FileInfoVModel>();
        private ObservableCollection<MFModel> _mainListsMemory = new ObservableCollection<MFModel>();
        private ObservableCollection<MFModel> _mainListsFile = new ObservableCollection<MFModel>();

        public MemoriesAndFilesViewModel()
        {
            // The starting view comes from the cache flag, and IsExpand2 is set to its opposite so
            // exactly one view is open at first.
            IsExpand1 = CacheService.Current.IsShowWithMemory;
            IsExpand2 = !IsExpand1;
            // The as cast turns anything but a library entry into null. The loader treats null as
            // no selection and clears both the rows and the cached library.
            SelectMemoryLibCommand = new RelayCommand(async obj => await LoadMemoryItems(obj as ExtendMenuInfoVModel));
            SelectFileLibCommand = new RelayCommand(async obj => await LoadFileItems(obj as FileInfoVModel));
            // The sentence number is forwarded as text in a ToFileLine message. A null parameter
            // throws in ToString.
            ToLineCommand = new RelayCommand(obj => MessageBase.Notify("ToFileLine", obj.ToString()));
            // Target2 is the edit buffer. It starts as a copy of Target while the row swaps from
            // its display to its edit template, and Target stays untouched until commit.
            EditFileItemCommand = new RelayCommand(obj =>
            {
                var item = (MFModel)obj;
                item.Target2 = item.Target;
                item.IsRightShowDisplay = false;
                item.IsRightShowEdit = true;
            });
            // Target takes the edited text only after the awaited save has returned. The
            // CommitSaveFileItem message then carries the updated row to listeners.
            CommitFileItemCommand = new RelayCommand(async obj =>
            {
                var item = (MFModel)obj;
                await SaveFileItemAction(new List<UpdateFileItem> { new UpdateFileItem { Id = item.Id, TgtContent = item.Target2 } });
                item.Target = item.Target2;
                MessageBase.NotifyObject("CommitSaveFileItem", item);
            });
            ExportFileItemsCommand = new RelayCommand(async obj =>
            {
                try
                {
                    var config = LocalClientService.GetUserConfig().Result;
                    // The folder is the TranslateFilePath of the configuration whose user matches
                    // the logged-in user name. When no configuration matches, or its path is null,
                    // the desktop folder is used.
                    string folder = LocalClientService.GetUserConfiguration((user, configuration) => user == CacheService.Current.User.UserName)?.TranslateFilePath
                        ?? Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // The parameter must be the file library id as a boxed Guid, and a new Guid is
                    // generated for each export. The == true comparison turns a missing config or
                    // a null flag into false, while IsBeforePagrah is passed on as a nullable
                    // value.
                    string file = await this.ExecuteRequestAsync(ClientManager.TranslateFileByFileLibId(Guid.NewGuid(), (Guid)obj, folder,
                        config?.IsDoubleLang == true, config?.IsBeforePagrah, false));
                    LocalClientService.OpenTransletedFile(file, true);
                }
                finally
                {
                    // This runs whether the export succeeded or threw. CanExportFileItmes is a
                    // plain auto-property, so setting it raises no PropertyChanged.
                    CanExportFileItmes = true;
                }
            });
            // SetMemoriesAndFilesLoaded reloads either view. The two update messages reload only
            // when the view they concern is open, so a change to the hidden list waits for the
            // next switch.
            MessageReceiver.MessageReceive(this, "SetMemoriesAndFilesLoaded", async obj => await Reload());
            MessageReceiver.MessageReceive(this, "UpdateMemoryLibs", async obj => { if (IsExpand1) await Reload(); });
            MessageReceiver.MessageReceive(this, "UpdateFileLibs", async obj => { if (!IsExpand1) await Reload(); });
            // LocalClientService is assigned before the first Reload. That call is not awaited,
            // since a constructor cannot await, so the lists fill in after the constructor has
            // returned.
            LocalClientService = new LocalClientService();
            Reload();
        }

        public LocalClientService LocalClientService { get; }

        public bool IsMenuDetail { get => _isMenuDetail; set => SetProperty(ref _isMenuDetail, value); }

        public bool IsSplit { get => _isSplit; set => SetProperty(ref _isSplit, value); }

        public double MenuWidth { get => _menuWidth; set => SetProperty(ref _menuWidth, value); }

        /// <summary>
        /// The memory libraries are shown.
        /// </summary>
        public bool IsExpand1 { get => _isExpand1; set => SetProperty(ref _isExpand1, value); }

        /// <summary>
        /// The translated files are shown.
        /// </summary>
        public bool IsExpand2 { get => _isExpand2; set => SetProperty(ref _isExpand2, value); }

        public ObservableCollection<ExtendMenuInfoVModel> MemoryLibs { get => _memoryLibs; set => SetProperty(ref _memoryLibs, value); }

        public ObservableCollection<FileInfoVModel> FileLibs { get => _fileLibs; set => SetProperty(ref _fileLibs, value); }

        public ObservableCollection<MFModel> MainListsMemory { get => _mainListsMemory; set => SetProperty(ref _mainListsMemory, value); }

        public ObservableCollection<MFModel> MainListsFile { get => _mainListsFile; set => SetProperty(ref _mainListsFile, value); }

        /// <summary>
        /// The sentence pairs shown are those saved from this date on.
        /// </summary>
        public DateTime? MemoryItemDateFrom
        {
            get => _memoryItemDateFrom;
            set
            {
                // SetProperty's result is ignored, so the cached library is reloaded, unawaited,
                // after every assignment, even one that leaves the date unchanged.
                SetProperty(ref _memoryItemDateFrom, value);
                LoadMemoryItems(CacheService.Current.MemoryLib);
            }
        }

        public DateTime? MemoryItemDateTo
        {
            get => _memoryItemDateTo;
            set
            {
                SetProperty(ref _memoryItemDateTo, value);
                LoadMemoryItems(CacheService.Current.MemoryLib);
            }
        }

        /// <summary>
        /// The number of the sentence at the top of the file's list.
        /// </summary>
        public int FileItemIndex { get => _fileItemIndex; set => SetProperty(ref _fileItemIndex, value); }

        public string DoubleLangToolTip { get => _doubleLangToolTip; set => SetProperty(ref _doubleLangToolTip, value); }

        public bool CanExportFileItmes { get; set; } = true;

        public ICommand SelectMemoryLibCommand { get; }

        public ICommand SelectFileLibCommand { get; }

        /// <summary>
        /// Scrolls the file's list to a sentence number.
        /// </summary>
        public ICommand ToLineCommand { get; }

        public ICommand EditFileItemCommand { get; }

        /// <summary>
        /// Saves the edited translation of a sentence.
        /// </summary>
        public ICommand CommitFileItemCommand { get; }

        /// <summary>
        /// Writes the stored file, with its edited translations, into the translation folder.
        /// </summary>
        public ICommand ExportFileItemsCommand { get; }

        public Task SaveFileItemAction(List<UpdateFileItem> items)
        {
            // All edited targets go to the server in one batch. Each UpdateFileItem carries a
            // sentence id and its new target text.
            return this.ExecuteRequestAsync(ClientManager.Proxy.UpdateFileItemsAsync(items));
        }

        public void HandleChangeMemoryMenu()
        {
            // Only IsExpand2 is cleared here, and Reload branches on IsExpand1, which must already
            // be true for memories to load. The minimum width requested is the menu width plus
            // 400, which is 600 with the default 200.
            IsExpand2 = false;
            MessageBase.NotifyObject("AdjustMinWidth", MenuWidth + 400);
            MessageBase.Notify("ClearReplace");
            Reload();
        }

        public void HandleChangeFileMenu()
        {
            // This clears IsExpand1 so Reload takes the file branch, and requests the menu width
            // plus 600, which is 800 with the default width. Unlike the memory switch, it sends no
            // ClearReplace.
            IsExpand1 = false;
            MessageBase.NotifyObject("AdjustMinWidth", MenuWidth + 600);
            Reload();
        }

        private async Task Reload()
        {
            if (IsExpand1)
            {
                var libs = await this.ExecuteRequestAsync(ClientManager.Proxy.GetMemoryLibsAsync());
                // Each library becomes an entry whose Name and Header are both the library name
                // and whose Tag holds its id.
                MemoryLibs = new ObservableCollection<ExtendMenuInfoVModel>(libs.Select(lib => new ExtendMenuInfoVModel { Name = lib.Name, Header = lib.Name, Tag = lib.Id }));
                // The entries are new objects after each reload, so the remembered library is
                // matched by Tag through object.Equals, which compares boxed Guids by value. With
                // no match the first library is used. With no libraries, null reaches the loader,
                // which clears the rows.
                await LoadMemoryItems(MemoryLibs.FirstOrDefault(lib => Equals(lib.Tag, CacheService.Current.MemoryLib?.Tag)) ?? MemoryLibs.FirstOrDefault());
            }
            else
            {
                var files = await this.ExecuteRequestAsync(ClientManager.Proxy.GetFileLibsAsync(null, null, 1, int.MaxValue, null, null, false, null));
                FileLibs = new ObservableCollection<FileInfoVModel>(files.Result.Select(file => new FileInfoVModel
                {
                    ID = file.Id,
                    Name = file.Name,
                    FileType = file.FileType.ToString(),
                    JoinTime = file.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    ItemSource = file.SrcLanguageType.ToString(),
                    ItemTarget = file.TgtLanguageType.ToString(),
                    ItemCount = file.MemoryCount
                }));
                // Files are re-selected the same way, by ID, because the FileInfoVModel objects
                // are recreated on each reload.
                await LoadFileItems(FileLibs.FirstOrDefault(file => file.ID == CacheService.Current.FileLib?.ID) ?? FileLibs.FirstOrDefault());
            }
        }

        private async Task LoadMemoryItems(ExtendMenuInfoVModel lib)
        {
            // The cache is updated before the null check, so loading null also forgets the
            // remembered library, and the next Reload falls back to the first one.
            CacheService.Current.MemoryLib = lib;
            if (lib == null)
            {
                MainListsMemory = new ObservableCollection<MFModel>();
                return;
            }
            // The end date plus one day is sent as the upper bound, so pairs saved after midnight
            // on the chosen last day still fall before it. A null end date is passed as null.
            var page = await this.ExecuteRequestAsync(ClientManager.Proxy.GetMemoryItemsAsync((Guid)lib.Tag, null, null, null,
                MemoryItemDateFrom, MemoryItemDateTo?.AddDays(1), 1, int.MaxValue, false));
            // Rows are numbered from 1, while IsOdd tests the zero-based position: the first row
            // gets Index 1 and IsOdd false, the second Index 2 and IsOdd true. Each flag image
            // path points into the Drarinia.Client.Common assembly and is built from the language
            // type's text followed by _selected.png.
            MainListsMemory = new ObservableCollection<MFModel>(page.Result.Select((item, index) => new MFModel
            {
                Id = item.Id,
                Index = index + 1,
                IsOdd = index % 2 != 0,
                Source = item.SrcContent,
                Target = item.TgtContent,
                Time = item.CreateTime.ToString("yyyy-MM-dd HH:mm"),
                SourceFlag = $"/Drarinia.Client.Common;component/Images/Flags/{item.SrcLanguageType}_selected.png",
                TargetFlag = $"/Drarinia.Client.Common;component/Images/Flags/{item.TgtLanguageType}_selected.png",
                IsLeftShowDisplay = true,
                IsRightShowDisplay = true
            }));
        }

        private async Task LoadFileItems(FileInfoVModel file)
        {
            // As with memory libraries, the cache records the choice first, null included.
            CacheService.Current.FileLib = file;
            if (file == null)
            {
                MainListsFile = new ObservableCollection<MFModel>();
                return;
            }
            var items = await this.ExecuteRequestAsync(ClientManager.Proxy.GetFileItemsAsync(file.ID));
            // File rows get no IsOdd, time or flag images. Only the right side starts in display
            // mode, and EditFileItemCommand switches it to editing.
            MainListsFile = new ObservableCollection<MFModel>(items.Select((item, index) => new MFModel
            {
                Id = item.Id,
                Index = index + 1,
                Source = item.SrcContent,
                Target = item.TgtContent,
                IsRightShowDisplay = true
            }));
            // ScrollToTop is sent after the new rows are assigned, so the view starts at the first
            // sentence of the newly loaded file.
            MessageBase.Notify("ScrollToTop");
        }
    }
}
