/*
 * About view that floats one flag image for each language marked as source or target. Each flag is
 * joined by a line to the centre of grid1 and drifts through a chain of short random storyboards.
 * On every rendered frame, GetLines runs for each Border in root. It moves the flag-to-grid1 line
 * kept in dics, and adds, moves or removes flag-to-flag lines kept in ConnectedLines according to
 * their distance. Loaded rebuilds this scene from empty maps and Unloaded tears it down. The other
 * handlers choose logos, the title geometry and the site link by country region and special
 * language.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common;
using Drarinia.Client.Controls.Themes;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Image = System.Windows.Controls.Image;
using Line = System.Windows.Shapes.Line;
using Path = System.Windows.Shapes.Path;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// AboutTELBEZO.xaml 的交互逻辑
    /// </summary>
    public partial class AboutTELBEZO : UserControl
    {
        /// <summary>
        /// One generator is shared by start positions, hop targets and hop durations.
        /// </summary>
        private Random Random = new Random();
        /// <summary>
        /// Lowest left offset, in root units, that LoadUI gives a new flag.
        /// </summary>
        private int minLineLength = 30;
        private int ellMinWidth = 10;
        private int ellMaxWidth = 20;

        /// <summary>
        /// Each flag Border maps to its line to grid1. The keys also serve as the list of flags
        /// that GetLines measures against.
        /// </summary>
        private Dictionary<FrameworkElement, Line> dics = new Dictionary<FrameworkElement, Line>();
        /// <summary>
        /// The key is (flag being updated, other flag), so order matters: A and B can hold two
        /// separate lines, one under (A,B) and one under (B,A).
        /// </summary>
        private Dictionary<(FrameworkElement, FrameworkElement), Line> ConnectedLines = new Dictionary<(FrameworkElement, FrameworkElement), Line>();
        /// <summary>
        /// Two flag centres at this distance or closer are linked by a line.
        /// </summary>
        private double connectLineDistance = 120;
        /// <summary>
        /// A new line keyed (x, Ell) is added only while fewer than this many keys already end in
        /// Ell, so with 3 a flag receives at most 3 incoming lines.
        /// </summary>
        private int allowConnectLineCount = 3;
        private int buildEllipseCount = 2;

        public AboutTELBEZO()
        {
            InitializeComponent();
            // Loading again after an unload rebuilds the flags and lines from scratch.
            this.Loaded += AboutTELBEZO_Loaded;
            this.Unloaded += AboutTELBEZO_Unloaded;
        }

        private void AboutTELBEZO_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing root removes the flags, which stops their hop chains at the next Completed.
            // CompositionTarget.Rendering is a static event, so the handler must be detached or it
            // keeps firing after the view is gone.
            dics.Clear();
            ConnectedLines.Clear();
            this.root.Children.Clear();
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
        }

        private void AboutTELBEZO_Loaded(object sender, RoutedEventArgs e)
        {
            // Line and Ellipse children left from an earlier load are removed and both maps are
            // emptied, so no stale line stays keyed to a flag that no longer exists.
            var delEElement = this.root.Children.Cast<FrameworkElement>().Where(T => T is Ellipse).ToList();

            var delLElement = this.root.Children.Cast<FrameworkElement>().Where(T => T is Line).ToList();
            delLElement.ForEach(T => this.root.Children.Remove(T));
            delEElement.ForEach(T => this.root.Children.Remove(T));
            dics.Clear();
            ConnectedLines.Clear();
            // Flags are built before the per-frame handler is attached, so the first frame already
            // has flags to update.
            LoadUI();
            CompositionTarget.Rendering += CompositionTarget_Rendering;
        }

        /// <summary>
        /// Runs once per rendered frame and keeps every line on the flags' current animated
        /// positions.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // 直线相连
            var ells = this.root.Children.Cast<FrameworkElement>().Where(T => T is Border).ToList();
            var lines = this.root.Children.Cast<FrameworkElement>().Where(T => T is Line).ToList();

            // Every Border in root is treated as a flag, and each pass handles the lines keyed
            // with that flag first.
            foreach (var item in ells)
            {
                GetLines(item as Border);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes the whole host window, not just this view.
            Window.GetWindow(this).Close();
        }

        private void gpath_Loaded(object sender, RoutedEventArgs e)
        {
            // In the China region, sg is shown in place of viewbox. Elsewhere, any special
            // language other than en-US shows gpath in place of PGrid, and en-US keeps PGrid.
            if (CountryBase.CountryRegion == CountryRegion.China)
            {
                this.viewbox.Visibility = Visibility.Collapsed;
                sg.Visibility = Visibility.Visible;
            }
            else
            {
                if (StaticService.CacheService.Current.SepicalLang != "en-US")
                {
                    PGrid.Visibility = Visibility.Collapsed;
                    gpath.Visibility = Visibility.Visible;

                    // The language code is used as a resource key. The same Geometry clips gpath
                    // and draws the yytpath outline. If no Geometry is stored under that key, both
                    // keep their XAML values.
                    if (Resources[StaticService.CacheService.Current.SepicalLang] is Geometry)
                    {
                        gpath.Clip = Resources[StaticService.CacheService.Current.SepicalLang] as Geometry;

                        yytpath.Data = Resources[StaticService.CacheService.Current.SepicalLang] as Geometry;
                    }

                }
                else
                {
                    PGrid.Visibility = Visibility.Visible;
                    gpath.Visibility = Visibility.Collapsed;
                }
            }

        }

        /// <summary>
        /// 加载漂浮国旗
        /// </summary>
        private void LoadUI()
        {
            // Only flags marked as source or target language float, one Border for each.
            var flagsall = StaticService.CacheService.Current.Flags.ToList();
            var flags = flagsall.Where(X => X.IsSourceLang || X.IsTargetLang).ToList();

            for (int i = 0; i < flags.Count; i++)
            {
                // 漂浮的圆随机半径
                var Width = Random.Next(ellMinWidth, ellMaxWidth + 1);

                // 漂浮圆的位置
                var left = Random.Next(minLineLength, (int)(root.ActualWidth - 80));
                var top = Random.Next(100, (int)(root.ActualHeight - 80));

                // 主题颜色
                var themcolor = (Application.Current.Resources.MergedDictionaries?[0]["paletteManager"] as PaletteManager).Pallette.ESMainColor;

                Image im = new Image();
                im.Stretch = Stretch.Fill;
                // The image is loaded from the Common assembly's Flags folder as
                // "<LangCode>_selected.png".
                im.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri($"/Drarinia.Client.Common;component/Images/Flags/{flags[i].LangCode}_selected.png", UriKind.RelativeOrAbsolute));


                // The flag sits at root's top-left and is placed only by the TranslateTransform at
                // Children[0] of its TransformGroup. GetLines and SetMoveAnimation both read that
                // exact child, and the animation property paths target it, so this structure must
                // stay.
                Border ellipse = new Border()
                {
                    Height = 30,
                    Width = 40,
                    RenderTransform = new TransformGroup()
                    {
                        Children = new TransformCollection()
                        {
                            new TranslateTransform()
                            {
                                X = left,
                                Y = top
                            }
                        }
                    },
                    Child = im,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    RenderTransformOrigin = new Point(0.5, 0.5),
                };
                root.Children.Add(ellipse);

                // The line is built at once, so a new flag has its grid1 line before the next
                // frame arrives.
                GetLines(ellipse);

                //设置运动组合动画
                SetMoveAnimation(ellipse);
            }
        }

        private void GetLines(System.Windows.Controls.Border Border)
        {
            // The flag centre is the translate offset plus half the size, for example X 100 and
            // Width 40 give 120.
            var left = ((Border.RenderTransform as TransformGroup).Children[0] as TranslateTransform).X + Border.Width / 2;
            var top = ((Border.RenderTransform as TransformGroup).Children[0] as TranslateTransform).Y + Border.Height / 2;

            // grid1 中心点相对 root 的坐标
            var endLeft = this.grid1.TranslatePoint(new Point(grid1.Width / 2, grid1.Height / 2), root).X;
            // The shared end point is grid1's horizontal centre and a point 20 below its vertical
            // centre, mapped into root coordinates.
            var endTop = this.grid1.TranslatePoint(new Point(this.grid1.Width / 2, this.grid1.Height / 2 + 20), root).Y;

            var themcolor = (Application.Current.Resources.MergedDictionaries?[0]["paletteManager"] as PaletteManager).Pallette.ESMainColor;
            // 保持该圆与 grid1 的连线
            if (dics.Keys.Contains(Border))
            {
                dics[Border].X1 = left;
                dics[Border].X2 = endLeft;
                dics[Border].Y1 = top;
                dics[Border].Y2 = endTop;
            }
            else
            {
                Line line = new Line
                {
                    X1 = left,
                    Y1 = top,
                    X2 = endLeft,
                    Y2 = endTop,
                    Stroke = new SolidColorBrush(themcolor)
                };
                dics.Add(Border, line);
                root.Children.Add(line);
            }

            // Every other flag that already has a grid1 line is checked against this one.
            var eles = dics.Keys.ToList().Where(t => t != Border);
            eles.ToList().ForEach(Ell =>
            {
                var eleleft = ((Ell.RenderTransform as TransformGroup).Children[0] as TranslateTransform).X + Ell.Width / 2;
                var eletop = ((Ell.RenderTransform as TransformGroup).Children[0] as TranslateTransform).Y + Ell.Height / 2;

                // Straight-line distance between centres. For (120,115) and (200,175), dx 80 and
                // dy 60 give 100, which is within 120, so the flags are linked.
                var len = Math.Sqrt((eletop - top) * (eletop - top) + (eleleft - left) * (eleleft - left));
                Line dictLine = new Line();
                // Counts lines already ending at Ell from any flag. (Border, Ell) itself is absent
                // whenever a new line is being considered, so it is never counted.
                var count = ConnectedLines.Keys.ToList().Where(t => t.Item2 == Ell).Count();
                if (len <= connectLineDistance)
                {
                    // 让当前圆和该圆连线
                    if (!ConnectedLines.Keys.Contains((Border, Ell)))
                    {
                        if (count < allowConnectLineCount)
                        {
                            // 保持当前圆和该圆连线
                            dictLine = new Line
                            {
                                X1 = left,
                                Y1 = top,
                                X2 = eleleft,
                                Y2 = eletop,
                                Stroke = new SolidColorBrush(themcolor)
                            };
                            root.Children.Add(dictLine);
                            ConnectedLines.Add((Border, Ell), dictLine);
                        }

                    }
                    else// 更新该直线的坐标
                    {
                        // Both ends are rewritten because both flags move independently.
                        ConnectedLines[(Border, Ell)].X1 = left;
                        ConnectedLines[(Border, Ell)].X2 = eleleft;
                        ConnectedLines[(Border, Ell)].Y1 = top;
                        ConnectedLines[(Border, Ell)].Y2 = eletop;
                    }
                }
                else
                {
                    // Once the pair drifts beyond range, the line leaves root and the map, so it
                    // can be created again if they come back within range.
                    if (ConnectedLines.Keys.Contains((Border, Ell)))
                    {
                        root.Children.Remove(ConnectedLines[(Border, Ell)]);

                        ConnectedLines.Remove((Border, Ell));
                    }
                }
            });
        }

        /// <summary>
        /// 设置漂浮国旗运动动画
        /// </summary>
        private void SetMoveAnimation(Border ellipse)
        {
            var currentLeft = ((ellipse.RenderTransform as TransformGroup).Children[0] as TranslateTransform).X;
            var currentTop = ((ellipse.RenderTransform as TransformGroup).Children[0] as TranslateTransform).Y;
            // The lower bound is drawn from [x-20, x) and the upper bound from [x, x+20), so the
            // lower is always below the upper. Each hop therefore moves at most 20 in either
            // direction. For x 300, bounds of 290 and 305 give a target in [290, 305). Positions
            // are truncated to int first.
            var nextLeft = Random.Next(Random.Next((int)currentLeft - 20, (int)currentLeft), Random.Next((int)currentLeft, (int)currentLeft + 20));
            var nextTop = Random.Next(Random.Next((int)currentTop - 20, (int)currentTop), Random.Next((int)currentTop, (int)currentTop + 20));
            var resultLeft = nextLeft;
            var resultTop = nextTop;
            var movexPath = "(UIElement.RenderTransform).Children[0].(TranslateTransform.X)";
            var moveyPath = "(UIElement.RenderTransform).Children[0].(TranslateTransform.Y)";
            var len = Math.Sqrt(Math.Pow(nextLeft, 2) + Math.Pow(nextTop, 2));
            Storyboard storyboard = new Storyboard();
            int eade = Random.Next(1, 30);
            // X and Y share this duration of 500 to 1499 ms, so both axes finish the hop together.
            // With no easing function set, the key frames interpolate linearly.
            int duration = Random.Next(500, 1500);
            DoubleAnimationUsingKeyFrames moveX = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame to54X = new EasingDoubleKeyFrame(nextLeft, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, duration))) { };
            moveX.KeyFrames.Add(to54X);
            Storyboard.SetTargetProperty(moveX, new PropertyPath(movexPath));
            Storyboard.SetTarget(moveX, ellipse);
            storyboard.Children.Add(moveX);

            DoubleAnimationUsingKeyFrames moveY = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame to54Y = new EasingDoubleKeyFrame(nextTop, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, duration)))
            { };
            moveY.KeyFrames.Add(to54Y);
            Storyboard.SetTargetProperty(moveY, new PropertyPath(moveyPath));
            Storyboard.SetTarget(moveY, ellipse);
            storyboard.Children.Add(moveY);
            // Each finished hop starts another, so the flag keeps moving for as long as it
            // stays in root.
            storyboard.Completed += (sender, e) =>
            {
                if (root.Children.Contains(ellipse))
                {
                    SetMoveAnimation(ellipse);
                }
            };

            // The default HoldEnd fill keeps the flag at its end point, and reading
            // TranslateTransform.X returns that animated value. This lets the next hop and
            // GetLines start from where the flag actually is.
            storyboard.Begin(ellipse);
        }

        private void site_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The country region decides which site is opened.
            if (CountryBase.CountryRegion == CountryRegion.China)
            {
                Process.Start("http://www.cn-site.example");
            }
            else
            {
                Process.Start("http://www.intl-site.example");
            }
        }

        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void krlogo_Loaded(object sender, RoutedEventArgs e)
        {
            // krlogo shows only in the China region; cnlogo below does the reverse.
            if (CountryBase.CountryRegion == CountryRegion.China)
            {
                (sender as FrameworkElement).Visibility = Visibility.Visible;
            }
            else
            {
                (sender as FrameworkElement).Visibility = Visibility.Collapsed;
            }
        }

        private void cnlogo_Loaded(object sender, RoutedEventArgs e)
        {
            if (CountryBase.CountryRegion == CountryRegion.China)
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
