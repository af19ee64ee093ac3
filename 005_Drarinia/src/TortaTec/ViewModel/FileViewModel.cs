/*
 * View model behind the file-selection window. Its constructor starts a BackgroundWorker that
 * fills FolderBrowserModels with a Desktop entry, a Computer entry and the desktop's children,
 * each child typed as Directory. EnsureCommand resets ret and starts GetList on another thread
 * through AsyncGetList. Each selected entry of Model.Files is added if it is a DOC, DOCX, XLS or
 * XLSX file; otherwise GetOfficeFile walks it depth-first and appends matches to ret. The result
 * goes to ResultOfficeFiles, the selected entries go to ResultModelS, and IsClose turns true,
 * while CancelCommand sets IsCancel, which the walk polls to stop and to make the result null.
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
    public class FileViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Set on completion to the selected top-level entries themselves, not to the Office files
        /// found beneath them.
        /// </summary>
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
        /// A new command is built on each get; IsCancel is written through the application
        /// dispatcher while the worker thread reads it during the walk.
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
        /// Replaced, not extended, by each completed search.
        /// </summary>
        public List<BrowserModel> ResultOfficeFiles = new List<BrowserModel>();
        /// <summary>
        /// Accumulator shared by GetList, GetOfficeFiles and GetOfficeFile. It must be a list when
        /// a search starts, because a cancel leaves it null and the walk calls Add on it.
        /// </summary>
        public List<BrowserModel> ret = new List<BrowserModel>();
        #region 命令实现
        public FileViewModel(bool _OnlyOffice = false)
        {
            OnlyOffice = _OnlyOffice;
            this.fileBrowserModels = new ObservableCollection<BrowserModel>();

            // The worker returns at once, so FolderBrowserModels is still empty when the
            // constructor ends and fills in afterwards.
            BackgroundWorker LoadInitItemsBgWorker = new BackgroundWorker();
            LoadInitItemsBgWorker.DoWork += new DoWorkEventHandler(LoadInitItemsBgWorker_DoWork);
            LoadInitItemsBgWorker.RunWorkerAsync();


            this.SelectedPathCommand = new RelayCommand(() =>
            {


            });

            ReturnPreviousCommand = new RelayCommand(() =>
            {

            }, () =>
            {
                // IsNullOrEmpty is tested before GetParent, which rejects an empty string.
                // Example: "C:\Docs" has parent "C:\", so the command is enabled; "C:\" has no
                // parent, GetParent gives null and the command is disabled, as it is on the
                // Computer view.
                if (Model.ModelType == FolderBrowserModelType.Computer || string.IsNullOrEmpty(Model.Path) || Directory.GetParent(Model.Path)==null)
                {
                    return false;
                }
                else return true;
            });
            EnsureCommand = new RelayCommand(() =>
            {
                // A fresh list for each press, since a previous cancel would have left ret null.
                this.ret = new List<BrowserModel>();

                // T is null when the search was cancelled.
                AsyncExtessions.ExecuteRequest(this, AsyncGetList(), (List<BrowserModel> T) =>
                {
                    this.ResultOfficeFiles = T;

                    // The selection is read again at completion, so it reflects Model.Files at
                    // that moment, not at the start of the search.
                    this.ResultModelS = this.Model.Files.ToList().FindAll(it => it.IsSelected).ToList();
                    IsClose = true;



                }, (Exception Y) =>
                {

                });

            });
        }

        /// <summary>
        /// Observable.ToAsync runs GetList on a scheduler thread and yields its single result,
        /// keeping the folder walk off the UI thread.
        /// </summary>
        public IObservable<List<BrowserModel>> AsyncGetList()
        {
            return Observable.ToAsync(() => GetList())();
        }

        private List<BrowserModel> GetList()
        {
            // Runs on the scheduler thread; ToList and FindAll give a separate list, so the loop
            // walks a fixed snapshot of the selection.
            List<BrowserModel> selectFiles = this.Model.Files.ToList().FindAll(T => T.IsSelected).ToList();

            for (int i = 0; i < selectFiles.Count; i++)
            {
                this.GetOfficeFiles(selectFiles[i].FullName);
                // Checked after each top-level entry; nulling ret here makes the returned value
                // null whichever level saw the cancel.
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

            // Any of the four types counts as a match. Example: a selected path that IsOfficeFile
            // reports as XLSX is added as one entry, while a selected folder is searched below.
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
                // The null return is ignored, because GetList checks IsCancel itself after this
                // call.
                if (this.IsCancel)
                {
                    //取消
                    return null;
                }
                // Any path that is not one of the four types is treated as a folder and walked.
                GetOfficeFile(dirpath);

            }
            return ret;
        }

        void GetOfficeFile(string dirpath)
        {
            // A null listing counts as empty, so the loop adds nothing for it.
            List<FileSystemInfo> dirList = ExplorerHelper.GetDirectoryChildrenItems(dirpath, true, true, false);
            if (dirList == null)
            {
                dirList = new List<FileSystemInfo>();
            }
            for (int i = 0; i < dirList.Count; i++)
            {

                // Polled before every child, so a cancel stops the walk at any depth; each
                // enclosing loop sees the same flag at its next child and returns too.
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
                    // Depth-first: a subfolder is finished before its next sibling, so ret follows
                    // the listing order of each folder.
                    if (ExplorerHelper.IsDir(dirList[i].FullName) == true)
                    {
                        GetOfficeFile(dirList[i].FullName);
                    }



                }


            }

        }

        /// <summary>
        /// Runs on the BackgroundWorker's thread; entries are added in the order Desktop, Computer,
        /// then the desktop's children.
        /// </summary>
        private void LoadInitItemsBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            BrowserModel desktopModel = new BrowserModel();
            desktopModel.FileName = Drarinia.Client.Basic.LanguageManager.Lang.StringCode_DeskTop;
            desktopModel.FullName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            desktopModel.Type = FolderBrowserModelType.Desktop;
            CollectionHelper.InvokeAdd(this.FolderBrowserModels, desktopModel);

            // The Desktop entry is marked selected after it is added.
            desktopModel.IsSelected = true;
            #region 此电脑

            BrowserModel pcModel = new BrowserModel();
            pcModel.FileName = Drarinia.Client.Basic.LanguageManager.Lang.StringCode_Computer;//"计算机"
            // The Computer entry has no path; the window's tree handler maps it to a fixed label
            // when it is chosen.
            pcModel.FullName = null;
            pcModel.Type = FolderBrowserModelType.Computer;
            CollectionHelper.InvokeAdd(this.FolderBrowserModels, pcModel);

            #endregion

            List<FileSystemInfo> desktopItems = ExplorerHelper.GetDirectoryChildrenItems(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), true, false, true);

            foreach (FileSystemInfo subItem in desktopItems)
            {
                BrowserModel tempModel = new BrowserModel();
                tempModel.FileName = subItem.Name;
                tempModel.FullName = subItem.FullName;
                tempModel.Type = FolderBrowserModelType.Directory;
                CollectionHelper.InvokeAdd(this.FolderBrowserModels, tempModel);
            }


        }
        #endregion 命令实现
    }
}
