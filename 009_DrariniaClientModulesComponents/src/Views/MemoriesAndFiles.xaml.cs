/*
 * Code-behind for the memories-and-files window. It handles the custom title bar for dragging and
 * maximizing, and it reacts to view-model messages for minimum width, closing and refreshing the
 * language menu. It animates the side menu panels before the view model switches between the
 * memory menu and the file menu. It also shows or hides logos and title grids by region or domain,
 * and it builds a context menu bound to the menus of the main window's first content control. On
 * load it registers its message handlers, and on unload it notifies the view model.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Controls.AnimationHelper;
using Drarinia.Client.Controls.Controls;
using Drarinia.Client.Modules.Components.ViewModels;
using Drarinia.Client.Service.StaticService;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;


namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
	/// MemoriesAndFiles.xaml 的交互逻辑
	/// </summary>
	public partial class MemoriesAndFiles : Window
    {
        public MemoriesAndFiles()
        {
            this.InitializeComponent();
            // Both handlers cast DataContext to MemoriesAndFilesViewModel, so the view model must
            // already be assigned when the window loads or unloads.
            this.Loaded += this.MemoriesAndFiles_Loaded;
            this.Unloaded += this.MemoriesAndFiles_Unloaded;

        }

        private void MemoriesAndFiles_Unloaded(object sender, RoutedEventArgs e)
        {
            MemoriesAndFilesViewModel viewModel = this.DataContext as MemoriesAndFilesViewModel;
            viewModel.UnLoadedAction();
        }

        private void MemoriesAndFiles_Loaded(object sender, RoutedEventArgs e)
        {
            MemoriesAndFilesViewModel viewModel = this.DataContext as MemoriesAndFilesViewModel;
            //处理窗口调整最小宽度
            MessageReceiver.MessageReceive(viewModel, "AdjustMinWidth", (obj) =>
            {
                // The payload is converted to text and parsed, so 800 or "800" both give MinWidth
                // 800; a payload that does not parse as a double throws.
                this.MinWidth = double.Parse(obj.ToString());
            });
            //重启本体
            MessageReceiver.MessageReceive(viewModel, "Restart", (Arg) =>
            {
                // The window only closes here.
                this.Close();
            });
            //更新语言菜单
            MessageReceiver.MessageReceive(viewModel, "UpdateLangMenus", (Arg) =>
            {
                // Builds a new context menu so its items bind again to the current menu list.
                this.UpdateMenus();
            });
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles between maximized and normal; a single press starts a drag,
            // which works because this handler runs while the left button is down.
            if (e.ClickCount == 2)
                this.WindowState = this.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            else
                this.DragMove();
        }

        /// <summary>
        /// 处理菜单展开效果
        /// </summary>
        public void HandleMenuExpand()
        {
            MemoriesAndFilesViewModel ViewModel = this.DataContext as MemoriesAndFilesViewModel;
            Storyboard storyboard = null;
            // Both branches choose the elements by IsSplit alone: when the layout is not split,
            // rootleft is animated as well, and when it is split, rootleft is left out; every
            // element animates to MenuWidth.
            if (ViewModel.IsMenuDetail)
            {
                if (!ViewModel.IsSplit)
                    storyboard = AnimationHelper.ExpandMutilStoryboard(new FrameworkElement[] { rootleft, Left, MenuGrid, LeftGrid, TitleGrid }, ViewModel.MenuWidth);
                else
                    storyboard = AnimationHelper.ExpandMutilStoryboard(new FrameworkElement[] { Left, MenuGrid, LeftGrid, TitleGrid }, ViewModel.MenuWidth);
            }
            else
            {
                if (!ViewModel.IsSplit)
                    storyboard = AnimationHelper.ExpandMutilStoryboard(new FrameworkElement[] { rootleft, Left, MenuGrid, LeftGrid, TitleGrid }, ViewModel.MenuWidth);
                else
                    storyboard = AnimationHelper.ExpandMutilStoryboard(new FrameworkElement[] { Left, MenuGrid, LeftGrid, TitleGrid }, ViewModel.MenuWidth);
            }
            if (storyboard!=null)
            {
                // The view model switches menus only once the width animation has finished;
                // IsExpand1 takes precedence over IsExpand2, and when neither is set nothing
                // changes.
                storyboard.Completed += (sender, e) =>
                {
                    if (ViewModel.IsExpand1)
                    {
                        ViewModel.HandleChangeMemoryMenu();
                    }
                    else if (ViewModel.IsExpand2)
                    {
                        ViewModel.HandleChangeFileMenu();
                    }
                };
                storyboard?.Begin();
            }
            else
            {
                // Without a storyboard, the same menu switch runs at once.
                if (ViewModel.IsExpand1)
                {
                    ViewModel.HandleChangeMemoryMenu();
                }
                else if (ViewModel.IsExpand2)
                {
                    ViewModel.HandleChangeFileMenu();
                }
            }
        }

        private void calDateTo_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void calDateFrom_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void TitleGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is Grid grid)
            {
                if (grid.Tag != null)
                {
                    // A grid is shown only when its Tag text equals the current DomainType text;
                    // for example, a Tag equal to DomainType.ToString() makes it visible and any
                    // other Tag collapses it. A grid with no Tag keeps the visibility set in XAML.
                    grid.Visibility = CacheService.Current.DomainType.ToString() == grid.Tag.ToString() ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        private void menuBR_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateMenus();
        }

         

        private void UpdateMenus()
        {
            // Walks the main window's tree from a Border to a Grid, then to the first child
            // ContentControl and its UserControl content, and uses that control as the binding
            // source. Binding through "DataContext.MainMenus" follows any later DataContext change
            // on that control.
            UserControl RIBBON = (((Application.Current.MainWindow.Content as Border).Child as Grid).Children[0] as ContentControl).Content as UserControl;
            ContextMenu line3ContextMenu = new ContextMenu();
            menuBR.ContextMenu = line3ContextMenu;
            // Each call replaces menuBR's context menu with a fresh one bound two-way to
            // MainMenus.
            line3ContextMenu.SetBinding(ItemsControl.ItemsSourceProperty, new Binding()
            {
                Source = RIBBON,
                Path = new PropertyPath("DataContext.MainMenus"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }

        /// <summary>
        /// 处理韩国logo
        /// </summary>
        private void krlogo_Loaded(object sender, RoutedEventArgs e)
        {
            // The Korean logo is visible only for the Korea region.
            if (CountryBase.CountryRegion == CountryRegion.Korea)
            {
                (sender as FrameworkElement).Visibility = Visibility.Visible;
            }
            else
            {
                (sender as FrameworkElement).Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 处理中国通用logo
        /// </summary>
        private void cnlogos_Loaded(object sender, RoutedEventArgs e)
        {
            // The general logos are the complement of krlogo and are hidden only for Korea.
            if (CountryBase.CountryRegion == CountryRegion.Korea)
            {
                (sender as FrameworkElement).Visibility = Visibility.Collapsed;
            }
            else
            {
                (sender as FrameworkElement).Visibility = Visibility.Visible;
            }
        }
    }
}
