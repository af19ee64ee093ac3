/*
 * Code-behind for the basic settings view. Its two radio button load handlers act only when a
 * special language is active, meaning IsSepicalLang is set and SepicalLang is non-empty. In that
 * case the first handler hides its button and the second shows its button but disables it.
 * Otherwise both buttons keep their XAML state.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Service.StaticService;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// BasicSet.xaml 的交互逻辑
    /// </summary>
    public partial class BasicSet : UserControl
    {
        public BasicSet()
        {
            this.InitializeComponent();
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            var rd = (sender as RadioButton);

            if (StaticService.CacheService.Current.IsSepicalLang)
            {
                if (!string.IsNullOrEmpty(StaticService.CacheService.Current.SepicalLang))
                    rd.Visibility = Visibility.Collapsed;
            }
        }

        private void RadioButton_Loaded_1(object sender, RoutedEventArgs e)
        {
            var rd = (sender as RadioButton);

            if (StaticService.CacheService.Current.IsSepicalLang)
            {
                if (!string.IsNullOrEmpty(StaticService.CacheService.Current.SepicalLang))
                {
                    // The option stays in view but cannot be changed while the special language is
                    // in force.
                    rd.Visibility = Visibility.Visible;
                    rd.IsEnabled = false;
                }
            }
        }
    }
}
