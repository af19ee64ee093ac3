/*
 * Paints the background of the attached Border, Panel or BorderEx from the application theme. The
 * choice between a solid color and an image comes from the PaletteManager in the first merged
 * resource dictionary; the behavior's own IsImage and Opacity properties only trigger a repaint
 * when they change after attachment. A solid color is the Brush property if set, otherwise the
 * ESWindowNormalBack resource, with Opacity applied to that brush. An image comes from
 * CacheService's cached path, falling back to the bundled default image when the path is null,
 * missing or fails to load.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Controls.Themes;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Controls.Controls;
using Lib.Log;

namespace Drarinia.Client.Controls.Behaviors
{
	public class PanelBackBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// The change callback repaints only once the behavior is attached; values set before
		/// attachment are picked up by the repaint in OnAttached.
		/// </summary>
		public static readonly DependencyProperty IsImageProperty = DependencyProperty.Register("IsImage", typeof(bool), typeof(PanelBackBehavior), new PropertyMetadata(false,
			(sender, e) =>
			{
				PanelBackBehavior BG = sender as PanelBackBehavior;
				if (BG.AssociatedObject != null)
				{
					BG.ChangeBack();
				}
			}));//初始化IsImage

		public bool IsImage
		{
			set
			{
				SetValue(IsImageProperty, value);
			}
			get
			{
				return (bool)GetValue(IsImageProperty);
			}
		}//设置IsImage

		/// <summary>
		/// Has no change callback, so a new Brush takes effect only at the next repaint.
		/// </summary>
		public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(SolidColorBrush), typeof(PanelBackBehavior), new PropertyMetadata(null));//初始化Brush

		public SolidColorBrush Brush
		{
			set
			{
				SetValue(BrushProperty, value);
			}
			get
			{
				return (SolidColorBrush)GetValue(BrushProperty);
			}
		}//设置Brush
		/// <summary>
		/// Defaults to 1, fully opaque; like IsImage, a change repaints only when attached.
		/// </summary>
		public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double), typeof(PanelBackBehavior), new PropertyMetadata(1d,
					   (sender, e) =>
					   {
						   PanelBackBehavior BG = sender as PanelBackBehavior;
						   if (BG.AssociatedObject != null)
						   {
							   BG.ChangeBack();
						   }
					   }));//初始化Opacity

		public double Opacity
		{
			set
			{
				SetValue(OpacityProperty, value);
			}
			get
			{
				return (double)GetValue(OpacityProperty);
			}
		}//设置Opacity


		protected override void OnAttached()
		{
			base.OnAttached();
			ChangeBack();
		}

		/// <summary>
		/// Element types are tested in the order Border, Panel, BorderEx; any other element is left
		/// unchanged.
		/// </summary>
		private void ChangeBack()
		{
			PaletteManager palMgr = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
			// This palette flag, not the behavior's IsImage property, selects the color or the
			// image branch.
			var Is = palMgr.IsImage;
			if (!Is)
			{
				//基础颜色
				if (this.AssociatedObject is Border)
				{
					Border PUC = this.AssociatedObject as Border;
					if (Brush == null)
					{
						// Without an explicit Brush the theme brush is used; Opacity is written
						// onto that brush object itself before it becomes the background.
						var Back = Application.Current.Resources.MergedDictionaries[0]["ESWindowNormalBack"] as SolidColorBrush;
						Back.Opacity = Opacity;
						PUC.Background = Back;
					}
					else
					{
						// An explicit Brush gets the same treatment: its Opacity is overwritten
						// with this behavior's Opacity.
						Brush.Opacity = Opacity;
						PUC.Background = Brush;
					}
				}
				else if (this.AssociatedObject is Panel)
				{
					Panel PUC = this.AssociatedObject as Panel;
					if (Brush == null)
					{
						var Back = Application.Current.Resources.MergedDictionaries[0]["ESWindowNormalBack"] as SolidColorBrush;
						Back.Opacity = Opacity;
						PUC.Background = Back;
					}
					else
					{
						Brush.Opacity = Opacity;
						PUC.Background = Brush;
					}
				}
				else if (this.AssociatedObject is BorderEx)
				{
					BorderEx PUC = this.AssociatedObject as BorderEx;
					if (Brush == null)
					{
						var Back = Application.Current.Resources.MergedDictionaries[0]["ESWindowNormalBack"] as SolidColorBrush;
						Back.Opacity = Opacity;
						PUC.Background = Back;
					}
					else
					{
						Brush.Opacity = Opacity;
						PUC.Background = Brush;
					}
				}
			}
			else
			{
				//图片
				if (this.AssociatedObject is Border)
				{
					Border PUC = this.AssociatedObject as Border;
					ImageBrush IB = new ImageBrush();
					// Three cases end in the bundled default image: no cached path, a path that
					// does not exist on disk, or a load that throws.
					if (CacheService.Current.ImagePath == null)
					{
						IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
					}
					else
					{
						// File.Exists is checked first so a missing file falls back silently,
						// without the log entry and message of the catch below.
						if (!File.Exists(CacheService.Current.ImagePath))
						{
							IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
						}
						else
						{
							try
							{
								IB.ImageSource = new BitmapImage(new Uri(CacheService.Current.ImagePath, UriKind.RelativeOrAbsolute));
							}
							catch (Exception ex)
							{
								IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
								// The failure is logged and the user gets an info message, and the
								// default image still becomes the background.
								Log.Error(ex.Message, ex);
								MessageBase.Info("背景图片未找到！", null, MessageType.Info);
							}
						}
					}
					PUC.Background = IB;
				}
				else if (this.AssociatedObject is Panel)
				{
					Panel PUC = this.AssociatedObject as Panel;
					ImageBrush IB = new ImageBrush();
					if (CacheService.Current.ImagePath == null)
					{
						IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
					}
					else
					{
						if (!File.Exists(CacheService.Current.ImagePath))
						{
							IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
						}
						else
						{
							try
							{
								IB.ImageSource = new BitmapImage(new Uri(CacheService.Current.ImagePath, UriKind.RelativeOrAbsolute));
							}
							catch (Exception ex)
							{
								IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
								Log.Error(ex.Message, ex);
								MessageBase.Info("背景图片未找到！", null, MessageType.Info);
							}
						}
					}
					PUC.Background = IB;
				}
				else if (this.AssociatedObject is BorderEx)
				{
					BorderEx PUC = this.AssociatedObject as BorderEx;
					ImageBrush IB = new ImageBrush();
					if (CacheService.Current.ImagePath == null)
					{
						IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
					}
					else
					{
						if (!File.Exists(CacheService.Current.ImagePath))
						{
							IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
						}
						else
						{
							// As in the Border and Panel branches, a load failure here is
							// caught.
							try
							{
								IB.ImageSource = new BitmapImage(new Uri(CacheService.Current.ImagePath, UriKind.RelativeOrAbsolute));
							}
							catch (Exception ex)
							{
								IB.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg", UriKind.RelativeOrAbsolute));
								Log.Error(ex.Message, ex);
								MessageBase.Info("背景图片未找到！", null, MessageType.Info);
							}
						}
					}
					PUC.Background = IB;
				}
			}
		}

		/// <summary>
		/// Only calls the base; the background set earlier stays on the element after detaching.
		/// </summary>
		protected override void OnDetaching()
		{
			base.OnDetaching();
		}
	}
}
