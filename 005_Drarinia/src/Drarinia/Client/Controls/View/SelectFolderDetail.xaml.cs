/*
 * Drives a folder picker in which a tree and a list of BrowserModel entries navigate a PathModel,
 * and a confirm button hands the chosen path back to the hosting dialog's SelectFolderViewModel.
 * The view model and PathModel are only created in the Loaded handler, so the event handlers rely
 * on Loaded having run. The Computer view uses the "计算机" marker in place of a real path, and the
 * up and confirm buttons check for it.
 */
using TortaTec;
using TortaTec.Common;
using TortaTec.Model;
using TortaTec.ViewModel;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Drarinia.Client.Controls.ViewModel;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;

namespace Drarinia.Client.Controls.View
{
    /// <summary>
    /// SelectFolderDetail.xaml 的交互逻辑
    /// </summary>
    public partial class SelectFolderDetail : UserControl
    {
        /// <summary>
        /// After Loaded this is the same instance as FolderViewModel.Model, so the chained
        /// assignments below set one object's Path twice.
        /// </summary>
        public PathModel Model { get; set; }
        public FolderViewModel FolderViewModel { get; set; }

        public SelectFolderDetail()
        {
            InitializeComponent();
            this.Loaded += SelectFolderDetail_Loaded;
        }

        void SelectFolderDetail_Loaded(object sender, RoutedEventArgs e)
        {
            FolderViewModel = new FolderViewModel();
            this.DataContext = FolderViewModel;

            Model = new PathModel(this);
            FolderViewModel.Model = Model;
        }

        

        public void ClearCache()
        {
            // Requires a FileToIconConverter resource keyed "fic" in this control's Resources, or
            // converter is null and the call throws.
            FileToIconConverter converter = this.Resources["fic"] as FileToIconConverter;
            converter.ClearInstanceCache();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
          
        }

        private void treeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            BrowserModel item = (sender as TreeView).SelectedItem as BrowserModel;
            // Returns when nothing is selected or the item is not a BrowserModel.
            if (item == null) return;
            string path = item.FullName;
            Model.ModelType = item.Type;
            if (Model.ModelType == FolderBrowserModelType.Computer)
            {
                // The Computer node has no file system path, so the "计算机" marker is used instead.
                Model.Path = "计算机";
                //拿到本机驱动器列表
                DriveInfo[] drives = DriveInfo.GetDrives();
            }
            else
            {
                Model.Path = path;
            }
        }
        /// <summary>
        /// Pointer position relative to listMenu at the latest mouse down in the list.
        /// </summary>
        Point location;
        private void list_MouseDown(object sender, MouseButtonEventArgs e)
        {
            location = e.GetPosition((IInputElement)listMenu);
            // Only a left-button double-click navigates, and it returns early whether or not it
            // navigated.
            if (e.ClickCount == 2 && e.LeftButton == MouseButtonState.Pressed)
            {
                if (listMenu.SelectedValue is ListBoxItem)
                {
                    var brower = (listMenu.SelectedValue as ListBoxItem).DataContext as BrowserModel;
                    // Entries whose FullName is not an existing directory, such as files, are
                    // ignored; Handled stops the click from routing further.
                    if (Directory.Exists(brower.FullName))
                    {
                        FolderViewModel.Model.ModelType = FolderBrowserModelType.Disk;
                        FolderViewModel.Model.Path = Model.Path = brower.FullName;
                        e.Handled = true;
                    }
                }
                return;
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
     
            // For a drive root such as C:\ GetParent returns null, so going up switches to the
            // Computer view; for C:\Users\a the last branch sets Path to C:\Users.
            if (Directory.GetParent(Model.Path) == null) //是根目录
            {
                Model.ModelType = FolderBrowserModelType.Computer;
                FolderViewModel.Model.Path = Model.Path = "计算机";
            }
            else if (Model.Path == "计算机")
            {
                // The Computer view has no level above it, so Path stays unchanged.
                MessageBase.Info("已到顶层目录！");
            }
            else
            {
                FolderViewModel.Model.Path = Model.Path = Directory.GetParent(Model.Path).FullName;
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Window modalWindow = Window.GetWindow(this);

            // Assumes the window's DataContext is a CallBackNotification whose Content is the
            // SelectFolderViewModel receiving the result.
            var dataContext = ((((modalWindow.DataContext as CallBackNotification)).Content as SelectFolderViewModel));
            // The marker is not a folder, so the user is offered the default folder instead:
            // accepting runs SetToDefaultFolderCommand and closes the window, declining leaves the
            // dialog open.
            if (FolderViewModel.Model.Path == "计算机")
            {
                MessageBase.Confirm("当前路径无效。\r\n 是否设置为默认路径？", () =>
                {
                    dataContext.SetToDefaultFolderCommand.Execute(null);
                    Window.GetWindow(this).Close();
                    return;
                }, () => { }, true);
            }
            else
            {
                // A real path is written back, the notification is marked confirmed, and
                // FinishInteraction, when set, ends the interaction.
                dataContext.FolderPath = FolderViewModel.Model.Path;
                ((dataContext.Notification as ICallBackNotification).Confirmed) = true;
                if (dataContext.FinishInteraction != null)
                    dataContext.FinishInteraction();
            }
        }

        private void listMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listMenu.SelectedValue is ListBoxItem)
            {
                var brower = (listMenu.SelectedValue as ListBoxItem).DataContext as BrowserModel;
                if (Directory.Exists(brower.FullName))
                {
                    FolderViewModel.Model.ModelType = FolderBrowserModelType.Disk;
                    // CanSetDir is false only while Path is assigned and is set back to true right
                    // after.
                    Model.CanSetDir = false;
                    FolderViewModel.Model.Path = Model.Path = brower.FullName;
                    Model.CanSetDir = true;
                    e.Handled = true;
                }
            }
        }
    }
}
