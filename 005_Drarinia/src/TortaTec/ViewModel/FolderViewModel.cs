/*
 * View model for folder browsing, with the same properties, commands and recursive DOC, DOCX, XLS
 * and XLSX search as the file-selection view model. The constructor's BackgroundWorker only posts
 * the tree loading to the UI dispatcher at Background priority, so FolderBrowserModels fills on
 * the UI thread once higher-priority work is done. EnsureCommand here only replaces ret with an
 * empty list. The search starts when AsyncGetList is called, walks the selected entries of
 * Model.Files through GetOfficeFiles and GetOfficeFile, and stops when CancelCommand sets
 * IsCancel. The owner must set Model before a search, because nothing in this class creates a
 * PathModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using TortaTec.Common;
using TortaTec.Model;

namespace TortaTec.ViewModel
{
    public class FolderViewModel : ViewModelBase
    {
        #region 属性
        private List<BrowserModel> _ResultModelS;
        public List<BrowserModel> ResultModelS
        {
            get { return _ResultModelS; }
            set { _ResultModelS = value; Raise("ResultModelS"); }
        }

        /// <summary>
        /// 存储文件夹目录的模型的字典集合
        /// </summary>
        private ObservableCollection<BrowserModel> fileBrowserModels;
        public ObservableCollection<BrowserModel> FolderBrowserModels
        {
            get { return fileBrowserModels; }
            set { fileBrowserModels = value; Raise("FolderBrowserModels"); }
        }

        /// <summary>
        /// 存储当前用户选中的文件夹对象
        /// </summary>
        private BrowserModel _userSelectedItem;
        public BrowserModel UserSelectedItem
        {
            get { return _userSelectedItem; }
            set
            {
                _userSelectedItem = value;
                Raise("UserSelectedItem");
            }
        }

        /// <summary>
        /// 选择路径命令
        /// </summary>
        public ICommand SelectedPathCommand { get; set; }

        /// <summary>
        /// 返回上一级路径命令
        /// </summary>
        public ICommand ReturnPreviousCommand { get; set; }

        public ICommand TestCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    BrowserModel model = UserSelectedItem;
                });
            }
            set
            {

            }
        }
        #endregion

        PathModel _model;
        public PathModel Model
        {
            get { return _model; }
            set { _model = value; Raise("Model"); }
        }

        bool _onlyoffice;
        public bool OnlyOffice
        {
            get { return _onlyoffice; }
            set
            {
                _onlyoffice = value;
                Raise("OnlyOffice");

            }
        }
        bool _isclose;

        public bool IsClose
        {
            get { return _isclose; }
            set
            {

                _isclose = value;
                Raise("IsClose");
            }
        }
        ObservableCollection<BrowserModel> _results;

        public ObservableCollection<BrowserModel> Results
        {
            get { return _results; }
            set { _results = value; Raise("Results"); }
        }
        public ICommand EnsureCommand { get; set; }
        /// <summary>
        /// Each get returns a new command; the flag is set on the UI thread through the dispatcher
        /// and read by the search on its own thread.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Application.Current.Dispatcher.Invoke(
                          new Action(() =>
                          {
                              this.IsCancel = true;
                          }));
                });
            }
        }
        /// <summary>
        /// ret collects the current search and becomes null on cancel, so GetList returns null
        /// after a cancel.
        /// </summary>
        public List<BrowserModel> ResultOfficeFiles = new List<BrowserModel>();
        /// <summary>
        /// Must be a list, not null, when a search starts, since the walk calls Add on it;
        /// EnsureCommand supplies a new one.
        /// </summary>
        public List<BrowserModel> ret = new List<BrowserModel>();
        #region 命令实现
        public FolderViewModel()
        {
            this.fileBrowserModels = new ObservableCollection<BrowserModel>();

            BackgroundWorker LoadInitItemsBgWorker = new BackgroundWorker();
            LoadInitItemsBgWorker.DoWork += new DoWorkEventHandler(LoadInitItemsBgWorker_DoWork);
            LoadInitItemsBgWorker.RunWorkerAsync();


            this.SelectedPathCommand = new RelayCommand(() =>
            {


            });

            // Enabled in every state: no Computer, empty-path or root check is made here.
            ReturnPreviousCommand = new RelayCommand(() =>
            {

            }, () =>
            {
                return true;
            });
            EnsureCommand = new RelayCommand(() =>
            {
                // Only resets the accumulator; it neither starts the search nor sets IsClose.
                this.ret = new List<BrowserModel>();
            });
        }

        /// <summary>
        /// Observable.ToAsync runs GetList on a scheduler thread and emits its one result, keeping
        /// the recursive walk off the UI thread.
        /// </summary>
        public IObservable<List<BrowserModel>> AsyncGetList()
        {
            return Observable.ToAsync(() => GetList())();
        }

        private List<BrowserModel> GetList()
        {
            // Reads Model.Files on the scheduler thread and copies the selected entries, so later
            // selection changes do not affect this walk.
            List<BrowserModel> selectFiles = this.Model.Files.ToList().FindAll(T => T.IsSelected).ToList();

            for (int i = 0; i < selectFiles.Count; i++)
            {
                this.GetOfficeFiles(selectFiles[i].FullName);
                // Checked after each top-level entry; nulling ret here makes a cancel seen at any
                // depth return null.
                if (this.IsCancel)
                {
                    this.ret = null;
                    break;
                }
            }

            return ret;

        }
        List<BrowserModel> GetOfficeFiles(string dirpath)
        {

            // Example: a selected path that IsOfficeFile reports as DOC becomes one result entry
            // with that type, its file name and the full path; a folder falls through to the walk.
            if (ExplorerHelper.IsOfficeFile(dirpath) == FolderBrowserModelType.DOC
            || ExplorerHelper.IsOfficeFile(dirpath) == FolderBrowserModelType.DOCX
            || ExplorerHelper.IsOfficeFile(dirpath) == FolderBrowserModelType.XLS
            || ExplorerHelper.IsOfficeFile(dirpath) == FolderBrowserModelType.XLSX)
            {
                BrowserModel model = new BrowserModel();
                model.Type = ExplorerHelper.IsOfficeFile(dirpath);
                model.FileName = System.IO.Path.GetFileName(dirpath);
                model.FullName = dirpath;
                ret.Add(model);



            }
            else
            {
                // Stops before walking when already cancelled; the caller ignores the return value
                // and clears ret itself.
                if (this.IsCancel)
                {
                    //取消
                    return null;
                }
                GetOfficeFile(dirpath);

            }
            return ret;
        }

        void GetOfficeFile(string dirpath)
        {
            // GetDirectoryChildrenItems may give null, which is treated as no children.
            List<FileSystemInfo> dirList = ExplorerHelper.GetDirectoryChildrenItems(dirpath, true, true, false);
            if (dirList == null)
            {
                dirList = new List<FileSystemInfo>();
            }
            for (int i = 0; i < dirList.Count; i++)
            {

                // Per-child poll: ret becomes null here, and because the flag stays set, each
                // enclosing call returns at its next child.
                if (this.IsCancel)
                {
                    //取消
                    this.ret = null;
                    return;
                }
                if (ExplorerHelper.IsOfficeFile(dirList[i].FullName) == FolderBrowserModelType.DOC
                     || ExplorerHelper.IsOfficeFile(dirList[i].FullName) == FolderBrowserModelType.DOCX
                     || ExplorerHelper.IsOfficeFile(dirList[i].FullName) == FolderBrowserModelType.XLS
                     || ExplorerHelper.IsOfficeFile(dirList[i].FullName) == FolderBrowserModelType.XLSX)
                {
                    BrowserModel model = new BrowserModel();
                    model.Type = ExplorerHelper.IsOfficeFile(dirList[i].FullName);
                    model.FileName = System.IO.Path.GetFileName(dirList[i].FullName);
                    model.FullName = dirList[i].FullName;
                    ret.Add(model);

                }
                else
                {
                    // Recursion depth follows folder nesting, and each subfolder is finished
                    // before the next sibling.
                    if (ExplorerHelper.IsDir(dirList[i].FullName) == true)
                    {
                        GetOfficeFile(dirList[i].FullName);
                    }



                }


            }

        }

        private void LoadInitItemsBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // BeginInvoke returns at once, so the worker thread ends immediately and every entry
            // is built and added on the UI thread at Background priority, after input and layout
            // work.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {

                BrowserModel desktopModel = new BrowserModel();
                desktopModel.FileName = Drarinia.Client.Basic.LanguageManager.Lang.StringCode_DeskTop;
                desktopModel.FullName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                desktopModel.Type = FolderBrowserModelType.Desktop;
                CollectionHelper.InvokeAdd(this.FolderBrowserModels, desktopModel);

                // Selected after it joins the collection.
                desktopModel.IsSelected = true;
                #region 此电脑

                BrowserModel pcModel = new BrowserModel();
                pcModel.FileName = Drarinia.Client.Basic.LanguageManager.Lang.StringCode_Computer;//"计算机"
                // Computer has no path; the window's tree selection handler gives it a fixed
                // label.
                pcModel.FullName = null;
                pcModel.Type = FolderBrowserModelType.Computer;
                CollectionHelper.InvokeAdd(this.FolderBrowserModels, pcModel);

                #endregion

                // The desktop listing also runs on the UI thread, inside the posted delegate.
                List<FileSystemInfo> desktopItems = ExplorerHelper.GetDirectoryChildrenItems(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), true, false, true);

                foreach (FileSystemInfo subItem in desktopItems)
                {
                    BrowserModel tempModel = new BrowserModel();
                    tempModel.FileName = subItem.Name;
                    tempModel.FullName = subItem.FullName;
                    tempModel.Type = FolderBrowserModelType.Directory;
                    CollectionHelper.InvokeAdd(this.FolderBrowserModels, tempModel);
                }
            }));


        }
        #endregion 命令实现
    }
}
