/*
 * A node for a folder-browser tree: it holds a display name, full path, icon path, size and
 * selection and expansion flags, and raises change notifications through Raise. Setting Type picks
 * the node's icon from ImagePathHelper. Children is built lazily on first read and cached. A
 * Computer node lists the existing drive roots as Disk nodes, and a Directory or Disk node lists
 * its visible subfolders through ExplorerHelper.
 */
using TortaTec.Common;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace TortaTec
{
    public class BrowserModel:ViewModelBase
    {
        public string ExtensionName
        {
            get
            {
                return "";
            }
            set
            {

            }
        }
        private bool _isselect;
        public bool IsSelected
        {
            get
            {
                return _isselect;
            }
            set
            {
                _isselect = value;
                Raise("IsSelected");
            }
        }

        private bool _isexpand;
        public bool IsExpanded
        {
            get
            {
                return _isexpand;
            }
            set
            {
                _isexpand = value;
                Raise("IsExpanded");
            }

        }
        
        private string _fileName;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                Raise("FileName");
            }
        }

        private string _fullName;
        public string FullName
        {
            get
            {
                return _fullName;
            }
            set
            {
                _fullName = value;
                Raise("FullName");
            }
        }

        private string itemImagePath;
        public string ItemImagePath
        {
            get
            {
                return itemImagePath;
            }
            set
            {
                itemImagePath = value;
                Raise("ItemImagePath");
            }
        }

        private double _height;

        public double Height
        {
            get { return _height; }
            set { _height = value;
                Raise("Height");
            }
        }

        private double _width;

        public double Width
        {
            get { return _width; }
            set { _width = value;
                Raise("Width");
            }
        }


        private FolderBrowserModelType type;
        public FolderBrowserModelType Type
        {
            get
            {
                return type;
            }
            set
            {
                // The icon path is derived from the new value before the field is stored. Types
                // without a case here, such as File, Other and the Office types, fall back to the
                // folder icon.
                switch (value)
                {
                    case FolderBrowserModelType.Directory:
                        ItemImagePath = ImagePathHelper.FolderIconPath;
                        break;
                    case FolderBrowserModelType.Computer:
                        ItemImagePath = ImagePathHelper.ComputerIconPath;
                        break;
                    case FolderBrowserModelType.Desktop:
                        ItemImagePath = ImagePathHelper.DesktopIconPath;
                        break;
                    case FolderBrowserModelType.Disk:
                        ItemImagePath = ImagePathHelper.DiskIconPath;
                        break;
                    default:
                        ItemImagePath = ImagePathHelper.FolderIconPath;
                        break;
                }
                type = value;
            }
        }

        ObservableCollection<BrowserModel> children;

        public ObservableCollection<BrowserModel> Children
        {
            get
            {
                try
                {
                    // Once built, the same collection is returned on every later read, so changes
                    // on disk after the first read are not picked up.
                    if (children != null)
                    {
                        return children;
                    }

                    children = new ObservableCollection<BrowserModel>();

                    switch (Type)
                    {
                        // A Desktop node gets an empty list.
                        case FolderBrowserModelType.Desktop:
                            break;
                        case FolderBrowserModelType.Computer:
                            foreach (string item in Environment.GetLogicalDrives())
                            {
                                // Only drive roots that currently exist as directories become Disk
                                // children.
                                if (Directory.Exists(item))
                                {
                                    BrowserModel FBM = new BrowserModel();

                                    FBM.FileName = item;
                                    FBM.FullName = item;
                                    FBM.Type = FolderBrowserModelType.Disk;
                                    // This goes through CollectionHelper.InvokeAdd, which runs the
                                    // Add on the UI dispatcher; the directory case below adds
                                    // directly on the calling thread.
                                    CollectionHelper.InvokeAdd(children, FBM);
                                }
                            }
                            break;
                        case FolderBrowserModelType.Directory:
                        case FolderBrowserModelType.Disk:

                            // The helper is asked for non-hidden subfolders only, with no files.
                            // Each child keeps the constructor's Directory type, so it expands the
                            // same way. If the helper returns null, foreach throws, and the catch
                            // makes this read return null.
                            foreach (var item in ExplorerHelper.GetDirectoryChildrenItems(FullName, true, false, false))
                            {
                                BrowserModel FBM = new BrowserModel()
                                {
                                    FileName = item.Name,
                                    FullName = item.FullName,
                                };

                                children.Add(FBM);
                            }


                            break;
                        default:
                            break;
                    }
                    return children;
                }
                catch (Exception)
                {
                    return null;
                }
            }

        }

        public BrowserModel()
        {
            // Setting Type through the property also sets ItemImagePath, so every new node starts
            // with the folder icon.
            Type = FolderBrowserModelType.Directory;
        }
    }
}
