/*
 * Picks which logo drawing is shown among gpath, PGrid and gpathKR. When the region is Korea,
 * gpathKR is made visible and the other two are collapsed, whatever the properties hold. Otherwise
 * IsCN and CulName each choose between gpath and PGrid, and CulName can also load a culture-keyed
 * Geometry from the control's resources into yytpath. Both properties write the same elements, so
 * whichever changed last decides. gpath_Loaded reapplies the CulName rule because change callbacks
 * do not run for a property left at its default.
 */
using System.Windows;
using System.Windows.Controls;
using Drarinia.Client.Basic;

namespace Drarinia.Client.Modules.LoginV2.Views
{
  /// <summary>
  /// Logo.xaml 的交互逻辑
  /// </summary>
  public partial class Logo : UserControl
  {
    public static readonly DependencyProperty IsCNProperty =
      DependencyProperty.Register(
        "IsCN",
        typeof (bool),
        typeof (Logo),
        new PropertyMetadata(true, (sender, e) =>
        {
          var logo = sender as Logo;

          if (CountryBase.CountryRegion == CountryRegion.Korea)
          {
            logo.gpath.Visibility = Visibility.Collapsed;
            logo.PGrid.Visibility = Visibility.Collapsed;
            logo.gpathKR.Visibility = Visibility.Visible;
          }
          else
          {
            // IsCN false shows PGrid; true, the default, shows gpath.
            if (!(bool)e.NewValue)
            {
              logo.PGrid.Visibility = Visibility.Visible;
              logo.gpath.Visibility = Visibility.Collapsed;
            }
            else
            {
              logo.PGrid.Visibility = Visibility.Collapsed;
              logo.gpath.Visibility = Visibility.Visible;
            }
          }
        }));


    public static readonly DependencyProperty CulNameProperty =
      DependencyProperty.Register(
        "CulName",
        typeof(string),
        typeof(Logo),
        new PropertyMetadata("zh-CN", (sender, e) =>
        {
          // sender is always a Logo here because the property is registered only on that type.
          var logo = sender as Logo;

          if (CountryBase.CountryRegion == CountryRegion.Korea)
          {
            logo.gpath.Visibility = Visibility.Collapsed;
            logo.PGrid.Visibility = Visibility.Collapsed;
            logo.gpathKR.Visibility = Visibility.Visible;
          }
          else
          {
            // Any culture other than en-US, for example "ja-JP", shows gpath and looks up
            // Resources["ja-JP"]; a key that holds no Geometry leaves yytpath.Data unchanged.
            if (e.NewValue.ToString() != "en-US")
            {
              logo.PGrid.Visibility = Visibility.Collapsed;
              logo.gpath.Visibility = Visibility.Visible;
              if (logo.Resources[e.NewValue.ToString()] is System.Windows.Media.Geometry)
              {
                logo.yytpath.Data = logo.Resources[e.NewValue.ToString()] as System.Windows.Media.Geometry;
              }
            }
            else
            {
              logo.PGrid.Visibility = Visibility.Visible;
              logo.gpath.Visibility = Visibility.Collapsed;
            }
          }
        }));

    /// <summary>
    /// Plain wrapper; setting it runs the change callback only when the new value differs from the
    /// current one.
    /// </summary>
    public bool IsCN
    {
      set { SetValue(IsCNProperty, value); }
      get { return (bool) GetValue(IsCNProperty); }
    }

    public string CulName
    {
      set { SetValue(CulNameProperty, value); }
      get { return (string)GetValue(CulNameProperty); }
    }
    
    public Logo()
    {
      InitializeComponent();
    }

    private void gpath_Loaded(object sender, RoutedEventArgs e)
    {

        var logo = this;
        if (CountryBase.CountryRegion == CountryRegion.Korea)
        {
            logo.gpath.Visibility = Visibility.Collapsed;
            logo.PGrid.Visibility = Visibility.Collapsed;
            logo.gpathKR.Visibility = Visibility.Visible;
        }
        else
        {

            // This is the same rule as the CulName callback, applied to the current value, which
            // may still be the default zh-CN.
            if (CulName != "en-US")
            {
                logo.PGrid.Visibility = Visibility.Collapsed;
                logo.gpath.Visibility = Visibility.Visible;

                if (CountryBase.CountryRegion != CountryRegion.Korea)
                {
                    if (logo.Resources[CulName] is System.Windows.Media.Geometry)
                    {
                        logo.yytpath.Data = logo.Resources[CulName] as System.Windows.Media.Geometry;
                    }
                }
            }
            else
            {
                logo.PGrid.Visibility = Visibility.Visible;
                logo.gpath.Visibility = Visibility.Collapsed; 
            }
        }
    }
  }
}
