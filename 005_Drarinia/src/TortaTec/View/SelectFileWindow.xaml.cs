/*
 * Code-behind for a file picker. The constructor creates a FileViewModel as the data context and
 * one PathModel that both the window and the view model hold, so tree selection, double-clicking a
 * folder in the list and the parent button all navigate by writing that one object's Path. Drag
 * handlers on the canvas over the list draw a dashed, animated rubber-band rectangle from the
 * press point to the cursor, and select each list item whose bounds it crosses. A window-wide
 * preview mouse-up hides the band. The isdoubleclick flag, set by list_MouseDown, keeps the band
 * handlers idle while a double-click is in effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using TortaTec.Common;
using TortaTec.Model;
using TortaTec.ViewModel;

namespace TortaTec.View
{
    /// <summary>
    /// SelectFileWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SelectFileWindow : Window
    {
        /// <summary>
        /// Anchor corner of the rubber band in listMenu coordinates, recorded on each press.
        /// </summary>
        System.Windows.Point location;
        private bool onlyoffice = false;
        /// <summary>
        /// The only band shape. It is created on the first drag and never set back to null. On
        /// release it is only hidden, so later drags resize the same rectangle under the storyboard
        /// already started for it.
        /// </summary>
        Rectangle rect = null;
        /// <summary>
        /// Set by a left double-click on a selected ListBoxItem and cleared by any press that is
        /// not a left double-click; while set, the press, move and release handlers leave the band
        /// alone.
        /// </summary>
        private bool isdoubleclick = false;
        public PathModel Model { get; set; }

        public FileViewModel FileViewModel { get; set; }
        public SelectFileWindow(bool _onlyoffice=false)
        {
            InitializeComponent();

            FileViewModel = new FileViewModel(_onlyoffice);

            this.DataContext = FileViewModel;

            this.onlyoffice = _onlyoffice;
            // The same PathModel instance is given to the view model next, so Model and
            // FileViewModel.Model are one object and a Path set through either is seen by both.
            Model = new PathModel(this,onlyoffice);
            this.FileViewModel.Model = Model;

            ResultOfficeFiles = new List<BrowserModel>();

            // A preview (tunnelling) handler on the window runs before child controls see the
            // release, so a child that handles MouseUp cannot keep the band visible.
            this.PreviewMouseUp += MainWindow_PreviewMouseUp;
        }
        #region 属性

        public List<BrowserModel> ResultModelS
        {
            get { return (List<BrowserModel>)GetValue(ResultModelSProperty); }

            set { SetValue(ResultModelSProperty, value); }
        }
        public static readonly DependencyProperty ResultModelSProperty =
            DependencyProperty.Register("ResultModelS", typeof(List<BrowserModel>), typeof(SelectFileWindow), new PropertyMetadata(null));



        #endregion

        public List<BrowserModel> ResultOfficeFiles
        {
            get { return (List<BrowserModel>)GetValue(ResultOfficeFilesProperty); }

            set { SetValue(ResultOfficeFilesProperty, value); }
        }
        public static readonly DependencyProperty ResultOfficeFilesProperty =
         DependencyProperty.Register("ResultOfficeFiles", typeof(List<BrowserModel>), typeof(SelectFileWindow), new PropertyMetadata(null));

        private void MainWindow_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release whose source is a ListBox or a GridSplitter keeps the band as it is; any
            // other source hides it.
            if (e.Source is ListBox || e.Source as GridSplitter != null)
            {
                return;
            }
            CanvasMouseUp();
        }

        public void ClearCache()
        {
            FileToIconConverter fic = this.Resources["fic"] as FileToIconConverter;
            fic.ClearInstanceCache();
        }

        #region canvas
        private void list_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.location = e.GetPosition(this.listMenu);
            // A left double-click on a selected item navigates only when its FullName is an
            // existing directory, and only then is the event marked handled; double-clicking a
            // file just sets the flag.
            if (e.ClickCount == 2 && e.LeftButton == MouseButtonState.Pressed)
            {
                if (listMenu.SelectedValue is ListBoxItem)
                {
                    isdoubleclick = true;
                    BrowserModel bm = (listMenu.SelectedValue as ListBoxItem).DataContext as BrowserModel;
                    if (Directory.Exists(bm.FullName))
                    {
                        FileViewModel.Model.Path = Model.Path = bm.FullName;
                        e.Handled = true;
                    }
                }
            }
            else
            {
                isdoubleclick = false;
            }
        }

        /// <summary>
        /// 画框正式开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void canvas_LeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (isdoubleclick)
            {
                return;
            }

            location = e.GetPosition(listMenu);
        }

        /// <summary>
        /// 结束，松手
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void canvas_LeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            CanvasMouseUp();
        }


        public void CanvasMouseUp()
        {
            if (isdoubleclick)
            {
                return;
            }
            // The band is hidden, not removed, so the shape and its animation are reused on the
            // next drag.
            if (rect != null)
            {
                rect.Visibility = Visibility.Hidden;
            }
            
        }

        /// <summary>
        /// 鼠标滑动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (isdoubleclick)
            {
                return;
            }
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            // Moving above or to the left of the list's origin ends the band; past the right or
            // bottom edge it keeps growing.
            if (Mouse.GetPosition(this.listMenu).X <0 || Mouse.GetPosition(this.listMenu).Y < 0)
            {
                CanvasMouseUp();
                return;
            }
            System.Windows.Point position = e.GetPosition(this.listMenu);

            // rect is null only before the first drag, so the shape and its storyboard are created
            // once per window.
            if (position != location && rect == null)
            {//说明开始画框，标点重合则为单击不做处理
                rect = new Rectangle()
                {//为框框添加样式
                    Stroke = Brushes.Green,
                    StrokeThickness = 2,
                    Fill = Brushes.Transparent,
                    RadiusX = 5,  //圆边半径
                    RadiusY = 5,
                    StrokeDashArray = new DoubleCollection(new double[] { 5, 2, 1, 2 })
                };
                //为了动感一些在此添加动画
                canvas.Children.Add(rect);
                GetRetSb();
            }
            if (rect == null)
                return;
            // Example: anchor (40, 30) and cursor (10, 90) give width 30 and height 60 with the
            // top-left at (10, 30), so a drag in any direction yields a non-negative size.
            rect.Width = Math.Abs(position.X - location.X);//计算框框宽度
            rect.Height = Math.Abs(position.Y - location.Y);//计算框框高度
            //设置框框在画板中的位置
            Canvas.SetLeft(rect, Math.Min(position.X, location.X));
            Canvas.SetTop(rect, Math.Min(position.Y, location.Y));
            rect.Visibility = Visibility.Visible;
            // Maps the band into list coordinates; ActualWidth and ActualHeight come from the last
            // layout pass, not from the size just assigned.
            Point p = rect.TranslatePoint(new Point(0, 0), listMenu);
            Rect rcFromBounds = new Rect(p.X, p.Y, rect.ActualWidth, rect.ActualHeight);
            //遍历列表中的项，与虚线矩形框相交的设为选中，否则取消选中
            foreach (ListBoxItem item in listMenu.Items)
            {
                // Every entry in Items must be a ListBoxItem whose DataContext is a BrowserModel;
                // the hit box uses the model's Width and Height rather than the rendered size.
                Point np = item.TranslatePoint(new Point(0, 0), listMenu);
                Rect rcIn = new Rect(np.X, np.Y, (item.DataContext as BrowserModel).Width, (item.DataContext as BrowserModel).Height);
                // Crossing items are selected and all others deselected on every move, with
                // ListBoxItem.IsSelected and BrowserModel.IsSelected set to the same value so view
                // and model agree.
                if (rcIn.IntersectsWith(rcFromBounds))
                {
                    BrowserModel model = (listMenu.Items[listMenu.Items.IndexOf(item)] as ListBoxItem).DataContext as BrowserModel;
                    (listMenu.Items[listMenu.Items.IndexOf(item)] as ListBoxItem).IsSelected = model.IsSelected = true;
                }
                else
                {
                    BrowserModel model = (listMenu.Items[listMenu.Items.IndexOf(item)] as ListBoxItem).DataContext as BrowserModel;
                    (listMenu.Items[listMenu.Items.IndexOf(item)] as ListBoxItem).IsSelected = model.IsSelected = false;


                }

            }
        }
        private void Rect_Loaded(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("!");
        }

        private void GetRetSb()
        {//实例化虚线框线的动画
            Storyboard sb = new Storyboard();
            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            // The dash pattern sums to 10 units, so an offset of 3 * 10 is three whole patterns;
            // each one-second loop ends where the next starts, so the restart does not show.
            animation.KeyFrames.Add(new EasingDoubleKeyFrame { KeyTime = new TimeSpan(0, 0, 1), Value = 3 * 10 });
            Storyboard.SetTargetProperty(animation, new PropertyPath("(Shape.StrokeDashOffset)"));
            Storyboard.SetTarget(animation, rect);
            sb.Children.Add(animation);
            //设置永久循环
            sb.RepeatBehavior = RepeatBehavior.Forever;
            sb.Begin(this);
        }


        #endregion
        /// <summary>
        /// 树选中，路径跟着变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The selected tree item must be a BrowserModel. ModelType is set before Path, and the
            // Computer entry, whose FullName is null, gets a fixed label as its path.
            BrowserModel bm = (sender as TreeView).SelectedItem as BrowserModel;

            string path = bm.FullName;
            Model.ModelType = bm.Type;
            if (Model.ModelType == FolderBrowserModelType.Computer)
            {
                Model.Path = "计算机";
            }
            else
            {
                Model.Path = path;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Goes up one level. Model.Path must have a parent, since Directory.GetParent returns
            // null at a root such as "C:\".
            this.FileViewModel.Model.Path = Model.Path = Directory.GetParent(Model.Path).FullName;
        }
    }
}
