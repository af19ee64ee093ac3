/*
 * Code-behind for a corner badge that shows translation progress or a document type, and picks
 * language-specific artwork. On load it subscribes to the "UpdateTranslatePercent" message and
 * stores the token in the view model's SubscriptionTokens. On unload it calls the view model's
 * UnLoadedAction. Each message reshapes the mask and percent elements, and Grid_Loaded chooses
 * Korean, English or Chinese elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Prism;
using System.Reactive.Linq;
using Drarinia.Client.EntityModels;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls;
using Drarinia.Client.Basic;
using Lib.Base;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// CornerView.xaml
    /// </summary>
    public partial class CornerView : UserControl
    {
        public CornerView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(CornerView_Loaded);
            this.Unloaded += new RoutedEventHandler(CornerView_Unloaded);
        }

        /// <summary>
        /// Skips cleanup when no view model is bound; otherwise UnLoadedAction runs each time the
        /// control leaves the visual tree.
        /// </summary>
        private void CornerView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                return;
            }
            (DataContext as ViewModelBase).UnLoadedAction();
        }

        private void CornerView_Loaded(object sender, RoutedEventArgs e)
        {
            // The token goes into the view model bound at load time, so DataContext must already
            // be a ViewModelBase here.
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe("UpdateTranslatePercent", (Arg) =>
                {
                    // Messages that arrive after the DataContext is cleared are ignored.
                    if (DataContext == null) { return; }
                    double percent;
                    // A numeric payload such as "45" keeps a 37-by-37 mask inside a 38-by-38
                    // element. The radius 2000 * 0.01 = 20 is over half the size, so the shape is
                    // round. This branch leaves TranslatePercent unchanged.
                    if (double.TryParse(Arg.MessageData.ToString(), out percent))
                    {
                        mask.CornerRadius = new CornerRadius(2000 * 0.01);
                        this.percent.CornerRadius = new CornerRadius(2000 * 0.01);
                        mask.Height = 37;
                        mask.Width = 37;
                        this.percent.Height = 38;
                        this.percent.Width = 38;
                        mask.Opacity = 1;
                    }
                    else
                    {
                        // Non-numeric text uses a radius of 6000 * 0.01 = 60, which is larger than
                        // either size, so both ends are fully rounded.
                        mask.CornerRadius = new CornerRadius(6000 * 0.01);
                        this.percent.CornerRadius = new CornerRadius(6000 * 0.01);

                        var tmpStr = Arg.MessageData.ToString() == "Word";
                        // Only "Word" or "Excel" widen the shape to 59 and 60 and make the mask
                        // 75% opaque. Other text keeps the 37/38 sizes and the previous opacity.
                        if (tmpStr || Arg.MessageData.ToString() == "Excel")
                        {
                            mask.Opacity = .75;
                            mask.Height = 37;
                            mask.Width = 59;
                            this.percent.Height = 38;
                            this.percent.Width = 60;
                        }
                        else
                        {
                            mask.Height = 37;
                            mask.Width = 37;
                            this.percent.Height = 38;
                            this.percent.Width = 38;
                        }
                        (this.DataContext as ViewModelBase).TranslatePercent = Arg.MessageData.ToString();
                    }
                }, true).Register(ref (DataContext as ViewModelBase).SubscriptionTokens);
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // The Korean country region overrides the grid's tag: both language grids are hidden
            // and the Korean-version elements are shown.
            if (CountryBase.CountryRegion == CountryRegion.Korean)
            {
                grid.Visibility = grid2.Visibility = Visibility.Collapsed;
                HKRVersion.Visibility = VKRVersion.Visibility = Visibility.Visible;
            }
            else
            {
                // The grid's DataContext is read as a culture name and must be non-null.
                var tag = (sender as Grid).DataContext.ToString();
                if (tag == "en-US")
                {
                    VZH.Visibility = HZH.Visibility = Visibility.Collapsed;
                    VEN.Visibility = HEN.Visibility = Visibility.Visible;
                    HZH.Height = 40;
                }
                else
                {
                    VZH.Visibility = HZH.Visibility = Visibility.Visible;
                    VEN.Visibility = HEN.Visibility = Visibility.Collapsed;
                    if (tag == "ko-KR")
                    {
                        // Tags other than "en-US" and "ko-KR" fall through to the zh-CN
                        // geometries. HPath draws the same geometry that clips HZH.
                        HZH.Clip = Resources["ko-KR"] as Geometry;
                        HPath.Data = HZH.Clip;
                        VPath1.Data = Resources["ko-KR1"] as Geometry;
                        VPath2.Data = Resources["ko-KR2"] as Geometry;
                        VPath3.Data = Resources["ko-KR3"] as Geometry;
                        VPath2.Margin = new Thickness(0, 5, 0, 5);
                        HZH.Height = 20;
                    }
                    else
                    {
                        HZH.Clip = Resources["zh-CN"] as Geometry;
                        HPath.Data = HZH.Clip;
                        VPath1.Data = Resources["zh-CN1"] as Geometry;
                        VPath2.Data = Resources["zh-CN2"] as Geometry;
                        VPath3.Data = Resources["zh-CN3"] as Geometry;
                        VPath2.Margin = new Thickness(0, 10, 0, 10);
                        HZH.Height = 43;
                    }
                }
            }
        }

        private void UniformGrid_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
