/*
 * Code-behind for a dialog that edits theme colours and saves them as a named custom colour. The
 * isConfirm flag links the buttons to the window's Closing handler. Closing without a confirmed
 * save runs ResetAllColorCommand to undo the edits. A confirmed save sets the flag first, so the
 * edits survive the close. The name check and custom-name lookup follow the same steps as the save
 * button in SensiorSet.
 */
using Drarinia.Client.Modules.Components.ViewModels;
using Drarinia.Client.Service;
using Drarinia.Client.Service.StaticService;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    public partial class ThemeColorSettings : UserControl
    {
        /// <summary>
        /// Set to true only inside a save or replace confirmation callback, just before the window
        /// closes, and read by the Closing handler.
        /// </summary>
        bool isConfirm = false;
        public ThemeColorSettings()
        {
         
            InitializeComponent();
            this.Loaded += ThemeColorSettings_Loaded;
        }

        private void ThemeColorSettings_Loaded(object sender, RoutedEventArgs e)
        {
            // Hooked on Loaded, because the hosting window can be found only once the control sits
            // in a window's tree.
            Window.GetWindow(this).Closing += ThemeColorSettings_Closing;
        }

        private void ThemeColorSettings_Closing(object sender, CancelEventArgs e)
        {
            // When a save was confirmed, the reset is skipped so the saved colours stay in place
            // after the window closes.
            if (!isConfirm)
            {
                (this.DataContext as ThemeColorSettingsViewModel).ResetAllColorCommand.Execute(null);
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ThemeColorSettingsViewModel).ResetAllColorCommand.Execute(null);
            // Cancel path: the colours are reset here and the flag stays false, so the Closing
            // handler runs the reset a second time.
            isConfirm = false;
            Window.GetWindow(this).Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TB.Text))
            {
                Drarinia.Client.Common.Base.MessageBase.Info("名称不能为空！");
                return;
            }
            else
            {
                
                var vm = this.DataContext as ThemeColorSettingsViewModel;
                var Themes = new System.Collections.ObjectModel.ObservableCollection<Drarinia.Client.MapModels.StyleToColorVModel>((vm).LocalClientService.GetCurrentThemeColors(Service.StaticService.CacheService.Current.User.UserName, Service.StaticService.CacheService.Current.DomainType));


                // Candidate names are the checked theme's colour names that match the domain type
                // or sit past index 5, resolved synchronously through Result.
                ObservableCollection<MapModels.PaletteModelVModel> TNm = new ObservableCollection<MapModels.PaletteModelVModel>(vm.LocalClientService.GetCustomColorNames(Service.StaticService.CacheService.Current.User.UserName, Themes.FirstOrDefault(T => T.IsChecked).ColorNames.Where(T0 => T0.Name == CacheService.Current.DomainType.ToString() || Themes.FirstOrDefault(T => T.IsChecked).ColorNames.IndexOf(T0) > 5).ToList()).Result);
                if (!TNm.Any(T => T.Name == TB.Text))
                {
                    Drarinia.Client.Common.Base.MessageBase.Confirm($"确定保存 {TB.Text} 的主题颜色 ？", () =>
                    {

                        (this.DataContext as ThemeColorSettingsViewModel).AddCustomColorCommand.Execute(TB.Text);
                        // The flag must be set before Close, because Close raises Closing during
                        // the call and the handler reads the flag at that point.
                        isConfirm = true;
                        Window.GetWindow(this).Close();
                    }, () =>
                    {


                    });
                }
                else
                    Drarinia.Client.Common.Base.MessageBase.Confirm("已经存在该主题颜色！确定替换吗？", () =>
                    {
                        (this.DataContext as ThemeColorSettingsViewModel).AddCustomColorCommand.Execute(TB.Text);
                        // Replacing an existing name follows the same order: run the command, set
                        // the flag, then close.
                        isConfirm = true;
                        Window.GetWindow(this).Close();
                    }, delegate
                    {
            
             
                     });
            }
        }
    }
}
