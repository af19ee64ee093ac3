/*
 * Code-behind for the settings control. On load it clears the view model's IsCustomColor flag and
 * hooks the hosting window's Closing event. Closing resets all colours and then removes the
 * handler. A button toggles image mode on the shared palette manager.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    public partial class Settings : UserControl
    {
        public Settings()
        {
            InitializeComponent();
            this.Loaded += Settings_Loaded;
          
        }

        private void Settings_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Drarinia.Client.Modules.Components.ViewModels.SettingsViewModel).IsCustomColor = false;
            // The window is looked up on Loaded, when the control sits in a window. The handler
            // added here is removed again in Settings_Closing.
            Window.GetWindow(this).Closing += Settings_Closing;
        }

        /// <summary>
        /// Unlike ThemeColorSettings, closing here always resets the colours, with no confirmation
        /// flag checked.
        /// </summary>
        private void Settings_Closing(object sender, CancelEventArgs e)
        {

            (this.DataContext as Drarinia.Client.Modules.Components.ViewModels.SettingsViewModel).ResetAllColorCommand.Execute(null);
            Window.GetWindow(this).Closing -= Settings_Closing;
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void okbtn_Loaded(object sender, RoutedEventArgs e)
        {

        }
    

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Drarinia.Client.Controls.Themes.PaletteManager StyleSource = (Application.Current.Resources.MergedDictionaries[0])["paletteManager"] as Drarinia.Client.Controls.Themes.PaletteManager;
     
      
            // Flips IsImage on the palette manager taken from the first merged dictionary, so
            // successive clicks alternate between the two states.
            StyleSource.IsImage = !StyleSource.IsImage;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }
    }
}
