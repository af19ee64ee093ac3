/*
 * A view model for a dialog that edits the colors of the current theme. On load it reads the
 * user's checked theme and color scheme, builds the brush list shown in the dialog in a fixed
 * order, and keeps a second list of the values as loaded. The color-change and reset commands
 * write colors into the Pallette of a PaletteManager taken from the GenericV2.xaml resource
 * dictionary, finding the Pallette property by brush name through reflection. Adding a custom
 * color saves the current brushes under a name, then sends a SetThemeColor message whose callback
 * publishes an updated user configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Prism.Interactivity.InteractionRequest;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Themes;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Client.Common;
using System.Reflection;
using System.Windows;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    public class ThemeColorSettingsViewModel : ViewModelBase, IInteractionRequestAware
    {
        #region 私有成员

        /// <summary>
        /// Stored as ICallBackNotification, so the Notification setter's cast throws
        /// InvalidCastException for any non-null notification of another type.
        /// </summary>
        private ICallBackNotification _notification;
        private ObservableCollection<BrushVModel> _Brushes;

        #endregion

        #region 公共成员

        public RelayCommand OKCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public Action FinishInteraction { get; set; }
        public INotification Notification
        {
            get { return this._notification; }
            set
            {
                this.SetProperty(ref this._notification, (ICallBackNotification) value, "Notification");
            }
        }

        #endregion
        /// <summary>
        /// Shared by every command and by InitBrushes for all reads and writes of theme, color and
        /// configuration data.
        /// </summary>
        public LocalClientService LocalClientService = new LocalClientService();
        public ThemeColorSettingsViewModel()
        {
            // The command parameter's ToString() is the custom scheme name, so a null parameter
            // throws. The brushes are saved under the current user and theme with that name.
            AddCustomColorCommand = new RelayCommand((obj) =>
            {
                string customName = obj.ToString();
                LocalClientService.SetCustomColors(CacheService.Current.User.UserName, CacheService.Current.ThemeName, customName, Brushes.Select(T => ExtendBrushModelMapper.MapVmodelToEntity(T)).ToList());
                // The tuple passes the theme, the new scheme name and true. The callback then
                // rebuilds the user configuration.
                MessageBase.NotifyCallBack("SetThemeColor",
                       () =>
                       {
                           // Loads the configuration whose user name matches the current user,
                           // points it at the current theme and the new scheme, and publishes it
                           // as UpdateUserConfigrations.
                           var config = ExtendUserConfigurationMapper.MapVmodelToEntity(LocalClientService.GetUserConfiguration((y, k) => y == CacheService.Current.User.UserName));
                           config.ThemeName = CacheService.Current.ThemeName;
                           config.ColorName = customName;
                           MessageBase.NotifyObject("UpdateUserConfigrations", config);
                       },
                       (CacheService.Current.ThemeName, customName, true));
            });

            // Restores one brush to its loaded value. The brush name must match both a Pallette
            // property and an entry in TmpBrushModels, or the lookup throws.
            ResetColorCommand = new RelayCommand((obj) =>
            {
                var model = obj as BrushVModel;
                var rd = Application.LoadComponent(new Uri("/Drarinia.Client.Controls;component/Themes/GenericV2.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                var paletteManager = rd["paletteManager"] as PaletteManager;
                var model2= typeof(Pallette).GetProperties().FirstOrDefault(T => T.Name == model.Name);
                // ConvertFromString parses text such as "#FF336699" into a Color. That color is
                // set on the matching Pallette property.
                model2.SetValue(paletteManager.Pallette, (Color)ColorConverter.ConvertFromString(TmpBrushModels.First(T => T.Name == model.Name).Value));
            });
            // Restores every brush recorded in TmpBrushModels and reloads the resource dictionary
            // for each entry. It needs InitBrushes to have filled TmpBrushModels first.
            ResetAllColorCommand = new RelayCommand(() =>
            {
                TmpBrushModels.ForEach((model) =>
                {
                    var rd = Application.LoadComponent(new Uri("/Drarinia.Client.Controls;component/Themes/GenericV2.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                    var paletteManager = rd["paletteManager"] as PaletteManager;
                    var model2 = typeof(Pallette).GetProperties().FirstOrDefault(T => T.Name == model.Name);
                    model2.SetValue(paletteManager.Pallette, (Color)ColorConverter.ConvertFromString(model.Value));
                });
            });
            // Applies the brush's current Value to the Pallette property of the same name as soon
            // as a color is edited.
            ColorChangedCommand = new RelayCommand(obj =>
            {
                var rd = Application.LoadComponent(new Uri("/Drarinia.Client.Controls;component/Themes/GenericV2.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                var paletteManager = rd["paletteManager"] as PaletteManager;
                var model = obj as BrushVModel;
                var model2 = typeof(Pallette).GetProperties().FirstOrDefault(T => T.Name == model.Name);
                model2.SetValue(paletteManager.Pallette, (Color)ColorConverter.ConvertFromString(model.Value));
            });
        }

        /// <summary>
        /// Change notification fires only when the whole collection is replaced, not when a single
        /// brush changes.
        /// </summary>
        public ObservableCollection<BrushVModel> Brushes
        {
            get { return _Brushes; }
            set
            {
                _Brushes = value;
                base.RaisePropertyChanged("Brushes");
            }
        }
        public RelayCommand ColorChangedCommand { get; set; }

        public RelayCommand ResetColorCommand { get; set; }
        public RelayCommand ResetAllColorCommand { get; set; }
        public RelayCommand AddCustomColorCommand { get; set; }
        /// <summary>
        /// Values as they were at load time. Both reset commands read from it.
        /// </summary>
        private List<BrushModel> TmpBrushModels { get; set; }
        /// <summary>
        /// The base load logic runs first, then the brush lists are filled.
        /// </summary>
        public override void LoadedAction()
        {
            base.LoadedAction();
            InitBrushes();
        }
        private void InitBrushes()
        {
            // At least one theme entry must be checked, or reading StyleName throws.
            var models = LocalClientService.GetCurrentThemeColors(CacheService.Current.User.UserName, CacheService.Current.DomainType);
            var themeName = models.FirstOrDefault(t => t.IsChecked).StyleName;
            string colorName = "";
            // A checked built-in color name supplies name/value pairs from GetColorBrushes.
            // Otherwise the user's checked custom scheme is used.
            if (models.FirstOrDefault(t => t.IsChecked).ColorNames.FirstOrDefault(T=>T.IsChecked)!=null)
            {
                colorName = models.FirstOrDefault(t => t.IsChecked).ColorNames.FirstOrDefault(T => T.IsChecked).Name;
                var brushes = LocalClientService.GetColorBrushes(themeName, colorName);

                var nbs = brushes.Select(T => new BrushVModel
                {
                    Name = T.Item1,
                    Value = T.Item2
                }).ToList();
                Brushes = new ObservableCollection<BrushVModel>(SortBrush(nbs));
                TmpBrushModels = brushes.Select(T => new BrushModel
                {
                    Name=T.Item1,
                    Value=T.Item2
                }).ToList();
            }
            else
            {
                // .Result waits for the call to finish. If it returns no names, Brushes and
                // TmpBrushModels keep their earlier values. If names exist but none is checked,
                // reading Name throws.
                var modelVModels = LocalClientService.GetCustomColorNames(CacheService.Current.User.UserName, new List<PaletteModelVModel>()).Result;
                if (modelVModels.Count != 0)
                {
                    colorName = modelVModels.FirstOrDefault(T => T.IsChecked).Name;
                    var VModels = LocalClientService.GetCustomBrushes(CacheService.Current.User.UserName, themeName,colorName);
                    var neo = VModels.Select(T => ExtendBrushModelMapper.MapEntityToVModel(T)).ToList();
                    Brushes = new ObservableCollection<BrushVModel>(SortBrush(neo));
                    this.TmpBrushModels = VModels;
                }
            }
        }

        /// <summary>
        /// Gives the fifteen listed brush names the indexes 0 to 14 in order, for example
        /// ESMainColor 0 and ESMenuOverBack 14, then sorts by Index. Each name must be present, or
        /// the assignment throws. Callers pass lists, so the Index values set here stay on the same
        /// objects.
        /// </summary>
        private List<BrushVModel> SortBrush(IEnumerable<BrushVModel> brushes)
        {
            var index = 0;
            brushes.FirstOrDefault(T => T.Name == "ESMainColor").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESBlurColor").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESCloseColor").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESWindowHeaderBack").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESWindowNormalBack").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESWindowEnsureBack").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESWhiteText").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESText").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESMaskText").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESMFDarkBack").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESMFSelectedBack").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESMFText").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESMFDarkText").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESMenuForground").Index = index++;
            brushes.FirstOrDefault(T => T.Name == "ESMenuOverBack").Index = index++;
            // OrderBy is stable, so brushes with equal Index values keep their input order.
            return brushes.OrderBy(T => T.Index).ToList();
        }
    }
}
