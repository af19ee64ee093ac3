/*
 * A user control that shows the files picked in a SelectFileWindow dialog. The button handler
 * opens the dialog modally, copies the picked models into Results, and stores the full list and
 * the Office-only list through DeepCopy in TmpResults and TmpOfficeResults. Flipping
 * OnlyOfficeFiles rebuilds Results from one of those stored lists. Mouse-wheel input over the list
 * scrolls its inner ScrollViewer sideways.
 */
using TortaTec.Common;
using TortaTec.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace TortaTec.View
{
    /// <summary>
    /// SelectFileView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectFileView : UserControl
    {

        /// <summary>
        /// Toggling replaces Results with a new collection built from TmpOfficeResults or
        /// TmpResults, so removals made in Results are undone. Before the first dialog, both stored
        /// lists are empty.
        /// </summary>
        public static readonly DependencyProperty OnlyOfficeFilesProperty = DependencyProperty.Register("OnlyOfficeFiles", typeof(bool), typeof(SelectFileView), new PropertyMetadata(true, (sender, arg) =>
        {
            if (arg.NewValue != null)
            {
                SelectFileView view = sender as SelectFileView;
                if ((bool)arg.NewValue)
                {
                    view.Results =new ObservableCollection<BrowserModel>(view.TmpOfficeResults);
                }
                else
                {
                    view.Results = new ObservableCollection<BrowserModel>(view.TmpResults);
                }
            }

        }));

        //选中的多条附件结果

        public static readonly DependencyProperty ResultsProperty = DependencyProperty.Register("Results", typeof(ObservableCollection<BrowserModel>), typeof(SelectFileView), new PropertyMetadata(null));

        public SelectFileView()
        {
            InitializeComponent();
            // Because the control is its own DataContext, its XAML bindings resolve against
            // Results, OnlyOfficeFiles and the commands.
            this.DataContext = this;
            // Results starts non-null so the Results.Count checks in the commands' CanExecute can
            // run before any dialog.
            this.Results = new ObservableCollection<BrowserModel>();
            DeleteItemCommand = new RelayCommand((obj) =>
            {
                var m = obj as BrowserModel;
                if (m != null)
                {
                    Results.Remove(m);
                }
            });

            // These two commands are enabled only while Results has items.
            SelectedPathCommand = new RelayCommand(() =>
            {
            }, () => Results.Count != 0);
            ClearCommand = new RelayCommand(() =>
            {
            },()=> Results.Count != 0);
        }

        public ICommand SelectedPathCommand { get; set; }
        public ICommand DeleteItemCommand { get; set; }

        public ICommand ClearCommand { get; set; }


        /// <summary>
        /// 用来切换是否只附带Office文件的附件列表
        /// </summary>
        public bool OnlyOfficeFiles
        {
            get { return (bool)GetValue(OnlyOfficeFilesProperty); }
            set { SetValue(OnlyOfficeFilesProperty, value); }
        }


        public System.Collections.ObjectModel.ObservableCollection<BrowserModel> Results
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<BrowserModel>)GetValue(ResultsProperty); }
            set { SetValue(ResultsProperty, value); }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SelectFileWindow = new SelectFileWindow(OnlyOfficeFiles);
            // ShowDialog blocks until the window closes, and the results are then read from its
            // FileViewModel. If either result list is null, Results and the stored lists stay
            // unchanged.
            SelectFileWindow.ShowDialog();
            var vm = SelectFileWindow.DataContext as FileViewModel;
            if (vm.ResultOfficeFiles != null && vm.ResultModelS != null)
            {
                // The new ObservableCollection holds its own list of references, so removing items
                // from Results leaves the view model's lists as they were.
                Results = OnlyOfficeFiles ? new ObservableCollection<BrowserModel>(vm.ResultOfficeFiles)
    : new ObservableCollection<BrowserModel>(vm.ResultModelS);
                // TmpResults is copied from ResultModelS, so it holds the full list whatever
                // OnlyOfficeFiles is.
                TmpResults = (vm.ResultModelS.ToList()).DeepCopy();
                TmpOfficeResults = vm.ResultOfficeFiles.DeepCopy();
            }
        }

        public List<BrowserModel> TmpResults = new List<BrowserModel>();
        public List<BrowserModel> TmpOfficeResults = new List<BrowserModel>();
        public SelectFileWindow SelectFileWindow { get; set; }


        private void clear(object sender, RoutedEventArgs e)
        {
            // Only the current Results is emptied; the stored lists are kept, so toggling
            // OnlyOfficeFiles brings the items back.
            Results.Clear();
        }

        private void listBox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ItemsControl lb = (ItemsControl)sender;
            ScrollViewer scroll = FindVisualChild<ScrollViewer>(lb);//获取列表的横向滚动条
            if (scroll != null)
            {
                // A positive Delta, the wheel turned away from the user, scrolls one line right,
                // and a negative Delta one line left.
                int wheel = e.Delta;
                if (wheel > 0)
                {//向右滚动

                    scroll.LineRight();
                }
                if (wheel < 0)
                {
                    scroll.LineLeft();
                }
            }
        }
        
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // The search is depth-first: each child is checked, then its subtree, before the next
            // sibling, and the first match in that order is returned. It returns null if obj is
            // null or nothing matches.
            if (obj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                        return (T)child;
                    else
                    {
                        T childOfChild = FindVisualChild<T>(child);
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
            }
            return null;
        }
    }
}
