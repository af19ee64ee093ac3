/*
 * Builds WPF storyboards and path geometries that animate an element's width, scale or position.
 * The keyframe builders target Width or the first child of a TransformGroup render transform. The
 * path builders turn element positions into Bezier or line segments. The static Tmp point links
 * the three GetBtnAni path methods: each starts its figure at Tmp and then stores its end point
 * there, so successive calls build on each other and their order matters. The matrix and translate
 * storyboards find their transform by a name registered in a fresh NameScope on the element, so
 * they must be begun with that element as the containing object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Drarinia.Client.Controls.AnimationHelper
{
    public class AnimationHelper
    {
        /// <summary>
        /// Running end point shared by GetBtnAniPath, GetBtnAniLinePath and GetBtnAniLinePathPoint:
        /// each uses it as its start point and overwrites it with its end point. It starts at (0,0)
        /// and is static, so it is shared by every element rather than kept per element.
        /// </summary>
        private static Point Tmp;
        /// <summary>
        /// Assigned on every CaculatePathAniPoint call; the method reads this element's screen
        /// position and size from it.
        /// </summary>
        private static FrameworkElement currentelement;

        #region Method


        /// <summary>
        /// Snapshot compared in CaculatePathAniPoint: when all four values equal the element's
        /// current screen position and size, no storyboard is built. Null skips the comparison.
        /// </summary>
        public static PointCls rec;

        //找到窗体中的所有声明的动画执行体，然后执行
        public static void HandleForeverStoryBoard(FrameworkElement FR)
        {
            // Reads only entries of this element's Resources whose value is a Storyboard, and
            // keeps those with RepeatBehavior.Forever; storyboards with a finite repeat are left
            // alone.
            var SBs = FR.Resources.Cast<DictionaryEntry>().ToList().Where(T=>T.Value is Storyboard).ToList().Select(SB => { return SB.Value as Storyboard; }).Where(sb => sb.RepeatBehavior == RepeatBehavior.Forever)
                .ToList();
            // The cache service's IsZero flag is read at call time: when it is set, every
            // collected storyboard is stopped; otherwise each is begun, and Begin restarts one
            // that is already running.
            if (Service.StaticService.CacheService.Current.IsZero)
            {
                SBs.ToList().ForEach(SB => SB.Stop());
            }
            else
            {
                SBs.ToList().ForEach(SB => SB.Begin());
            }
        }



        /// <summary>
        /// 展开动画
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Storyboard ExpandStoryboard(FrameworkElement target, double value)
        {
            Storyboard Storyboard = new Storyboard();
            DoubleAnimationUsingKeyFrames DoubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            // A single easing keyframe with no easing function interpolates linearly from the
            // current Width to value, reaching it at KeyTimeD1.
            EasingDoubleKeyFrame KeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = Themes.TimeSpanManager.TimeManger.Unit.KeyTimeD1,
                Value = value
            };
            DoubleAnimationUsingKeyFrames.KeyFrames.Add(KeyFrame);
            Storyboard.Children.Add(DoubleAnimationUsingKeyFrames);
            Storyboard.SetTargetProperty(DoubleAnimationUsingKeyFrames, new PropertyPath($"(FrameworkElement.Width)"));
            Storyboard.SetTarget(DoubleAnimationUsingKeyFrames, target);
            return Storyboard;
        }

        public static Storyboard ExpandScaleStoryboard(FrameworkElement target, double value)
        {
            Storyboard Storyboard = new Storyboard();
            DoubleAnimationUsingKeyFrames DoubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            double s = 50;
            // The key time ends up as zero, so ScaleX jumps straight to value when the storyboard
            // begins.
            s = 00;
            EasingDoubleKeyFrame KeyFrame = new EasingDoubleKeyFrame
            {
                KeyTime = TimeSpan.FromMilliseconds(s),
                Value = value
            };
            DoubleAnimationUsingKeyFrames.KeyFrames.Add(KeyFrame);
            Storyboard.Children.Add(DoubleAnimationUsingKeyFrames);

            // Requires RenderTransform to be a TransformGroup whose first child is a
            // ScaleTransform; otherwise the path cannot be resolved when the storyboard begins.
            Storyboard.SetTargetProperty(DoubleAnimationUsingKeyFrames, new PropertyPath($"(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
            Storyboard.SetTarget(DoubleAnimationUsingKeyFrames, target);
            // A new Completed handler is attached to each storyboard built here, and it clears the
            // shared ExpandLang flag once the scale change finishes.
            Storyboard.Completed += SB_Completed;
            return Storyboard;
        }

        private static void SB_Completed(object sender, EventArgs e)
        {
            Service.StaticService.CacheService.Current.ExpandLang = false;
        }

        /// <summary>
        /// 多个元素执行展开动画
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Storyboard ExpandMutilStoryboard(FrameworkElement[] targets, double value)
        {
            Storyboard SB = new Storyboard();
            // Adds one Width animation per target to a single storyboard, so all the targets
            // change together. An empty array gives a storyboard with no children.
            targets.ToList().ForEach(target =>
            {
                // IsZero is read once per target while the storyboard is built, not when it runs.
                // When it is set, the key time is 5 ms, which is almost instant; otherwise it is
                // KeyTimeD1.
                if (Service.StaticService.CacheService.Current.IsZero)
                {
                    DoubleAnimationUsingKeyFrames DAUKF = new DoubleAnimationUsingKeyFrames();
                    EasingDoubleKeyFrame KeyFrame = new EasingDoubleKeyFrame
                    {
                        KeyTime = TimeSpan.FromMilliseconds(5),
                        Value = value
                    };
                    DAUKF.KeyFrames.Add(KeyFrame);
                    SB.Children.Add(DAUKF);
                    Storyboard.SetTargetProperty(DAUKF, new PropertyPath($"(FrameworkElement.Width)"));
                    Storyboard.SetTarget(DAUKF, target);
                }
                else
                {
                    DoubleAnimationUsingKeyFrames DAUKF = new DoubleAnimationUsingKeyFrames();
                    EasingDoubleKeyFrame KeyFrame = new EasingDoubleKeyFrame
                    {
                        KeyTime = Themes.TimeSpanManager.TimeManger.Unit.KeyTimeD1,
                        Value = value
                    };
                    DAUKF.KeyFrames.Add(KeyFrame);
                    SB.Children.Add(DAUKF);
                    Storyboard.SetTargetProperty(DAUKF, new PropertyPath($"(FrameworkElement.Width)"));
                    Storyboard.SetTarget(DAUKF, target);
                }

            });
            return SB;

        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// Adds the frames in the order given, targets the new animation at propertyPath on target
        /// and appends it to the storyboard. It returns the animation so the caller can adjust it
        /// further.
        /// </summary>
        private DoubleAnimationUsingKeyFrames BuildDouleKeyFrames(Storyboard Storyboard, FrameworkElement target, PropertyPath propertyPath, params EasingDoubleKeyFrame[] frames)
        {
            DoubleAnimationUsingKeyFrames DoubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            frames.ToList().ForEach(frame =>
            {
                DoubleAnimationUsingKeyFrames.KeyFrames.Add(frame);
            });
            Storyboard.SetTargetProperty(DoubleAnimationUsingKeyFrames, propertyPath);
            Storyboard.SetTarget(DoubleAnimationUsingKeyFrames, target);
            Storyboard.Children.Add(DoubleAnimationUsingKeyFrames);
            return DoubleAnimationUsingKeyFrames;
        }

        /// <summary>
        /// time is in seconds; the default of 0.3 gives a 300 ms key time.
        /// </summary>
        private EasingDoubleKeyFrame BuildKeyFrame(double value, double time = 0.3)
        {
            return new EasingDoubleKeyFrame()
            {
                Value = value,
                KeyTime = TimeSpan.FromSeconds(time)
            };
        }
        #endregion


        /// <summary>
        /// Each entry must read "value,seconds", for example "120,0.3" gives a frame reaching 120
        /// at 0.3 s; a missing comma throws IndexOutOfRangeException and non-numbers throw
        /// FormatException. Parsing uses the invariant culture.
        /// </summary>
        public static DoubleAnimationUsingKeyFrames BuildDoubleAnimationUsingKeyFrames(string PropertyPath, UIElement target, List<string> KeyValues)
        {


            DoubleAnimationUsingKeyFrames DoubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            // Each entry is split twice and only the first two fields are read, so "120,0.3,9"
            // still gives value 120 at 0.3 s.
            var Cls = KeyValues.Select(T => new
            {
                value = double.Parse(T.Split(',')[0], CultureInfo.InvariantCulture),
                time = double.Parse(T.Split(',')[1], CultureInfo.InvariantCulture)
            }).ToList();
            Cls.ForEach(value =>
            {
                EasingDoubleKeyFrame KeyFrame = new EasingDoubleKeyFrame
                {
                    KeyTime = TimeSpan.FromSeconds(value.time),
                    Value = value.value
                };
                DoubleAnimationUsingKeyFrames.KeyFrames.Add(KeyFrame);
            });
            // The animation is targeted but not added to any storyboard, so the caller must add it
            // to a Storyboard's Children. An empty KeyValues list gives an animation with no
            // frames.
            Storyboard.SetTargetProperty(DoubleAnimationUsingKeyFrames, new PropertyPath(PropertyPath));
            Storyboard.SetTarget(DoubleAnimationUsingKeyFrames, target);

            return DoubleAnimationUsingKeyFrames;
        }

        /// <summary>
        /// Only BottomLeft and TopRight change behaviour, and only in GetBtnAniPath; every other
        /// value uses the plain difference vector.
        /// </summary>
        public enum LocationType
        {
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight,
            Center,

        }

        public static PathGeometry GetBtnAniPath(FrameworkElement sourceElelment, FrameworkElement targetElement, LocationType LocationType = LocationType.BottomRight)
        {

            //这两个寻找相对位置
            //相对位置比较稳定的,使用旋转角度能够算出相对位置的
            Point startPoint = sourceElelment.TranslatePoint(new Point(0, 0), sourceElelment);
            // Gives the target's top-left corner in the source's coordinate space. startPoint is
            // the source's own origin translated into itself, which is (0,0), so temp equals
            // endPoint. Both elements must share a visual tree for TranslatePoint to succeed.
            Point endPoint = targetElement.TranslatePoint(new Point(0, 0), sourceElelment);
            Vector temp = endPoint - startPoint;

            // BottomLeft keeps only the vertical offset. For example, endPoint (100,40) gives temp
            // (0,40), because startPoint.X is 0.
            if (LocationType == LocationType.BottomLeft)
            {
                temp.X = startPoint.X;
                temp.Y = endPoint.Y - startPoint.Y;

            }
            // TopRight keeps only the horizontal offset: endPoint (100,40) gives temp (100,0).
            if (LocationType == LocationType.TopRight)
            {
                temp.X = endPoint.X - startPoint.X;
                temp.Y = startPoint.Y;
            }

            PathGeometry pathGeometry = new PathGeometry();
            PathFigure figure = new PathFigure()
            {
                Segments = new PathSegmentCollection()
            };
            PathFigure PathFigure = figure;
            PathFigure.StartPoint = Tmp;

            Point point1 = new Point(0, 0);
            // The first control point sits at the origin and the second halfway along temp. With
            // temp (100,40) and Tmp (0,0), the curve runs from (0,0) with controls (0,0) and
            // (50,20) to (100,40).
            Point point2 = new Point(temp.X / 2, temp.Y / 2);
            // The end point is shifted by Tmp, so the coordinates of the path pile up across calls
            // instead of resetting.
            Point point3 = new Point(endPoint.X + Tmp.X, endPoint.Y + Tmp.Y);
            figure.Segments.Add(new BezierSegment() { Point1 = point1, Point2 = point2, Point3 = point3 });
            // Stored so that the next path method called starts where this one ended.
            Tmp = new Point(point3.X, point3.Y);
            pathGeometry.Figures.Add(figure);
            return pathGeometry;
        }

        /// <summary>
        /// 获取直线移动的路径
        /// </summary>
        /// <param name="sourceElelment"></param>
        /// <param name="targetElement"></param>
        /// <param name="LocationType"></param>
        /// <returns></returns>
        public static PathGeometry GetBtnAniLinePath(FrameworkElement sourceElelment, FrameworkElement targetElement, LocationType LocationType = LocationType.BottomRight)
        {

            //这两个寻找相对位置
            //相对位置比较稳定的,使用旋转角度能够算出相对位置的
            Point startPoint = sourceElelment.TranslatePoint(new Point(0, 0), sourceElelment);
            Point endPoint = targetElement.TranslatePoint(new Point(0, 0), sourceElelment);
            // This is the only place in this class that writes isMoved, and it always sets it to
            // false.
            isMoved = false;
            Vector temp = endPoint - startPoint;

            PathGeometry pathGeometry = new PathGeometry();
            PathFigure figure = new PathFigure()
            {
                Segments = new PathSegmentCollection()
            };
            PathFigure PathFigure = figure;
            PathFigure.StartPoint = Tmp;

            Point point1 = new Point(0, 0);
            Point point2 = new Point(temp.X / 2, temp.Y / 2);
            Point point3 = new Point(endPoint.X + Tmp.X, endPoint.Y + Tmp.Y);
            // A straight segment from Tmp to endPoint plus Tmp. For example, Tmp (100,40) and a
            // target at (30,-10) relative to the source give a line from (100,40) to (130,30).
            figure.Segments.Add(new LineSegment() { Point = point3 });
            Tmp = new Point(point3.X, point3.Y);
            pathGeometry.Figures.Add(figure);
            return pathGeometry;
        }


        public static bool isMoved = false;
        //计算一次矩阵转化的路径
        public static Storyboard CaculatePathAni(FrameworkElement element, FrameworkElement target, LocationType LocationType = LocationType.BottomRight, double time = 0.2)
        {
            double dtime = time;
            // Puts the transform origin at the element's centre before the matrix animation is
            // attached.
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            MatrixTransform matrix = new MatrixTransform();
            // Replaces the new MatrixTransform from the line above with the element's own
            // transform. RenderTransform must be a TransformGroup with at least five children, the
            // fifth being a MatrixTransform; otherwise this line throws.
            matrix = (((element.RenderTransform as TransformGroup).Children[4] as MatrixTransform));
            // A fresh NameScope on every call means "matrix" can be registered again without WPF's
            // duplicate-name error. It also discards any scope set earlier on the element,
            // including the one GetToTargetElementPath creates.
            NameScope.SetNameScope(element, new NameScope());
            element.RegisterName("matrix", matrix);
            MatrixAnimationUsingPath matrixAnimation = new MatrixAnimationUsingPath();
            matrixAnimation.PathGeometry = GetBtnAniLinePath(element, target, LocationType);
            if (matrixAnimation.PathGeometry == null)
            {
                Lib.Log.Log.Info("matrixAnimation.PathGeometry ==null1", null);
                return null;
            }
            // time is in seconds, with a default of 0.2. The path's coordinates are applied to the
            // matrix offset, so the element moves by the path's values rather than to them.
            matrixAnimation.Duration = new Duration(TimeSpan.FromSeconds(dtime));
            matrixAnimation.AutoReverse = false;
            Storyboard story = new Storyboard();
            story.Children.Add(matrixAnimation);
            // Resolved by name, so the storyboard must be begun with the element as the containing
            // object, for example story.Begin(element).
            Storyboard.SetTargetName(matrixAnimation, "matrix");
            Storyboard.SetTargetProperty(matrixAnimation, new PropertyPath(MatrixTransform.MatrixProperty));
            return story;
        }

        public static Storyboard GetToTargetElementPath(FrameworkElement sourceElement, FrameworkElement targetElement, FrameworkElement fullElement)
        {
            // Both half-size points are centres, so fromPoint and toPoint are the two element
            // centres expressed in fullElement's coordinates.
            Point ForSetPoint = new Point(sourceElement.ActualWidth / 2, sourceElement.ActualHeight / 2);
            Point ToSetPoint = new Point(targetElement.ActualWidth / 2, targetElement.ActualHeight / 2);
            Point fromPoint = sourceElement.TranslatePoint(ForSetPoint, fullElement);//绝对获取一个点在父级画布的位置，所有都要将原点设置为0,0
            Point toPoint = targetElement.TranslatePoint(ToSetPoint, fullElement);

            fromPoint = new Point(-fromPoint.X, fromPoint.Y);//把坐标体系变为笛卡尔坐标系统
            toPoint = new Point(-toPoint.X, toPoint.Y);


            (double K, double b) line = GetLineEquation(fromPoint, toPoint);//获取两点之间的直线方程
            string str = string.Format("y={0}x+{1}", line.K, line.b);


            (double K, double b) L1 = GetLineEquation(toPoint, fromPoint);//获取两点之间的直线方程
            string L1str = string.Format("y={0}x+{1}", L1.K, L1.b);//L1的垂直直线方程

            // line.K of 0 gives an infinite perpendicular slope, and equal X values make
            // GetLineEquation divide by zero.
            double K1 = (-1) / line.K;//垂直直线的斜率
            double b1 = fromPoint.Y - K1 * fromPoint.X;//垂直直线的偏移量
            string line_str2 = string.Format("y={0}x+{1}", K1, b1);

            // Same perpendicular slope as K1, but the line passes through the target's centre.
            double K0 = (-1) / line.K;//垂直直线的斜率
            double b0 = toPoint.Y - K0 * toPoint.X;//垂直直线的偏移量
            string line_str3 = string.Format("y={0}x+{1}", K0, b0);


            (Point p1, Point p2) p1 = GetPointsOnLineAtDistance(K1, b1, (sourceElement.ActualWidth / 2), fromPoint);//平行直线带入与圆进行求交，生成两个交点
            (Point p1, Point p2) p3 = GetPointsOnLineAtDistance(K0, b0, (targetElement.ActualWidth / 2), toPoint);//平行直线带入与圆求交


            // Averaging the pair cancels the ± offsets and undoes the sign flip on X. For example,
            // a negated centre of (-120,50) comes back as (120,50), the centre in fullElement
            // coordinates.
            fromPoint = new Point((p1.p1.X + p1.p2.X) / 2, (p1.p1.Y + p1.p2.Y) / 2);//平行直线的rec的位置
            toPoint = new Point((p3.p1.X + p3.p2.X) / 2, (p3.p1.Y + p3.p2.Y) / 2);//平行宣传的rec位置
            // Subtracting half the source's size turns its centre into its top-left corner.
            Point _fromPoint = new Point()
            {
                X = fromPoint.X - (sourceElement.ActualWidth / 2),
                Y = fromPoint.Y - (sourceElement.ActualHeight / 2)
            };

            // The end point also subtracts the source's half size, not the target's, so the path
            // ends where the source's centre sits on the target's centre. The path values are
            // applied directly as TranslateTransform X and Y.
            PathGeometry pathGeometry = CreateLineGeometry(_fromPoint, new Point()
            {
                X = toPoint.X - (sourceElement.ActualWidth / 2),
                Y = toPoint.Y - (sourceElement.ActualHeight / 2)
            }, Brushes.Red);//这样画的路径就是一条平行移动的路径了,最后当移动到目标位置的时候就是一种旋转到平行的旋转角度了

            // Takes the first TranslateTransform in the group. RenderTransform must be a
            // TransformGroup for this cast to work.
            TranslateTransform TranslateTransform = (sourceElement.RenderTransform as TransformGroup).Children.FirstOrDefault(T => T is TranslateTransform) as TranslateTransform;//获取当前元素的位移transform


            NameScope.SetNameScope(sourceElement, new NameScope());
            sourceElement.RegisterName("translate", TranslateTransform);//注册路径动画需要对象


            // The X and Y animations share one geometry and the KeyTimeD5 duration, so together
            // they move the translate along the same line at the same pace.
            DoubleAnimationUsingPath doubleAnimationUsingPathX = new DoubleAnimationUsingPath();
            doubleAnimationUsingPathX.PathGeometry = pathGeometry;
            doubleAnimationUsingPathX.Source = PathAnimationSource.X;
            doubleAnimationUsingPathX.Duration = new Duration(Themes.TimeSpanManager.TimeManger.Unit.KeyTimeD5.TimeSpan);

            DoubleAnimationUsingPath doubleAnimationUsingPathY = new DoubleAnimationUsingPath();
            doubleAnimationUsingPathY.PathGeometry = pathGeometry;
            doubleAnimationUsingPathY.Source = PathAnimationSource.Y;
            doubleAnimationUsingPathY.Duration = doubleAnimationUsingPathX.Duration;




            Storyboard story = new Storyboard();
            story.Children.Add(doubleAnimationUsingPathX);
            story.Children.Add(doubleAnimationUsingPathY);


            // Both animations find the transform by name, so the storyboard must be begun with
            // sourceElement as the containing object.
            Storyboard.SetTargetName(doubleAnimationUsingPathX, "translate");
            Storyboard.SetTargetName(doubleAnimationUsingPathY, "translate");

            Storyboard.SetTargetProperty(doubleAnimationUsingPathX, new PropertyPath(TranslateTransform.XProperty));
            Storyboard.SetTargetProperty(doubleAnimationUsingPathY, new PropertyPath(TranslateTransform.YProperty));

            return story;
        }

        /// <summary>
        /// Guards the body of CaculatePathAniPoint, including the read and update of Tmp through
        /// GetBtnAniLinePathPoint.
        /// </summary>
        private static object lockobj = new object();


        public static Storyboard CaculatePathAniPoint(FrameworkElement element, double offset, MoveDirection MoveDirection = MoveDirection.Left, double time = 0.2)
        {
            currentelement = element;
            lock (lockobj)
            {
                double dtime = time;
                element.RenderTransformOrigin = new Point(0.5, 0.5);
                MatrixTransform matrix = new MatrixTransform();
                matrix = (((element.RenderTransform as TransformGroup).Children[4] as MatrixTransform));
                NameScope.SetNameScope(element, new NameScope());
                element.RegisterName("matrix", matrix);
                MatrixAnimationUsingPath matrixAnimation = new MatrixAnimationUsingPath();

                // PointToScreen needs the element to be connected to a PresentationSource, such as
                // a shown window; otherwise it throws.
                var pos = currentelement.PointToScreen(new Point(0, 0));
                PointCls point = new PointCls()
                {
                    X = pos.X,
                    Y = pos.Y,
                    W = currentelement.ActualWidth,
                    H = currentelement.ActualHeight

                };

                if (rec != null)
                {
                    // Exact double equality on all four values: the slightest change in position
                    // or size lets a new storyboard be built. On a match, null is returned, so
                    // callers must handle null.
                    if ((point.X == rec.X) && (point.Y == rec.Y) && (point.W == rec.W) && (point.H == rec.H))
                    {
                        Lib.Log.Log.Info("rec!=null ->true", null);
                        return null;
                    }
                }
                // Builds a line moved offset units in MoveDirection, continuing from the shared
                // Tmp point.
                matrixAnimation.PathGeometry = GetBtnAniLinePathPoint(element, offset, MoveDirection);
                if (matrixAnimation.PathGeometry == null)
                {
                    Lib.Log.Log.Info("matrixAnimation.PathGeometry ==null2", null);
                    return null;
                }
                matrixAnimation.Duration = new Duration(TimeSpan.FromSeconds(dtime));
                matrixAnimation.AutoReverse = false;
                Storyboard story = new Storyboard();
                story.Children.Add(matrixAnimation);
                Storyboard.SetTargetName(matrixAnimation, "matrix");
                Storyboard.SetTargetProperty(matrixAnimation, new PropertyPath(MatrixTransform.MatrixProperty));
                return story;
            }
        }
        private static void Story_Completed(object sender, EventArgs e)
        {

        }
        public static PathGeometry GetBtnAniLinePathPoint(FrameworkElement sourceElelment, double offset0, MoveDirection MoveDirection = MoveDirection.Left)
        {

            //这两个寻找相对位置
            //相对位置比较稳定的,使用旋转角度能够算出相对位置的
            Point startPoint = sourceElelment.TranslatePoint(new Point(0, 0), sourceElelment);
            double offsetX = 00;
            double offsetY = 00;
            // Turns the distance and direction into a vector. For example, offset 30 with Left
            // gives (-30,0).
            Point _offset = GetPoint(offset0, MoveDirection, offsetX, offsetY);
            // Translating a point into the same element leaves it unchanged. With Tmp at (10,0)
            // and offset (-30,0), the line runs from (10,0) to (-20,0), and Tmp becomes (-20,0).
            Point endPoint = sourceElelment.TranslatePoint(_offset, sourceElelment);


            PathGeometry pathGeometry = new PathGeometry();
            PathFigure figure = new PathFigure()
            {
                Segments = new PathSegmentCollection()
            };
            PathFigure PathFigure = figure;
            PathFigure.StartPoint = Tmp;

            Point point1 = new Point(0, 0);
            Point point3 = new Point(endPoint.X + Tmp.X, endPoint.Y + Tmp.Y);
            figure.Segments.Add(new LineSegment() { Point = point3 });
            Tmp = new Point(point3.X, point3.Y);
            pathGeometry.Figures.Add(figure);
            return pathGeometry;
        }
        /// <summary>
        /// Sets only one axis, based on the direction. The offsetX and offsetY arguments are the
        /// starting values of the axis left alone, and they are returned unchanged when no branch
        /// matches.
        /// </summary>
        private static Point GetPoint(double offset0, MoveDirection MoveDirection, double offsetX, double offsetY)
        {
            if (MoveDirection == MoveDirection.Left)
            {
                offsetX = -offset0;

            }
            if (MoveDirection == MoveDirection.Right)
            {
                offsetX = offset0;
            }
            if (MoveDirection == MoveDirection.Up)
            {
                offsetY = -offset0;
            }
            if (MoveDirection == MoveDirection.Down)
            {
                offsetY = offset0;
            }


            return new Point(offsetX, offsetY);
        }


        #region PointCls记录状态

        /// <summary>
        /// Snapshot of an element's screen X and Y plus its ActualWidth and ActualHeight, used for
        /// the comparison with rec.
        /// </summary>
        public class PointCls
        {
            public double X { get; set; }
            public double Y { get; set; }
            public double W { get; set; }
            public double H { get; set; }
        }
        #endregion

        #region 相关方法

        /// <summary>
        /// Slope is dy/dx and the intercept is y1 - slope·x1. For example, (0,1) and (2,5) give K 2
        /// and b 1. Equal X values make the double division give an infinity or NaN rather than
        /// throw.
        /// </summary>
        internal static (double K, double b) GetLineEquation(Point point1, Point point2)//求直线方程的方法，返回两个值一个斜率一个偏移量
        {
            double a = 0;
            double c = 0;
            a = ((point2.Y - point1.Y) / (point2.X - point1.X)); // 取a值Y轴相加除以X轴相加
            c = point1.Y - a * point1.X; // 取c值
            return (a, c);
        }


        /// <summary>
        /// Offsets are dx = distance/√(1+K²) and dy = distance/√(1+1/K²); both X results are
        /// negated. For example, K 1, distance √2 and point (-120,50) give (119,51) and (121,49). K
        /// 0 makes dy 0.
        /// </summary>
        internal static (Point, Point) GetPointsOnLineAtDistance(double K, double b, double distance, Point knowpoint)//已知与knowpoint相距为distance的点求解，根据平行线上的点与直线点的距离公式求解
        {
            Point one = new Point();
            Point two = new Point();
            one.X = -(knowpoint.X + distance / Math.Sqrt(1 + Math.Pow(K, 2)));
            two.X = -(knowpoint.X - distance / Math.Sqrt(1 + Math.Pow(K, 2)));
            one.Y = knowpoint.Y + distance / Math.Sqrt((1 + 1 / (Math.Pow(K, 2))));
            two.Y = knowpoint.Y - distance / Math.Sqrt((1 + 1 / (Math.Pow(K, 2))));
            return (one, two);
        }
        /// <summary>
        /// 根据两点坐标计算直线的路径，目前只支持笛卡尔坐标系
        /// </summary>
        /// <param name="startPt">起始点</param>
        /// <param name="endPt">结束点</param>
        /// <returns>直线的PathGeometry</returns>
        internal static PathGeometry CreateLineGeometry(Point startPt, Point endPt, Brush brush)
        {
            // The geometry holds one stroked line segment from startPt to endPt, and only that
            // geometry is returned.
            PathFigure PathFigure = new PathFigure { StartPoint = startPt };
            PathFigure.Segments.Add(new LineSegment(endPt, true));
            PathGeometry pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(PathFigure);
            Path path = new Path
            {
                Stroke = brush,
                StrokeThickness = 10,
                Data = pathGeometry
            };
            return pathGeometry;
        }



        #endregion

        /// <summary>
        /// GetPoint maps Left and Up to negative offsets and Right and Down to positive ones; in
        /// WPF, Y grows downward.
        /// </summary>
        public enum MoveDirection
        {
            Left,
            Right,
            Up,
            Down
        }
    }

    public enum KeyFramesType
    {
        DoubleAnimationUsingKeyFrames,
        PointAnimationUsingKeyFrames
    }
}
