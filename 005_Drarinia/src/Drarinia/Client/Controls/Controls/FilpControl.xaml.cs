/*
 * Turns a Grid holding two child elements into a card that flips in 3D between them. On Loaded,
 * Init moves the two children into Border wrappers, builds a Viewport3D whose single quad is
 * painted with VisualBrushes of both children, and prepares one storyboard per direction. Filp can
 * be reached through ToFrontCommand, ToBackCommand, the FilpType property or a direct call. It
 * picks the storyboard from whether the front wrapper is currently opaque, sets the rotation
 * angles and plays it, showing the 3D quad in place of the flat content while it turns.
 * FilpEndCommand runs when a storyboard completes, and Filp does nothing until Init has built the
 * wrappers.
 */
namespace Drarinia.Client.Controls.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Media3D;
    using Drarinia.Client.Common.Base;
    using global::Prism.Commands;
    /// <summary>
    /// FilpControl.xaml 的交互逻辑
    /// </summary>
    public partial class FilpControl : Grid
    {
        //正面到背面
        Storyboard front2BackStory = null;
        //背面到正面
        Storyboard back2FrontStory = null;

        //存放背面和正面UI
        Border frontWarpper = null;
        /// <summary>
        /// Both wrappers stay null until Init finds exactly two children, and Filp treats a null
        /// frontWarpper as the sign that nothing has been built yet.
        /// </summary>
        Border backWarpper = null;

        public FilpControl()
        {
            InitializeComponent();

            // Init waits for Loaded so the children declared in XAML are present and have a
            // DesiredSize for SetSize to read.
            this.Loaded += FilpControl_Loaded;

            // Each instance gets its own pair of commands. Both only call Filp, so they choose the
            // rotation direction, while the side shown next follows the current state (see Filp).
            ToFrontCommand = new DelegateCommand(() =>
            {
                Filp(FilpType.ToFront);
            });
            ToBackCommand = new DelegateCommand(() =>
            {
                Filp(FilpType.ToBack);
            });

        }
        public static readonly DependencyProperty ToFrontCommandProperty =
            DependencyProperty.Register("ToFrontCommand", typeof(ICommand), typeof(FilpControl), new PropertyMetadata(null));


        public ICommand ToFrontCommand
        {
            get { return (ICommand)GetValue(ToFrontCommandProperty); }
            set { SetValue(ToFrontCommandProperty, value); }
        }

        public static readonly DependencyProperty ToBackCommandProperty =
            DependencyProperty.Register("ToBackCommand", typeof(ICommand), typeof(FilpControl), new PropertyMetadata(null));


        public ICommand ToBackCommand
        {
            get { return (ICommand)GetValue(ToBackCommandProperty); }
            set { SetValue(ToBackCommandProperty, value); }
        }


        public static readonly DependencyProperty FilpTypeProperty =
    DependencyProperty.Register("FilpType", typeof(FilpType), typeof(FilpControl), new PropertyMetadata(FilpType.ToFront, new PropertyChangedCallback(
        (sender, arg) =>
        {
            if (arg.NewValue != null)
            {
                if (arg.NewValue == arg.OldValue) return;
                FilpControl control = sender as FilpControl;
                // Setting FilpType plays a flip through Filp, which returns without effect if Init
                // has not run yet.
                control.Filp((FilpType)arg.NewValue);
            }
        })));

        public FilpType FilpType
        {
            get { return (FilpType)GetValue(FilpTypeProperty); }
            set { SetValue(FilpTypeProperty, value); }
        }

        private void FilpControl_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Read only by SetSize during Init, so changing it afterwards does not resize the control.
        /// </summary>
        public static readonly DependencyProperty IsMaxScreenProperty = DependencyProperty.Register("IsMaxScreen", typeof(bool), typeof(FilpControl), new PropertyMetadata(false));
        public bool IsMaxScreen
        {
            get { return (bool)GetValue(IsMaxScreenProperty); }
            set { SetValue(IsMaxScreenProperty, value); }
        }

        /// <summary>
        /// Runs only when the grid holds exactly two children. Afterwards it holds three (both
        /// wrappers and the viewport), so a later Loaded event rebuilds nothing and does not
        /// register the rotation name twice.
        /// </summary>
        private void Init()
        {
            //获取内容UI
            if (this.Children.Count == 2)
            {
                // The children are copied out and the grid is cleared first, because an element
                // can have only one visual parent and the wrappers adopt them next.
                UIElement[] originalChildren = new UIElement[2];
                this.Children.CopyTo(originalChildren, 0);
                this.Children.Clear();

                //正面和背面UI放在Border中缓存
                frontWarpper = new Border
                {
                    Child = originalChildren[1],
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Background = Brushes.Transparent,
                };
                frontWarpper.SizeChanged += (Y, K) =>
                {
                };
                // Child order decides the sides: the first child becomes the back and the second
                // the front. The back starts hidden and fully transparent, so only the front shows
                // until the first flip.
                backWarpper = new Border
                {
                    Child = originalChildren[0],
                    //渲染完成前先隐藏
                    Opacity = 0,
                    Visibility = Visibility.Hidden,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Background = Brushes.Transparent,
                    ClipToBounds = false,
                    Margin = new Thickness(-20)
                };
                backWarpper.SizeChanged += (Y, K) =>
                {
                };

                //构建3D区域
                Viewport3D viewport = Get3DView();
                // Get3DView runs only after both wrappers exist because it paints the quad from
                // their children. SetSize likewise reads both children's sizes.
                viewport.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                viewport.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                SetSize(viewport);

                //构建容器动画
                front2BackStory = new Storyboard
                {
                    Children = new TimelineCollection
                    {
                        GetShowHideAnimation(viewport,0,550),//3D容器显示
                        GetShowHideAnimation(backWarpper,500, -1),//背面显示
                        GetShowHideAnimation(frontWarpper,-1,50),//正面隐藏
                        GetFadeAnimation(frontWarpper,0,-1,50),//正面立即隐藏
                        GetFadeAnimation(backWarpper,1,500,50),//背面延时500毫秒显示
                        GetCameraMoveAnimation(0,0,0.5,0,0,1.1,50,250,viewport),//镜头移动
                        GetRotateAnimation(0,-180,0.3,0.3,50,500)
                    }
                };

                // Both storyboards share one timeline; front2BackStory runs as follows. At 0 ms
                // the viewport appears and the front fades out, hiding at 50 ms. The quad turns
                // from 50 to 550 ms while the camera pulls back and returns. The back becomes
                // visible at 500 ms and fades in by 550 ms, when the viewport hides again.
                // back2FrontStory swaps the roles of the two wrappers.
                back2FrontStory = new Storyboard
                {
                    Children = new TimelineCollection
                    {
                        GetShowHideAnimation(viewport,0,550),//3D容器显示
                        GetShowHideAnimation(frontWarpper,500, -1),//正面显示
                        GetShowHideAnimation(backWarpper,-1,50),//背面隐藏
                        GetFadeAnimation(backWarpper,0,-1,50),//背面立即隐藏
                        GetFadeAnimation(frontWarpper,1,500,50),//正面延时500毫秒显示
                        GetCameraMoveAnimation(0,0,0.5,0,0,1.1,50,250,viewport),//镜头移动
                        GetRotateAnimation(180,360,0.3,0.3,50,500)
                    }
                };

                this.Children.Add(frontWarpper);
                this.Children.Add(backWarpper);
                // The viewport is added last so it draws above both wrappers while it is visible.
                this.Children.Add(viewport);
                // A back side set before Loaded is applied once the wrappers exist.
                if (FilpType == FilpType.ToBack) Filp(FilpType.ToBack);
            }

        }

        /// <summary>
        /// 设置控件大小
        /// </summary>
        /// <param name="viewport"></param>
        private void SetSize(Viewport3D viewport)
        {
            if (IsMaxScreen)
            {
                viewport.Width = SystemParameters.PrimaryScreenWidth;
                viewport.Height = SystemParameters.PrimaryScreenHeight;
            }
            else
            {
                // Takes the larger height and the larger width of the two children separately. For
                // example, a 300×200 front and a 250×240 back give a 300 wide, 240 high viewport.
                double h = frontWarpper.Child.DesiredSize.Height > backWarpper.Child.DesiredSize.Height ? frontWarpper.Child.DesiredSize.Height : backWarpper.Child.DesiredSize.Height;
                double w = frontWarpper.Child.DesiredSize.Width > backWarpper.Child.DesiredSize.Width ? frontWarpper.Child.DesiredSize.Width : backWarpper.Child.DesiredSize.Width;
                viewport.Height = h;
                viewport.Width = w;
                // Prints height first, then width.
                Console.WriteLine(string.Format("{0},{1}", viewport.Height.ToString(), viewport.Width.ToString()));
            }

            // The grid is fixed to the viewport's size, so the flat content and the 3D quad occupy
            // the same area.
            this.Width = viewport.Width;
            this.Height = viewport.Height;
        }

        #region Storyboard动画

        /// <summary>
        /// 获取透明度动画
        /// </summary>
        /// <param name="target">目标元素</param>
        /// <param name="toOpacity">结束的不透明度</param>
        /// <param name="beginTime">动画开始时间</param>
        /// <param name="duration">动画时长</param>
        /// <returns></returns>
        private DoubleAnimation GetFadeAnimation(UIElement target, int toOpacity, int beginTime, int duration)
        {
            // With only a To value, the fade starts from the wrapper's current opacity, so it
            // works whether an earlier flip left it at 0 or 1.
            var anim = new DoubleAnimation(toOpacity, new Duration(TimeSpan.FromMilliseconds(duration)));
            // A negative beginTime leaves BeginTime at its default of zero, so the fade starts
            // together with the storyboard.
            if (beginTime >= 0)
            {
                anim.BeginTime = TimeSpan.FromMilliseconds(beginTime);
            }
            Storyboard.SetTarget(anim, target);
            Storyboard.SetTargetProperty(anim, new PropertyPath("Opacity"));
            return anim;
        }

        /// <summary>
        /// 获取镜头移动动画
        /// </summary>
        /// <param name="x1">起点X</param>
        /// <param name="y1">起点Y</param>
        /// <param name="z1">起点Z</param>
        /// <param name="x2">终点X</param>
        /// <param name="y2">终点Y</param>
        /// <param name="z2">终点Z</param>
        /// <param name="duration"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        private Point3DAnimation GetCameraMoveAnimation(double x1, double y1, double z1, double x2, double y2, double z2, int beginTime, int duration, Viewport3D view)
        {
            var anim = new Point3DAnimation(new Point3D(x1, y1, z1), new Point3D(x2, y2, z2), new Duration(TimeSpan.FromMilliseconds(duration)))
            {
                // AutoReverse doubles the run. With beginTime 50 and duration 250 the camera moves
                // out from 50 to 300 ms and back by 550 ms, ending together with the rotation.
                AutoReverse = true,
                BeginTime = TimeSpan.FromMilliseconds(beginTime),
                DecelerationRatio = 0.3
            };
            Storyboard.SetTarget(anim, view);
            // The path goes through the viewport's Camera to the PerspectiveCamera's Position.
            Storyboard.SetTargetProperty(anim, new PropertyPath("Camera.Position"));
            return anim;
        }

        /// <summary>
        /// AxisAngle动画
        /// </summary>
        /// <param name="fromDegree"></param>
        /// <param name="toDegree"></param>
        /// <param name="accelerationRatio"></param>
        /// <param name="decelerationRatio"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        private DoubleAnimation GetRotateAnimation(double fromDegree, double toDegree, double accelerationRatio, double decelerationRatio, int beginTime, int duration)
        {
            // HoldEnd keeps the quad at its final angle after the run. Filp sets From and To again
            // before every run, so the held value never carries into the next flip.
            var anim = new DoubleAnimation(fromDegree, toDegree, new Duration(TimeSpan.FromMilliseconds(duration)), FillBehavior.HoldEnd)
            {
                AccelerationRatio = accelerationRatio,
                DecelerationRatio = decelerationRatio,
                BeginTime = TimeSpan.FromMilliseconds(beginTime)
            };
            // Targets by name rather than by object, resolved through the name registered in
            // GetSceneVisual3D. That is why Filp passes this to Begin.
            Storyboard.SetTargetName(anim, "AxisAngleRotation3D");
            Storyboard.SetTargetProperty(anim, new PropertyPath("Angle"));
            return anim;
        }

        #endregion
        #region Viewport3D构造器

        /// <summary>
        /// 构建3DView
        /// </summary>
        /// <returns></returns>
        private Viewport3D Get3DView()
        {
            //初始化容器
            Viewport3D viewport = new Viewport3D();
            //初始化照相机
            viewport.Camera = new PerspectiveCamera(new Point3D(0, 0, 0.5), new Vector3D(0, 0, -1), new Vector3D(0, 1, 0), 90);

            //Viewport3D的可见性
            viewport.Visibility = Visibility.Hidden;

            //加载灯光元素
            viewport.Children.Add(GetLightVisual3D());
            //加载场景元素
            viewport.Children.Add(GetSceneVisual3D(frontWarpper, backWarpper));

            // The viewport starts hidden and is shown only by the storyboards while a flip runs.
            return viewport;
        }

        /// <summary>
        /// 获取光源
        /// </summary>
        /// <returns></returns>
        private ModelVisual3D GetLightVisual3D()
        {
            Model3DGroup group = new Model3DGroup();

            // Face-on, the directional light's 68 per channel adds to the ambient 187 for a total
            // of 255. The content therefore shows at full brightness and dims toward 187 as the
            // quad turns edge-on.
            group.Children.Add(new DirectionalLight(Color.FromRgb(68, 68, 68), new Vector3D(0, 0, -1)));
            group.Children.Add(new AmbientLight(Color.FromRgb(187, 187, 187)));

            return new ModelVisual3D { Content = group };
        }

        /// <summary>
        /// 立体场景对象
        /// </summary>
        /// <returns></returns>
        private ModelVisual3D GetSceneVisual3D(Border frontElement, Border backElement)
        {
            MeshGeometry3D geometry = new MeshGeometry3D();
            // Triangles 0-1-2 and 2-3-0 wind counter-clockwise when seen from +z. At angle 0 the
            // Material faces the camera, and after a 180° turn the BackMaterial does.
            geometry.TriangleIndices = new Int32Collection(new Int32[] { 0, 1, 2, 2, 3, 0 });
            // Texture V runs downward, so the bottom-left position takes (0,1) and the content
            // stays upright.
            geometry.TextureCoordinates = new PointCollection(new Point[]
            {
                new Point(0, 1),
                new Point(1, 1),
                new Point(1, 0),
                new Point(0, 0)
            });
            // A unit square at z 0. With the camera at z 0.5 and a 90° field of view, the visible
            // half width there is 0.5 × tan 45° = 0.5, so the quad fills the viewport's width.
            // Pulled back to z 1.1, it covers 1/2.2, about 45% of the width.
            geometry.Positions = new Point3DCollection()
            {
                new Point3D(-0.5, -0.5, 0),
                new Point3D(0.5, -0.5, 0),
                new Point3D(0.5, 0.5, 0),
                new Point3D(-0.5, 0.5, 0)
            };

            // VisualBrushes paint the wrapped children as they currently render, and Uniform keeps
            // their aspect ratio on the square quad.
            VisualBrush frontBrush = new VisualBrush(frontElement.Child);
            frontBrush.Stretch = Stretch.Uniform;
            VisualBrush backBrush = new VisualBrush(backElement.Child);
            backBrush.Stretch = Stretch.Uniform;
            // Mirrored around its horizontal centre, because BackMaterial is seen from behind and
            // would otherwise show the back content reversed left to right.
            backBrush.RelativeTransform = new ScaleTransform(-1, 1, 0.5, 0);

            AxisAngleRotation3D rotation = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0);
            // Registered in this control's name scope so the rotation animation's target name
            // resolves when a storyboard begins on this control.
            this.RegisterName("AxisAngleRotation3D", rotation);


            GeometryModel3D model = new GeometryModel3D()
            {
                Geometry = geometry,
                Material = new DiffuseMaterial(frontBrush),
                BackMaterial = new DiffuseMaterial(backBrush),
                Transform = new RotateTransform3D(rotation)
            };

            return new ModelVisual3D { Content = model };

        }
        #endregion

        /// <summary>
        /// A negative time skips that key frame. For example, (viewport, 0, 550) shows the viewport
        /// at 0 ms and hides it at 550 ms, while (backWarpper, 500, -1) only shows it and leaves it
        /// visible.
        /// </summary>
        private ObjectAnimationUsingKeyFrames GetShowHideAnimation(UIElement element, int showTime, int hideTime)
        {
            ObjectAnimationUsingKeyFrames animat = new ObjectAnimationUsingKeyFrames();
            Storyboard.SetTarget(animat, element);
            Storyboard.SetTargetProperty(animat, new PropertyPath("Visibility"));
            //设置显示时间
            if (showTime >= 0)
            {
                animat.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Visible, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(showTime))));
            }
            //设置隐藏时间
            if (hideTime >= 0)
            {
                animat.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Hidden, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(hideTime))));
            }
            return animat;
        }


        /// <summary>
        /// Registered under the name FilpEndCommand, which is the name bindings use.
        /// </summary>
        public static readonly DependencyProperty FilpEndActionProperty =
            DependencyProperty.Register("FilpEndCommand", typeof(ICommand), typeof(FilpControl), new PropertyMetadata(null));

        /// <summary>
        /// 翻页动作执行完成事件
        /// </summary>
        public ICommand FilpEndCommand
        {
            get { return (ICommand)GetValue(FilpEndActionProperty); }
            set { SetValue(FilpEndActionProperty, value); }
        }

        /// <summary>
        /// 翻页动作
        /// </summary>
        /// <param name="FilpType">翻页类型ToFront、ToBack</param>
        public void Filp(FilpType FilpType)
        {
            Storyboard targetStory = null;
            DoubleAnimation rotateAnimetion = null;
            double startDegree = 0;
            double endDegree = 180;
            if (frontWarpper == null)
            {
                return;
            }
            else
            {
                // The front's opacity shows which side is up: the last storyboard's fade leaves it
                // at 1 after a flip to the front and 0 after a flip to the back. The storyboard
                // played therefore depends only on the current state, and FilpType only chooses
                // the direction of rotation.
                if (frontWarpper.Opacity != 0)
                {
                    targetStory = front2BackStory;
                }
                else
                {
                    // With the back up, the quad is already turned 180°, so the rotation starts
                    // from there.
                    startDegree = 180;
                    targetStory = back2FrontStory;
                }
            }
            // Relies on the rotation being the seventh timeline in both storyboards.
            rotateAnimetion = (DoubleAnimation)targetStory.Children[6];
            if (FilpType == FilpType.ToBack)
            {
                endDegree = -180;
            }
            rotateAnimetion.From = startDegree;
            // With the front up, ToBack runs 0 → -180 and ToFront runs 0 → 180. With the back up,
            // ToFront runs 180 → 360 and ToBack runs 180 → 0.
            rotateAnimetion.To = startDegree + endDegree;
            // Removing before adding keeps exactly one handler, however many times Filp runs.
            targetStory.Completed -= Target_Completed;
            targetStory.Completed += Target_Completed;
            targetStory.Begin(this);

        }

        private void Target_Completed(object sender, EventArgs e)
        {
            if (FilpEndCommand != null)
            {
                // Runs after every completed storyboard, with a null parameter.
                FilpEndCommand.Execute(null);
            }
        }
    }
}
