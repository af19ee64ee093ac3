/*
 * Code-behind for a settings control that ties a slider to the logged-in user's image opacity and
 * lets the user save the current theme colours under a name. On load the slider shows the stored
 * opacity times ten. While the control is loaded, a throttled stream over the slider divides each
 * settled value by ten and writes it to the stored configuration, the cache and the shared
 * palette. Unloading disposes that stream and calls the view model's UnLoadedAction. The save
 * button checks the typed name against the existing custom colour names before asking for
 * confirmation.
 */
using Drarinia.Client.Modules.Components.ViewModels;
using Drarinia.Client.Service;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    public partial class SensiorSet : UserControl
    {
        /// <summary>
        /// Subscription to the throttled slider stream, created in the Loaded handler and disposed
        /// in the Unloaded handler.
        /// </summary>
        IDisposable valueChanged;
        bool isConfirm = false;
        public SensiorSet()
        {
            InitializeComponent();
    
            this.Loaded += SensiorSet_Loaded;
            this.Unloaded += SensiorSet_Unloaded;
        }

        private void SensiorSet_Unloaded(object sender, RoutedEventArgs e)
        {
            // Null-conditional because Unloaded can run without a subscription having been made;
            // the opacity updates stop before the view model's unload logic runs.
            valueChanged?.Dispose();
            (this.DataContext as Drarinia.Client.Modules.Components.ViewModels.SettingsViewModel).UnLoadedAction();
        }

        private void SensiorSet_Loaded(object sender, RoutedEventArgs e)
        {

            // Each ValueChanged event is mapped to the slider's current value, and repeats of the
            // same value are dropped. Throttle then emits only after 200 ms with no newer value,
            // so a drag causes one write when it settles instead of one per tick.
            var c = Observable.FromEventPattern<RoutedPropertyChangedEventArgs<double>>(slider, "ValueChanged").Select(pattern => slider.Value).ObserveOn(Application.Current.Dispatcher).DistinctUntilChanged().Throttle(TimeSpan.FromMilliseconds(200));
           valueChanged= c.Subscribe((double T) => {
                // Throttle delivers on a timer thread, so the work is marshalled back onto the UI
                // dispatcher before it touches the slider and application resources.
                Application.Current.Dispatcher.Invoke(() => {
                    // The slider uses ten times the stored opacity, so a slider value of 7 gives
                    // an opacity of 0.7. This matches slider_Loaded, which multiplies by ten.
                    var Cu = (double)slider.Value / 10;
                    LocalClientService LocalClientService = new LocalClientService();
                    // Fetches the user configuration through a predicate that compares its string
                    // argument with the cached user's name.
                    var LoginUser = LocalClientService.GetUserConfiguration((string y, Drarinia.Client.EntityModels.Login.UserConfiguration k) => y == CacheService.Current.User.UserName);
                    // The palette manager is read from the first merged resource dictionary under
                    // the key paletteManager; its ImageOpacity is set below together with the
                    // cache and the configuration.
                    Drarinia.Client.Controls.Themes.PaletteManager StyleSource = (Application.Current.Resources.MergedDictionaries[0])["paletteManager"] as Drarinia.Client.Controls.Themes.PaletteManager;

                    // Skips both the write and the notification when the stored value already
                    // equals the new one, for example when the slider returns to its saved
                    // position.
                    if (LoginUser.ImageOpacity != Cu)
                    {

                        // A single assignment chain keeps the configuration, the cache and the
                        // palette at the same value.
                        LoginUser.ImageOpacity = CacheService.Current.ImageOpacity = StyleSource.ImageOpacity = Cu;
                        //保存数据


                        Drarinia.Client.Common.Base.MessageBase.NotifyCallBack("UpdateUserConfigrations", () =>
                        {
                            // Runs as the callback of the UpdateUserConfigrations message and
                            // copies the saved opacity into the view model's configuration.
                            var vm = this.DataContext as SettingsViewModel;
                            vm.UserConfiguration.ImageOpacity = LoginUser.ImageOpacity;
                        }, LoginUser);
                    }
                });

            });


            Common.Base.MessageReceiver.MessageReceive(DataContext as ViewModels.SettingsViewModel, "UpdateSliderValue", (Arg) =>
           {

   
           });

        }



        private void slider_Loaded(object sender, RoutedEventArgs e)
        {
            LocalClientService LocalClientService = new LocalClientService();
            var LoginUser = LocalClientService.GetUserConfiguration((string y, Drarinia.Client.EntityModels.Login.UserConfiguration k) => y == CacheService.Current.User.UserName);
       
            // The starting position is the stored opacity times ten, the inverse of the division
            // in the throttled handler, so 0.5 shows as 5. If the stream is already subscribed,
            // this assignment flows through it, and the equality check then skips the write.
            slider.Value = LoginUser.ImageOpacity * 10;
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void slider_Loaded_1(object sender, RoutedEventArgs e)
        {
        }


      

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace-only name is rejected with an info message before any lookup
            // is made.
            if (string.IsNullOrWhiteSpace(TB.Text))
            {
                Drarinia.Client.Common.Base.MessageBase.Info("名称不能为空！");
                return;
            }
            else
            {

                var vm = this.DataContext as ViewModels.SettingsViewModel;
                // Loads the theme list for the cached user and domain type; the entry with
                // IsChecked set is the one read below.
                var Themes = new System.Collections.ObjectModel.ObservableCollection<Drarinia.Client.MapModels.StyleToColorVModel>((vm).LocalClientService.GetCurrentThemeColors(Service.StaticService.CacheService.Current.User.UserName, Service.StaticService.CacheService.Current.DomainType));


                // Candidate names are the checked theme's colour names that equal the domain type,
                // plus every name past index 5. For a theme with eight names, that is indices 6
                // and 7 plus any name matching the domain. GetCustomColorNames is waited on
                // synchronously through Result.
                ObservableCollection<MapModels.PaletteModelVModel> TNm = new ObservableCollection<MapModels.PaletteModelVModel>(vm.LocalClientService.GetCustomColorNames(Service.StaticService.CacheService.Current.User.UserName, Themes.FirstOrDefault(T => T.IsChecked).ColorNames.Where(T0 => T0.Name == CacheService.Current.DomainType.ToString() || Themes.FirstOrDefault(T => T.IsChecked).ColorNames.IndexOf(T0) > 5).ToList()).Result);
                // A new name gets a save prompt and an existing name gets a replace prompt. Both
                // confirm paths run AddCustomColorCommand with the typed text.
                if (!TNm.Any(T => T.Name == TB.Text))
                {
                    Drarinia.Client.Common.Base.MessageBase.Confirm($"确定保存 {TB.Text} 的主题颜色 ？", () =>
                    {

                        (this.DataContext as ViewModels.SettingsViewModel).AddCustomColorCommand.Execute(TB.Text);
                        isConfirm = true;

                    }, () =>
                    {


                    });
                }
                else
                    Drarinia.Client.Common.Base.MessageBase.Confirm("已经存在该主题颜色！确定替换吗？", () =>
                    {
                        (this.DataContext as ViewModels.SettingsViewModel).AddCustomColorCommand.Execute(TB.Text);
                        isConfirm = true;
                    }, delegate
                    {


                    });
            }
        }
    }
}
