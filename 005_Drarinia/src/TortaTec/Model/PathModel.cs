/*
 * Holds the folder a picker window shows and rebuilds the owner's listMenu ListBox from it.
 * Setting Path raises the change; while CanSetDir is true, it also clears the list and adds one
 * ListBoxItem per entry. Entries are the ready drives in computer mode or when the path is "计算机".
 * Otherwise they are the folder's children, with files included only when the owner is a
 * SelectFileWindow. Files reads the models back from the list items, so it reflects the last fill.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TortaTec.Common;
using TortaTec.View;

namespace TortaTec.Model
{
    /// <summary>
    /// The folder a picker shows. Setting Path, while CanSetDir, fills the owner's listMenu with
    /// the folder's entries: its subfolders, and for the file picker its files (only Word and
    /// Excel files when onlyOffice); "计算机" lists the drives.
    /// </summary>
    public class PathModel : ViewModelBase
    {
        private readonly FrameworkElement _owner;
        private readonly bool _onlyOffice;
        private string _path;

        public PathModel(FrameworkElement owner, bool onlyOffice = false)
        {
            _owner = owner;
            _onlyOffice = onlyOffice;
            CanSetDir = true;
        }

        public FolderBrowserModelType ModelType { get; set; }

        /// <summary>
        /// While false, setting Path only stores and announces the value, and the list keeps its
        /// old entries.
        /// </summary>
        public bool CanSetDir { get; set; }

        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                Raise("Path");
                if (CanSetDir)
                    Fill();
            }
        }

        /// <summary>
        /// Looked up by name on every access. The owner must contain a ListBox named listMenu, or
        /// the cast or the first use of the list throws.
        /// </summary>
        private ListBox ListMenu => (ListBox)_owner.FindName("listMenu");

        /// <summary>
        /// The entries of the folder shown.
        /// </summary>
        public IEnumerable<BrowserModel> Files => ListMenu.Items.OfType<ListBoxItem>().Select(item => (BrowserModel)item.DataContext);

        private void Fill()
        {
            var list = ListMenu;
            list.Items.Clear();
            foreach (var model in Entries())
            {
                model.Width = 90;
                model.Height = 70;
                var item = new ListBoxItem { DataContext = model, Content = new FileItem() };
                // The two-way binding to each item's BrowserModel keeps the list selection and the
                // model's IsSelected in step.
                item.SetBinding(ListBoxItem.IsSelectedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay });
                list.Items.Add(item);
            }
        }

        private IEnumerable<BrowserModel> Entries()
        {
            if (ModelType == FolderBrowserModelType.Computer || _path == "计算机")
                return DriveInfo.GetDrives().Where(drive => drive.IsReady)
                    .Select(drive => new BrowserModel { FileName = drive.Name, FullName = drive.Name, Type = FolderBrowserModelType.Disk }).ToList();
            bool files = _owner is SelectFileWindow;
            // A null child list is treated as an empty folder. With onlyOffice set, the filter
            // drops only entries typed File; folders and entries of other types stay.
            return (ExplorerHelper.GetDirectoryChildrenItems(_path, true, files, false) ?? new List<FileSystemInfo>())
                .Select(info => new BrowserModel { FileName = info.Name, FullName = info.FullName, Type = ExplorerHelper.IsOfficeFile(info.FullName) })
                .Where(model => !_onlyOffice || model.Type != FolderBrowserModelType.File).ToList();
        }
    }
}
