/*
 * Backs a settings popup where the current user changes theme, color palette, background image and
 * its opacity, animation, start location, UI language and an export path, and edits single palette
 * colors live. Nothing is loaded until a "SettingLoaded" message arrives. Then the stored
 * configuration and theme colors are read through LocalClientService into bindable properties, and
 * the palette list is filled on a background task. Most commands change a field of
 * UserConfiguration and pass it on through MessageBase notifications such as
 * "UpdateUserConfigrations", "SetThemeColor" or "SetTheme", often with a callback that reloads
 * palettes and brushes. Color edits are written by reflection into the Pallette of the
 * "paletteManager" resource, and TmpBrushModels keeps the loaded values so CancelCommand can undo
 * those edits before it closes the popup through FinishInteraction.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Extessions;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.Themes;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Microsoft.Win32;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Drarinia.Client.Modules.Components.ViewModels
{
    /// <summary>
    /// View model for the settings popup; through IInteractionRequestAware, Prism's interaction
    /// framework gives it the Notification and the FinishInteraction delegate.
    /// </summary>
    public class SettingsViewModel : ViewModelBase, IInteractionRequestAware
    {
        /// <summary>
        /// Shared service instance used by most commands; GetThemeStyles and UpdateImageCommand
        /// declare a local variable of the same name, which hides this field inside them.
        /// </summary>
        public LocalClientService LocalClientService = new LocalClientService();
        /// <summary>
        /// Name of the checked palette, set by GetThemeStyles and ChangeThemeColorCommand, and
        /// compared in DeleteCurrentColorCommand with the first palette's name.
        /// </summary>
        string _ColorName = "";
        /// <summary>
        /// Starts as "Custom"; SaveThemeColorCommand uses it as the default save name and the
        /// export dialog uses it as the file name.
        /// </summary>
        string _CustomColorName = "Custom";
        bool _IsCustomColor = false;
        bool _IsShowAttched;
        /// <summary>
        /// Created empty so bindings have a collection before GetThemeStyles replaces it.
        /// </summary>
        ObservableCollection<PaletteModelVModel> _PaletteLists = new ObservableCollection<PaletteModelVModel>();
        private UserConfigVModel userConfig;
        /// <summary>
        /// Holds the stored opacity times ten, for example a stored 0.6 is kept as 6.
        /// </summary>
        private double _ImageOpactity;
        private ObservableCollection<BrushVModel> _Brushes;
        private ICallBackNotification _notification;
        private RelayCommand _ChangePathCommand;
        private StyleToColorVModel _ThemeItem;
        private ObservableCollection<AttchedModel> _AttchedList;
        private AttchedModel _AttchedItem;
        private ObservableCollection<StyleToColorVModel> _Themes;
        private PaletteModelVModel _PaletteItem;
        /// <summary>
        /// Carries the UI language and whether animation is on, copied from the configuration in
        /// InitData.
        /// </summary>
        private VersionModel _DomainUserInfo;
        /// <summary>
        /// Mirrors UserConfiguration.TranslateFilePath; ChangePathCommand keeps the two equal.
        /// </summary>
        private string _ExportPath;

        public SensiorSetUIModel SensiorSetUIModel { get; set; }

        public BasicSetUIModel BasicSetUIModel { get; set; }

        public string ColorName
        {
            get { return _ColorName; }
            set
            {
                _ColorName = value;
                RaisePropertyChanged("ColorName");
            }
        }

        public string CustomColorName
        {
            get { return _CustomColorName; }
            set
            {
                _CustomColorName = value;
                RaisePropertyChanged("CustomColorName");
            }
        }

        public RelayCommand ShowAttchedCommand { get; set; }

        public RelayCommand HideAttchedCommand { get; set; }

        public bool IsShowAttched
        {
            get { return _IsShowAttched; }
            set
            {
                _IsShowAttched = value;
                RaisePropertyChanged("IsShowAttched");
            }
        }

        public UserConfigVModel UserConfig
        {
            get { return userConfig; }
            set
            {
                userConfig = value;
                RaisePropertyChanged("UserConfig");
            }
        }

        public bool IsCustomColor
        {
            get { return _IsCustomColor; }
            set
            {
                _IsCustomColor = value;
                RaisePropertyChanged("IsCustomColor");
            }
        }

        /// <summary>
        /// On the scale of the stored value times ten; InitData and OpacityChangedCommand both
        /// multiply by 10 before assigning.
        /// </summary>
        public double ImageOpacity
        {
            get { return _ImageOpactity; }
            set
            {
                _ImageOpactity = value;
                RaisePropertyChanged("ImageOpacity");
            }
        }

        public ObservableCollection<BrushVModel> Brushes
        {
            get { return _Brushes; }
            set
            {
                _Brushes = value;
                RaisePropertyChanged("Brushes");
            }
        }

        /// <summary>
        /// Entity form of the user's stored configuration, loaded in InitData and reloaded in the
        /// AddCustomColorCommand callback; commands change it in place and send it with
        /// "UpdateUserConfigrations".
        /// </summary>
        public UserConfiguration UserConfiguration { get; set; }

        public RelayCommand OKCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public RelayCommand UpdateImageCommand { get; set; }

        public RelayCommand OpacityChangedCommand { get; set; }

        public RelayCommand ColorChangedCommand { get; set; }

        public RelayCommand ResetColorCommand { get; set; }

        public RelayCommand ResetAllColorCommand { get; set; }

        public RelayCommand AddCustomColorCommand { get; set; }

        public RelayCommand SaveThemeColorCommand { get; set; }

        public RelayCommand DeleteCurrentColorCommand { get; set; }

        public Action FinishInteraction { get; set; }

        /// <summary>
        /// Hides the base member; the setter casts to ICallBackNotification, so a non-null
        /// notification of another type throws InvalidCastException, while OK and Cancel use the
        /// field to report the result.
        /// </summary>
        public new INotification Notification
        {
            get { return _notification; }
            set { SetProperty(ref _notification, (ICallBackNotification)value); }
        }

        /// <summary>
        /// Raised by ShowThemeColorCommand to open a nested popup with a localized title.
        /// </summary>
        public InteractionRequest<ICallBackNotification> CallThemeColorSettingsRequest { get; set; }

        public RelayCommand LocationCommand { get; set; }

        public RelayCommand ChangePathCommand
        {
            get { return _ChangePathCommand; }
            set
            {
                _ChangePathCommand = value;
                RaisePropertyChanged("ChangePathCommand");
            }
        }

        public RelayCommand ExportTelbezoColorFileCommand { get; set; }

        public RelayCommand OpenTelbezoColorFileCommand { get; set; }

        public RelayCommand ShowThemeColorCommand { get; set; }

        public RelayCommand EnableIsImageCommand { get; set; }

        public RelayCommand HandleAniEnableCommand { get; set; }

        public RelayCommand HandleShowAdornerCommand { get; set; }

        public StyleToColorVModel ThemeItem
        {
            get { return _ThemeItem; }
            set
            {
                _ThemeItem = value;
                RaisePropertyChanged("ThemeItem");
            }
        }

        public ObservableCollection<AttchedModel> AttchedList
        {
            get { return _AttchedList; }
            set
            {
                _AttchedList = value;
                RaisePropertyChanged("AttchedList");
            }
        }

        public AttchedModel AttchedItem
        {
            get { return _AttchedItem; }
            set
            {
                _AttchedItem = value;
                RaisePropertyChanged("AttchedItem");
            }
        }

        public ObservableCollection<StyleToColorVModel> Themes
        {
            get { return _Themes; }
            set
            {
                _Themes = value;
                RaisePropertyChanged("Themes");
            }
        }

        public PaletteModelVModel PaletteItem
        {
            get { return _PaletteItem; }
            set
            {
                _PaletteItem = value;
                RaisePropertyChanged("PaletteItem");
            }
        }

        public ObservableCollection<PaletteModelVModel> PaletteLists
        {
            get { return _PaletteLists; }
            set
            {
                _PaletteLists = value;
                RaisePropertyChanged("PaletteLists");
            }
        }

        public VersionModel DomainUserInfo
        {
            get { return _DomainUserInfo; }
            set
            {
                _DomainUserInfo = value;
                RaisePropertyChanged("DomainUserInfo");
            }
        }

        public string ExportPath
        {
            get { return _ExportPath; }
            set
            {
                _ExportPath = value;
                RaisePropertyChanged("ExportPath");
            }
        }

        public RelayCommand ChangeThemeColorCommand { get; set; }

        public RelayCommand ChangeThemeCommand { get; set; }

        public RelayCommand ChangeUILangCommand { get; set; }

        /// <summary>
        /// The constructor creates the sub-models and subscribes to "SettingLoaded"; until that
        /// message arrives UserConfiguration, Themes and TmpBrushModels stay unset, so commands
        /// that read them depend on it having arrived first.
        /// </summary>
        public SettingsViewModel()
        {
            UserConfig = new UserConfigVModel();
            BasicSetUIModel = new BasicSetUIModel();
            SensiorSetUIModel = new SensiorSetUIModel();
            CallThemeColorSettingsRequest = new InteractionRequest<ICallBackNotification>();
            // The message data is not used; InitData runs to the end before GetThemeStyles starts,
            // so the brushes are loaded before the palette list.
            MessageReceiver.MessageReceive(this, "SettingLoaded", async (data) =>
            {
                InitData();
                await GetThemeStyles();
            });
            InitCommand();
        }

        /// <summary>
        /// Gives each known brush name a fixed display position by handing out k = 0, 1, 2 and so
        /// on, then sorts by Index. For example ESMainColor gets 0, ESBlurColor 1, ESSqureMenuEage
        /// 2 and ESCloseColor 3. Names that must be present are looked up without a null check, so
        /// a missing one throws NullReferenceException. Brushes not named here keep their current
        /// Index and sort by that value.
        /// </summary>
        List<BrushVModel> SortBrush(List<BrushVModel> brushes)
        {
            int k = 0;
            brushes.FirstOrDefault(T => T.Name == "ESMainColor").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESBlurColor").Index = k++;
            // When this brush is missing, a new entry takes position 2 and copies ESMainColor's
            // value, so the list always has an editable row for it.
            if (brushes.FirstOrDefault(T => T.Name == "ESSqureMenuEage") != null)
            {
                brushes.FirstOrDefault(T => T.Name == "ESSqureMenuEage").Index = k++;
            }
            else
            {
                brushes.Add(new BrushVModel
                {
                    Index = k++,
                    Name = "ESSqureMenuEage",
                    Value = brushes.FirstOrDefault(T => T.Name == "ESMainColor").Value
                });
            }
            brushes.FirstOrDefault(T => T.Name == "ESCloseColor").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESWindowHeaderBack").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESWindowNormalBack").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESWindowEnsureBack").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESWhiteText").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESText").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESMaskText").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESMFDarkBack").Index = k++;
            // Same rule: a missing ESMFDarkTitle is added with ESMFDarkBack's value.
            if (brushes.FirstOrDefault(T => T.Name == "ESMFDarkTitle") != null)
            {
                brushes.FirstOrDefault(T => T.Name == "ESMFDarkTitle").Index = k++;
            }
            else
            {
                brushes.Add(new BrushVModel
                {
                    Index = k++,
                    Name = "ESMFDarkTitle",
                    Value = brushes.FirstOrDefault(T => T.Name == "ESMFDarkBack").Value
                });
            }
            brushes.FirstOrDefault(T => T.Name == "ESMFSelectedBack").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESMFText").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESMFDarkText").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESMenuForground").Index = k++;
            brushes.FirstOrDefault(T => T.Name == "ESMenuOverBack").Index = k++;
            // A missing ESMFDoubleNo is added with ESMaskText's value as the last position.
            if (brushes.FirstOrDefault(T => T.Name == "ESMFDoubleNo") != null)
            {
                brushes.FirstOrDefault(T => T.Name == "ESMFDoubleNo").Index = k++;
            }
            else
            {
                brushes.Add(new BrushVModel
                {
                    Index = k++,
                    Name = "ESMFDoubleNo",
                    Value = brushes.FirstOrDefault(T => T.Name == "ESMaskText").Value
                });
            }
            // OrderBy is stable, so brushes with equal Index keep their input order.
            return brushes.OrderBy(T => T.Index).ToList();
        }

        /// <summary>
        /// Snapshot of the brush values as loaded from storage; ResetColorCommand,
        /// ResetAllColorCommand and CancelCommand write it back into the live Pallette. It is
        /// assigned only in InitBrushes.
        /// </summary>
        List<BrushModel> TmpBrushModels { get; set; }

        /// <summary>
        /// Loads the brushes of the checked theme. If that theme has a checked built-in color name,
        /// its brushes come from GetColorBrushes. Otherwise the user's custom color names are read
        /// and the checked custom entry's brushes are used. If there are no custom names either,
        /// Brushes and TmpBrushModels keep their earlier values.
        /// </summary>
        void InitBrushes()
        {
            var themes = LocalClientService.GetCurrentThemeColors(CacheService.Current.User.UserName, CacheService.Current.DomainType);
            // A checked theme is required; without one, FirstOrDefault returns null and reading
            // StyleName throws.
            var themeName = themes.FirstOrDefault(t => t.IsChecked).StyleName;
            var colorName = "";
            if (themes.FirstOrDefault(t => t.IsChecked).ColorNames.FirstOrDefault(T => T.IsChecked) != null)
            {
                colorName = themes.FirstOrDefault(t => t.IsChecked).ColorNames.FirstOrDefault(T => T.IsChecked).Name;
                var source = LocalClientService.GetColorBrushes(themeName, colorName);
                // Each source tuple carries the brush name in Item1 and the color string in Item2.
                var savedBrushes = source.Select(T => new BrushVModel { Name = T.Item1, Value = T.Item2 }).ToList();
                Brushes = new ObservableCollection<BrushVModel>(SortBrush(savedBrushes));
                // Built from the same source as new BrushModel objects, apart from the view models
                // in Brushes, so live edits through Brushes leave the snapshot unchanged.
                TmpBrushModels = source.Select(T => new BrushModel { Name = T.Item1, Value = T.Item2 }).ToList();
            }
            else
            {
                // Result blocks the calling thread until the asynchronous lookup finishes; an
                // empty palette list is passed, so only the user's own custom names are looked up
                // here.
                var clrCustoms = LocalClientService.GetCustomColorNames(CacheService.Current.User.UserName, new List<PaletteModelVModel>()).Result;
                if (clrCustoms.Count != 0)
                {
                    // When any custom names exist, one of them must be checked, or reading Name
                    // throws.
                    colorName = clrCustoms.FirstOrDefault(T => T.IsChecked).Name;
                    var customBrushes = LocalClientService.GetCustomBrushes(CacheService.Current.User.UserName, themeName, colorName);
                    var savedBrushes = customBrushes.Select(T => T.MapEntityToVModel()).ToList();

                    Brushes = new ObservableCollection<BrushVModel>(SortBrush(savedBrushes));
                    TmpBrushModels = customBrushes;
                }
            }
        }

        /// <summary>
        /// Runs the base loaded action, loads the current user's configuration, copies its fields
        /// into the bindable properties, pushes the opacity to the slider, loads brushes, clears
        /// the custom-color flag and builds the attachment list.
        /// </summary>
        void InitData()
        {
            base.LoadedAction();
            // The predicate selects the configuration entry whose name matches the cached user;
            // the returned view model is mapped to the entity form kept in UserConfiguration.
            UserConfiguration = LocalClientService.GetUserConfiguration((name, config) => name == CacheService.Current.User.UserName).MapVmodelToEntity();
            ExportPath = UserConfiguration.TranslateFilePath;
            UserConfig = new UserConfigVModel
            {
                IsRemembered = UserConfiguration.IsRemenbered,
                EnableImage = UserConfiguration.EnableTransImage,
                Location = UserConfiguration.StartLocation
            };
            // Animation counts as enabled only for EffectType.Swing; any other effect type shows
            // as off.
            DomainUserInfo = new VersionModel { UILanguage = UserConfiguration.UILang, EnabledAni = UserConfiguration.EffectType == EffectType.Swing ? true : false };
            // A stored 0.8 becomes 8, and that scaled value is what "UpdateSliderValue" sends.
            ImageOpacity = UserConfiguration.ImageOpacity * 10;
            MessageBase.NotifyObject("UpdateSliderValue", ImageOpacity);
            //themes
            InitBrushes();
            //colors
            IsCustomColor = false;
            //attachted
            AttchedList = new ObservableCollection<AttchedModel>(Enum.GetNames(typeof(AttchedType)).Select(t =>
            {
                var model = new AttchedModel();
                model.Name = t;
                model.AttchedType = (AttchedType)Enum.Parse(typeof(AttchedType), t);
                return model;
            }));
            // The default selection is the member whose name is "snow" in any letter case; First
            // throws if the enum has no such member.
            AttchedItem = AttchedList.First(T => T.Name.ToLower() == "snow");
        }

        /// <summary>
        /// Runs on a thread-pool task. It reloads Themes, then collects the checked theme's color
        /// names that either equal the DomainType text or sit at a position above 7 in ColorNames.
        /// With ten names, for example, positions 8 and 9 qualify, plus any entry named after the
        /// domain type. These go to GetCustomColorNames to build PaletteLists. If a palette is
        /// checked, both ColorName and CustomColorName take its name.
        /// </summary>
        public Task GetThemeStyles()
        {
            return Task.Run(async () =>
            {
                var LocalClientService = new LocalClientService();
                Themes = new ObservableCollection<StyleToColorVModel>(LocalClientService.GetCurrentThemeColors(CacheService.Current.User.UserName, CacheService.Current.DomainType));
                var plists = await LocalClientService.GetCustomColorNames(CacheService.Current.User.UserName, Themes.FirstOrDefault(T => T.IsChecked).ColorNames.Where(T0 => T0.Name == CacheService.Current.DomainType.ToString() || Themes.FirstOrDefault(T => T.IsChecked).ColorNames.IndexOf(T0) > 7).ToList());
                PaletteLists = new ObservableCollection<PaletteModelVModel>(plists);
                if (PaletteLists.FirstOrDefault(T => T.IsChecked) != null)
                {
                    CustomColorName = ColorName = PaletteLists.FirstOrDefault(T => T.IsChecked).Name;
                }
            });
        }

        void InitCommand()
        {
            // These two commands only switch the flag that shows or hides the attachment panel.
            ShowAttchedCommand = new RelayCommand(() => { IsShowAttched = true; });
            HideAttchedCommand = new RelayCommand(() => { IsShowAttched = false; });
            // The first entry of PaletteLists cannot be deleted. For any other name the user
            // confirms, the stored brushes for the current theme and ColorName are deleted, and
            // the view switches to the first palette.
            DeleteCurrentColorCommand = new RelayCommand(() =>
            {
                if (ColorName == this.PaletteLists.First().Name)
                {
                    MessageBase.Info(LanguageManager.Lang.StringMsg_DontDeleteColor, null, Common.Base.MessageType.Info);
                }
                else
                {
                    MessageBase.Confirm($"{LanguageManager.Lang.StringMsg_EnsureDeleteColor} {ColorName}?", () =>
                    {
                        LocalClientService.DeleteColorBrushes(CacheService.Current.User.UserName, CacheService.Current.ThemeName, ColorName);
                        var palette = this.PaletteLists.First();
                        // ChangeThemeColorCommand is assigned further down in InitCommand, but
                        // this lambda runs only when the user confirms, by which time it is set.
                        ChangeThemeColorCommand.Execute(palette);
                    });
                }
            });
            // Writes every Color property of the live Pallette to a .telbezo file, named by the
            // property and its color string. The palette manager is read from the first merged
            // resource dictionary under "paletteManager".
            ExportTelbezoColorFileCommand = new RelayCommand(() =>
            {
                // Uses the localized file-type label in the filter and offers CustomColorName as
                // the file name.
                var save = new SaveFileDialog { Filter = $"({LanguageManager.Lang.StringLabel_TELBEZOFile}) | *.telbezo;", RestoreDirectory = true, FileName = CustomColorName };
                if (save.ShowDialog() == true)
                {
                    var PaletteManager = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
                    var colors = typeof(Pallette).GetProperties().Where(p => p.PropertyType == typeof(Color)).ToList().Select(T => new BrushModel { Name = T.Name, Value = T.GetValue(PaletteManager.Pallette).ToString() }).ToList();
                    // BuildTelbezoColorFile reports success as a bool; only a false result shows
                    // the save-failed message.
                    var res = LocalClientService.BuildTelbezoColorFile(save.FileName, colors);
                    if (!res)
                    {
                        MessageBase.Info(LanguageManager.Lang.StringMsg_SaveFailed, null, Common.Base.MessageType.Info);
                    }
                }
            });
            // Imports a .telbezo file. ShowOpenColorFileDirectory returns the dialog result and
            // the chosen path. If loading gives null brushes nothing happens. Otherwise the import
            // is passed to SaveThemeColorCommand as a three-item list, so that "Ocean.telbezo" is
            // saved under the name "Ocean".
            OpenTelbezoColorFileCommand = new RelayCommand(() =>
             {
                 var clrmodel = LocalClientService.ShowOpenColorFileDirectory();
                 if (clrmodel.Item1 == true)
                 {
                     var brushes = LocalClientService.LoadTelbezoColorFile(clrmodel.Item2);
                     if (brushes != null)
                     {
                         SaveThemeColorCommand.Execute(new List<object> { "Import", Path.GetFileNameWithoutExtension(clrmodel.Item2), brushes });
                     }
                 }
             });
            // Saves the live palette under CustomColorName, or an imported palette when the
            // parameter is the list built by OpenTelbezoColorFileCommand. The name is checked
            // against the user's current palette names, and the user is asked to confirm either a
            // new save or a replacement before AddCustomColorCommand does the storing.
            SaveThemeColorCommand = new RelayCommand(async (obj) =>
            {
                var color = obj.ToString();
                var isImport = false;
                var colorName = CustomColorName;
                List<BrushModel> brushes = null;
                // The list's first item is only a marker; position 1 holds the name and position 2
                // the brush list.
                if (obj is List<object> list)
                {
                    colorName = list[1].ToString();
                    brushes = list[2] as List<BrushModel>;
                    isImport = true;
                }

                // An empty or whitespace-only name stops the save with an info message.
                if (string.IsNullOrWhiteSpace(colorName))
                {
                    MessageBase.Info(LanguageManager.Lang.StringMsg_SaveColorNullName, null, Common.Base.MessageType.Info);
                }
                else
                {
                    // Themes and palettes are read fresh into locals that hide the bound
                    // properties. Here the filter keeps color names at a position above 5, or the
                    // one named after the domain type.
                    var Themes = new ObservableCollection<StyleToColorVModel>(LocalClientService.GetCurrentThemeColors(CacheService.Current.User.UserName, CacheService.Current.DomainType));
                    var PaletteLists = new ObservableCollection<PaletteModelVModel>(await LocalClientService.GetCustomColorNames(CacheService.Current.User.UserName,
                        Themes.FirstOrDefault(T => T.IsChecked).ColorNames.Where(T0 => T0.Name == CacheService.Current.DomainType.ToString() || Themes.FirstOrDefault(T => T.IsChecked).ColorNames.IndexOf(T0) > 5).ToList()));
                    // A name not yet in the list takes the plain save path; an existing name takes
                    // the replace path.
                    var canSave = !PaletteLists.Any(T => T.Name == colorName);
                    if (canSave)
                    {
                        // On confirm, an import is handed over as a one-entry dictionary from name
                        // to brushes, and an ordinary save as the name alone; the cancel callback
                        // does nothing.
                        MessageBase.Confirm($"{LanguageManager.Lang.StringMsg_EnsureSaveColorName} {colorName}？", () =>
                        {
                            if (isImport)
                            {
                                var dic = new Dictionary<string, List<BrushModel>>();
                                dic.Add(colorName, brushes);
                                AddCustomColorCommand.Execute(dic);
                            }
                            else
                            {
                                AddCustomColorCommand.Execute(colorName);
                            }
                        }, () =>
                          {
                              return;
                          });
                    }
                    else
                    {
                        // Overwriting is refused when the name equals the checked palette and that
                        // palette is not custom. For example, with built-in "Blue" checked, saving
                        // as "Blue" only shows a message. A matching palette that is not checked
                        // goes on to the replace prompt.
                        if (PaletteLists.FirstOrDefault(t => t.IsChecked).Name == colorName && !PaletteLists.FirstOrDefault(t => t.IsChecked).IsCustom)
                        {
                            MessageBase.Info(LanguageManager.Lang.StringMsg_DontChangeDefaultColorName, null, Common.Base.MessageType.Info);
                            return;
                        }
                        MessageBase.Confirm($"{LanguageManager.Lang.StringMsg_HasExistsColorName} {colorName}{LanguageManager.Lang.StringMsg_EnsureReplace}", () =>
                        {
                            if (isImport)
                            {
                                var dic = new Dictionary<string, List<BrushModel>>();
                                dic.Add(colorName, brushes);
                                AddCustomColorCommand.Execute(dic);
                            }
                            else
                            {
                                AddCustomColorCommand.Execute(colorName);
                            }
                        }, () =>
                        {
                            return;
                        });
                    }
                }
            });
            // Stores brushes under the current theme and the given name. The live Brushes are
            // stored unless the parameter is a dictionary carrying imported brushes. Then
            // "SetThemeColor" is sent with (theme, name, true), the last value marking a custom
            // palette. Its callback reloads the configuration, records the theme and color,
            // rebuilds the theme's color list, sends the configuration, and reloads palettes and
            // brushes.
            AddCustomColorCommand = new RelayCommand(async (obj) =>
             {
                 var customName = obj.ToString();
                 var savedBrushes = Brushes;
                 if (obj is Dictionary<string, List<BrushModel>> dic)
                 {
                     // Only the dictionary's first key is used; SaveThemeColorCommand always
                     // builds it with exactly one.
                     customName = dic.Keys.First();
                     savedBrushes = new ObservableCollection<BrushVModel>(dic[customName].Select(T => T.MapEntityToVModel()));
                 }
                 await LocalClientService.SetCustomColors(CacheService.Current.User.UserName, CacheService.Current.ThemeName, customName, savedBrushes.Select(T => T.MapVmodelToEntity()).ToList());
                 MessageBase.NotifyCallBack("SetThemeColor", async () =>
                 {
                     UserConfiguration = LocalClientService.GetUserConfiguration((name, config) => name == CacheService.Current.User.UserName).MapVmodelToEntity();
                     UserConfiguration.ThemeName = CacheService.Current.ThemeName;
                     UserConfiguration.ColorName = customName;
                     var currentColors = LocalClientService.GetCurrentThemeColors(CacheService.Current.User.UserName, CacheService.Current.DomainType);
                     // The indexer adds or replaces the entry for the current theme; First throws
                     // if the current colors contain no theme with that style name.
                     UserConfiguration.Colors[CacheService.Current.ThemeName] = currentColors.First(t => t.StyleName == CacheService.Current.ThemeName).ColorNames.Select(t => t.Name).ToList();
                     MessageBase.NotifyObject("UpdateUserConfigrations", UserConfiguration);
                     await GetThemeStyles();
                     //reload
                     InitBrushes();
                     // Cleared after the reload so the view leaves custom-color editing.
                     IsCustomColor = false;
                 }, (CacheService.Current.ThemeName, customName, true));
             });
            // Restores one palette color from the snapshot. The Pallette property is found by
            // reflection under the brush's name, and the stored string, such as "#FF336699", is
            // parsed with ColorConverter before it is set.
            ResetColorCommand = new RelayCommand((obj) =>
            {
                var model = obj as BrushVModel;
                var PaletteManager = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
                var Pallette = typeof(Pallette).GetProperties().FirstOrDefault(T => T.Name == model.Name);
                Pallette.SetValue(PaletteManager.Pallette, (Color)ColorConverter.ConvertFromString(TmpBrushModels.First(T => T.Name == model.Name).Value));
            });
            // Writes every snapshot entry back into the live Pallette; the palette manager is
            // looked up again for each entry.
            ResetAllColorCommand = new RelayCommand(() =>
             {
                 TmpBrushModels.ForEach(model =>
                 {
                     var PaletteManager = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
                     var Pallette = typeof(Pallette).GetProperties().FirstOrDefault(T => T.Name == model.Name);
                     Pallette.SetValue(PaletteManager.Pallette, (Color)ColorConverter.ConvertFromString(model.Value));
                 });
             });
            // Applies an edited color to the live Pallette at once, so the UI previews it; nothing
            // is stored and TmpBrushModels is untouched, so reset and cancel can still undo it.
            ColorChangedCommand = new RelayCommand((obj) =>
             {
                 var PaletteManager = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
                 var model = obj as BrushVModel;
                 var Pallette = typeof(Pallette).GetProperties().FirstOrDefault(T => T.Name == model.Name);
                 Pallette.SetValue(PaletteManager.Pallette, (Color)ColorConverter.ConvertFromString(model.Value));
             });
            // The slider value arrives as text and is scaled by ten, for example "0.35" becomes
            // 3.5.
            OpacityChangedCommand = new RelayCommand((obj) =>
            {
                ImageOpacity = double.Parse(obj.ToString()) * 10;
            });
            // Lets the user pick a background image, records its path in the cache, and sends an
            // updated configuration whose callback copies the path into UserConfiguration.
            UpdateImageCommand = new RelayCommand(() =>
            {
                var res = ShowOpenImageFileDialog();
                // A cancelled dialog returns false or null, and then nothing changes.
                if (res.Item1 == true)
                {
                    #region 图片特效
                    CacheService.Current.ImagePath = res.Item2;
                    var PaletteManager = Application.Current.Resources.MergedDictionaries[0]["paletteManager"] as PaletteManager;
                    // When transparent images are enabled, the two assignments below leave
                    // PaletteManager.IsImage set to true.
                    if (UserConfiguration.EnableTransImage)
                    {
                        //图片透明
                        PaletteManager.IsImage = !UserConfiguration.EnableTransImage;
                        PaletteManager.IsImage = true;
                    }
                    #endregion

                    // A fresh configuration copy is loaded and changed here, so the message
                    // carries only this path change on top of the stored values.
                    var LocalClientService = new LocalClientService();
                    var temp = LocalClientService.GetUserConfiguration((name, config) => name == CacheService.Current.User.UserName);
                    temp.BigImagePath = CacheService.Current.ImagePath;
                    MessageBase.NotifyCallBack("UpdateUserConfigrations", () =>
                    {
                        UserConfiguration.BigImagePath = CacheService.Current.ImagePath;
                    }, temp);
                }
            });
            // Opens the nested theme-color popup through CallThemeColorSettingsRequest with the
            // localized settings title.
            ShowThemeColorCommand = new RelayCommand(() =>
            {
                var msg = LanguageManager.Lang.StringMenu_Settings;
                CallThemeColorSettingsRequest.Raise(new CallBackNotification() { Title = msg }, r =>
                {
                    r.Confirmed.TrueAction(() =>
                    {
                    });
                });
            });
            // Acts only when the checkbox value differs from the stored flag; the callback applies
            // the transparency setting and tells listeners through "UpdateUserImageTransparent".
            EnableIsImageCommand = new RelayCommand(() =>
            {
                if (UserConfiguration.EnableTransImage != UserConfig.EnableImage)
                {
                    UserConfiguration.EnableTransImage = UserConfig.EnableImage;
                    MessageBase.NotifyCallBack("UpdateUserConfigrations", () =>
                     {
                         LocalClientService.EnableIsImage(UserConfig.EnableImage);
                         MessageBase.Notify("UpdateUserImageTransparent", "");
                     }, UserConfiguration);
                }
            });
            // The parameter must be "True" or "False" in any letter case, or bool.Parse throws;
            // the flag goes to the cache and the extended settings are saved at once.
            HandleShowAdornerCommand = new RelayCommand(obj =>
            {
                CacheService.Current.ShowAdorner = bool.Parse(obj.ToString());
                LocalClientService.SaveExtend(UserConfiguration, true);
            });
            // True selects EffectType.Swing and false EffectType.Normal, and nothing is sent when
            // the effect already matches. The callback sets the time-span manager's IsZero to true
            // for Normal, which means animation off, and then tells listeners to refresh
            // animations.
            HandleAniEnableCommand = new RelayCommand(obj =>
            {
                if (UserConfiguration.EffectType != (bool.Parse(obj.ToString()) ? EffectType.Swing : EffectType.Normal))
                {
                    UserConfiguration.EffectType = bool.Parse(obj.ToString()) ? EffectType.Swing : EffectType.Normal;
                    MessageBase.NotifyCallBack("UpdateUserConfigrations", () =>
                     {
                         TimeSpanManager.TimeManger.IsZero = UserConfiguration.EffectType == EffectType.Swing ? false : true;
                         LocalClientService.ChangeTimeSpan(UserConfiguration.EffectType == EffectType.Swing ? false : true);
                         MessageBase.Notify("HandleRepeatAni", "");
                         MessageBase.Notify("UpdateAniEnabled", "");
                     }, UserConfiguration);
                }
            });
            // Acts only when the path changes; the new path is copied into ExportPath, UserConfig
            // and UserConfiguration so all three stay equal before it is sent.
            ChangePathCommand = new RelayCommand((obj) =>
            {
                if (UserConfiguration.TranslateFilePath != obj.ToString())
                {
                    ExportPath = UserConfig.ExportPath = UserConfiguration.TranslateFilePath = obj.ToString();
                    MessageBase.NotifyObject("UpdateUserConfigrations", UserConfiguration);
                }
            });
            // Marks the notification confirmed and closes the popup; it can always execute.
            OKCommand = new RelayCommand(() =>
            {
                _notification.Confirmed = true;
                FinishInteraction?.Invoke();
            }, () =>
            {
                return true;
            });

            // Undoes live palette edits from the snapshot before closing, then clears the callback
            // items and marks the notification not confirmed.
            CancelCommand = new RelayCommand(() =>
            {
                ResetAllColorCommand.Execute(null);
                _notification.CallBackItems = null;
                _notification.Confirmed = false;
                FinishInteraction?.Invoke();
            });

            // The parameter must be a LocationEnum member name, or Enum.Parse throws; nothing is
            // sent if the location is unchanged, and the callback copies the new value into
            // UserConfig.
            LocationCommand = new RelayCommand((obj) =>
            {
                var res = obj.ToString();
                if (UserConfiguration.StartLocation != (LocationEnum)Enum.Parse(typeof(LocationEnum), res.ToString()))
                {
                    UserConfiguration.StartLocation = (LocationEnum)Enum.Parse(typeof(LocationEnum), res.ToString());
                    MessageBase.NotifyCallBack("UpdateUserConfigrations", () =>
                     {
                         UserConfig.Location = UserConfiguration.StartLocation;
                     }, UserConfiguration);
                }
            });

            // Switches to the chosen palette within the checked theme. Only a change of theme or
            // color sends "SetThemeColor" with (theme, color, IsCustom). Its callback records the
            // choice, reloads themes, stores the palette names for the theme, sends the
            // configuration, updates both color names, and reloads palettes and brushes.
            ChangeThemeColorCommand = new RelayCommand((obj) =>
             {
                 #region 换颜色
                 var palette = obj as PaletteModelVModel;
                 var themeName = Themes.FirstOrDefault(T => T.IsChecked).StyleName;
                 var colorName = palette.Name;
                 if (UserConfiguration.ThemeName != themeName || UserConfiguration.ColorName != colorName)
                 {
                     MessageBase.NotifyCallBack("SetThemeColor", async () =>
                     {
                         UserConfiguration.ThemeName = themeName;
                         UserConfiguration.ColorName = colorName;
                         //更新当前chck
                         Themes = new ObservableCollection<StyleToColorVModel>(LocalClientService.GetCurrentThemeColors(CacheService.Current.User.UserName, CacheService.Current.DomainType));
                         var plists = await LocalClientService.GetCustomColorNames(CacheService.Current.User.UserName, Themes.FirstOrDefault(T => T.IsChecked).ColorNames.Where(T0 => T0.Name == CacheService.Current.DomainType.ToString() || Themes.FirstOrDefault(T => T.IsChecked).ColorNames.IndexOf(T0) > 5).ToList());
                         // The entry is keyed by the cached ThemeName, and the names kept are
                         // those GetCustomColorNames returned for the filtered color names.
                         UserConfiguration.Colors[CacheService.Current.ThemeName] = plists.Select(p => p.Name).ToList();
                         MessageBase.NotifyObject("UpdateUserConfigrations", UserConfiguration);
                         ColorName = palette.Name;
                         CustomColorName = $"{ColorName}";
                         await GetThemeStyles();
                         //reload
                         InitBrushes();
                     }, (themeName, colorName, palette.IsCustom));
                 }
                 #endregion
             });

            // The chosen theme's StyleName is used as the color name. CustomColorName is set even
            // when nothing changes, but "SetTheme" is sent only if that name differs from
            // UserConfiguration.ColorName. Its callback reloads palettes and brushes before it
            // records the name and sends the configuration.
            ChangeThemeCommand = new RelayCommand((obj) =>
            {
                var theme = obj as StyleToColorVModel;
                var colorName = theme.StyleName;
                CustomColorName = $"{colorName}";
                if (UserConfiguration.ColorName != colorName)
                {
                    MessageBase.NotifyCallBack("SetTheme", async () =>
                    {
                        await GetThemeStyles();

                        //reload
                        InitBrushes();
                        UserConfiguration.ColorName = colorName;
                        MessageBase.NotifyObject("UpdateUserConfigrations", UserConfiguration);
                    }, colorName);
                }
            });

            // Acts only on a real language change; "UpdateLangMenus" gets the new language, and
            // the configuration is sent from its callback.
            ChangeUILangCommand = new RelayCommand((obj) =>
            {
                if (UserConfiguration.UILang != obj.ToString())
                {
                    UserConfiguration.UILang = obj.ToString();
                    MessageBase.NotifyCallBack("UpdateLangMenus", () =>
                    {
                        MessageBase.NotifyObject("UpdateUserConfigrations", UserConfiguration);
                    }, UserConfiguration.UILang);
                }
            });
        }

        /// <summary>
        /// Sends the configuration only when the remember flag in UserConfig differs from the
        /// stored one.
        /// </summary>
        public void UpdateUserConfig()
        {
            if (UserConfiguration.IsRemenbered != UserConfig.IsRemembered)
            {
                UserConfiguration.IsRemenbered = UserConfig.IsRemembered;
                MessageBase.NotifyObject("UpdateUserConfigrations", UserConfiguration);
            }
        }

        /// <summary>
        /// Returns the dialog result, true when the user confirms, together with the chosen path,
        /// which is empty when the dialog is cancelled; the filter allows png, jpg, bmp, jpeg and
        /// gif files.
        /// </summary>
        internal static (bool?, string) ShowOpenImageFileDialog()
        {
            var open = new OpenFileDialog { Filter = $"({LanguageManager.Lang.StringLabel_ImageFile}) | *.png; *.jpg; *.bmp; *.jpeg; *.gif" };
            var result = open.ShowDialog();
            return (result, open.FileName);
        }
    }
}
