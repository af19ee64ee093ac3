/*
 * Bindable view models for login, user settings and themes: a language flag, a user, two user
 * configurations, a palette colour, a theme with its colours, and a brush. Each property pairs a
 * field with a setter calling Prism's SetProperty. SetProperty stores the value and raises
 * PropertyChanged under the given name only when the value differs by the type's default equality.
 * UserConfigurationVModel starts several fields with values set at construction; the other classes
 * start at their type defaults. Collection properties notify only when a different collection
 * instance is assigned.
 */
namespace Drarinia.Client.MapModels
{
    using Drarinia.Client.EntityModels.Enums;
    using Drarinia.Client.EntityModels.Login;
    using Drarinia.Core.Model;
    using Prism.Mvvm;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Bindable mirror of FlagInfo, a language flag.
    /// </summary>
    public class FlagInfoVModel : BindableBase
    {
        /// <summary>
        /// IsSelected, IsTargetLang and IsSourceLang are independent flags. Nothing in this class
        /// keeps them consistent, so callers set each one.
        /// </summary>
        private bool _IsSelected;
        private string _ImageUrl;
        private int _Index;
        private string _LangCode;
        private bool _IsTargetLang;
        private bool _IsSourceLang;
        private string _Name;
        private string _ImageUrlSmall;
        private string _ImageUrlChecked;

        /// <summary>
        /// Because SetProperty skips equal values, setting IsSelected to true twice raises one
        /// notification. Handlers that react per change see it once.
        /// </summary>
        public bool IsSelected { get { return this._IsSelected; } set { this.SetProperty<bool>(ref this._IsSelected, value, "IsSelected"); } }
        public string ImageUrl { get { return this._ImageUrl; } set { this.SetProperty<string>(ref this._ImageUrl, value, "ImageUrl"); } }
        /// <summary>
        /// Index starts at 0 until a caller assigns it; this class never derives it from a list
        /// position.
        /// </summary>
        public int Index { get { return this._Index; } set { this.SetProperty<int>(ref this._Index, value, "Index"); } }
        public string LangCode { get { return this._LangCode; } set { this.SetProperty<string>(ref this._LangCode, value, "LangCode"); } }
        public bool IsTargetLang { get { return this._IsTargetLang; } set { this.SetProperty<bool>(ref this._IsTargetLang, value, "IsTargetLang"); } }
        public bool IsSourceLang { get { return this._IsSourceLang; } set { this.SetProperty<bool>(ref this._IsSourceLang, value, "IsSourceLang"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public string ImageUrlSmall { get { return this._ImageUrlSmall; } set { this.SetProperty<string>(ref this._ImageUrlSmall, value, "ImageUrlSmall"); } }
        public string ImageUrlChecked { get { return this._ImageUrlChecked; } set { this.SetProperty<string>(ref this._ImageUrlChecked, value, "ImageUrlChecked"); } }
    }

    /// <summary>
    /// Bindable mirror of UserInfo, with the language the user signed in with.
    /// </summary>
    public class UserInfoVModel : BindableBase
    {
        private string _UserName;
        private string _Email;
        private string _Password;
        private bool _IsRememberPw;
        private string _Avatar;
        /// <summary>
        /// DateTime equality compares ticks and ignores Kind. Assigning the same ticks as Local
        /// after Utc raises no change and keeps the old Kind.
        /// </summary>
        private DateTime _LoginDate;
        private LanguageType _LanguageType;

        public string UserName { get { return this._UserName; } set { this.SetProperty<string>(ref this._UserName, value, "UserName"); } }
        public string Email { get { return this._Email; } set { this.SetProperty<string>(ref this._Email, value, "Email"); } }
        public string Password { get { return this._Password; } set { this.SetProperty<string>(ref this._Password, value, "Password"); } }
        public bool IsRememberPw { get { return this._IsRememberPw; } set { this.SetProperty<bool>(ref this._IsRememberPw, value, "IsRememberPw"); } }
        public string Avatar { get { return this._Avatar; } set { this.SetProperty<string>(ref this._Avatar, value, "Avatar"); } }
        public DateTime LoginDate { get { return this._LoginDate; } set { this.SetProperty<DateTime>(ref this._LoginDate, value, "LoginDate"); } }
        /// <summary>
        /// An enum property, so the comparison is by numeric value; an undefined value cast into
        /// the enum is stored like any other.
        /// </summary>
        public LanguageType LanguageType { get { return this._LanguageType; } set { this.SetProperty<LanguageType>(ref this._LanguageType, value, "LanguageType"); } }
    }

    /// <summary>
    /// Bindable mirror of UserConfig.
    /// </summary>
    public class UserConfigVModel : BindableBase
    {
        /// <summary>
        /// No field here has an initializer: strings start null, booleans false, enums at their
        /// zero value, and DomainID at default(Guid).
        /// </summary>
        private bool _EnableImage;
        private bool _EnableAni;
        private string _ExportPath;
        private bool _IsBeforePagrah;
        private bool _IsDoubleLang;
        private bool _IsRemembered;
        private string _UserName;
        private string _Password;
        private LocationEnum _Location;
        private LanguageEnum _UiLanguage;
        /// <summary>
        /// The property below shares its name with its enum type, which C# allows. Inside this
        /// class, DoubleLangEnum resolves to the property or the type depending on use.
        /// </summary>
        private DoubleLangEnum _DoubleLangEnum;
        private string _VersionName;
        private Guid _DomainID;

        public bool EnableImage { get { return this._EnableImage; } set { this.SetProperty<bool>(ref this._EnableImage, value, "EnableImage"); } }
        public bool EnableAni { get { return this._EnableAni; } set { this.SetProperty<bool>(ref this._EnableAni, value, "EnableAni"); } }
        /// <summary>
        /// ExportPath is stored as given; no check that the folder exists is made here.
        /// </summary>
        public string ExportPath { get { return this._ExportPath; } set { this.SetProperty<string>(ref this._ExportPath, value, "ExportPath"); } }
        public bool IsBeforePagrah { get { return this._IsBeforePagrah; } set { this.SetProperty<bool>(ref this._IsBeforePagrah, value, "IsBeforePagrah"); } }
        public bool IsDoubleLang { get { return this._IsDoubleLang; } set { this.SetProperty<bool>(ref this._IsDoubleLang, value, "IsDoubleLang"); } }
        public bool IsRemembered { get { return this._IsRemembered; } set { this.SetProperty<bool>(ref this._IsRemembered, value, "IsRemembered"); } }
        public string UserName { get { return this._UserName; } set { this.SetProperty<string>(ref this._UserName, value, "UserName"); } }
        public string Password { get { return this._Password; } set { this.SetProperty<string>(ref this._Password, value, "Password"); } }
        public LocationEnum Location { get { return this._Location; } set { this.SetProperty<LocationEnum>(ref this._Location, value, "Location"); } }
        public LanguageEnum UiLanguage { get { return this._UiLanguage; } set { this.SetProperty<LanguageEnum>(ref this._UiLanguage, value, "UiLanguage"); } }
        public DoubleLangEnum DoubleLangEnum { get { return this._DoubleLangEnum; } set { this.SetProperty<DoubleLangEnum>(ref this._DoubleLangEnum, value, "DoubleLangEnum"); } }
        public string VersionName { get { return this._VersionName; } set { this.SetProperty<string>(ref this._VersionName, value, "VersionName"); } }
        public Guid DomainID { get { return this._DomainID; } set { this.SetProperty<Guid>(ref this._DomainID, value, "DomainID"); } }
    }

    /// <summary>
    /// Bindable mirror of UserConfiguration, with its defaults.
    /// </summary>
    public class UserConfigurationVModel : BindableBase
    {
        /// <summary>
        /// Unlike the other classes here, several fields of this class get start values, evaluated
        /// each time an instance is built.
        /// </summary>
        private string _UserName;
        private bool _IsRemenbered;
        private string _DesPassword;
        private EffectType _EffectType;
        private string _ThemeName;
        private string _ColorName;
        /// <summary>
        /// Themes and Colors are held by reference. Adding to the list or dictionary in place
        /// raises nothing, so a binding refreshes only when a new instance is assigned.
        /// </summary>
        private List<string> _Themes;
        private Dictionary<string, List<string>> _Colors;
        private bool _EnableTransImage;
        /// <summary>
        /// ImageOpacity starts at 0.0; no range is enforced when it is set.
        /// </summary>
        private double _ImageOpacity;
        private string _DomainType;
        /// <summary>
        /// Read per instance from the current thread's culture, for example "en-US". A later change
        /// of culture does not update it.
        /// </summary>
        private string _UILang = System.Globalization.CultureInfo.CurrentCulture.Name;
        /// <summary>
        /// Resolved per instance to the current user's desktop folder; GetFolderPath gives an empty
        /// string when that folder is not available.
        /// </summary>
        private string _TranslateFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        private DoubleLangEnum _DoubleLang;
        /// <summary>
        /// The only enum field here with a start value; EffectType and DoubleLang start at their
        /// enums' zero value.
        /// </summary>
        private LocationEnum _StartLocation = LocationEnum.TopRight;
        private string _SoureLangCode;
        private string _TargetLangCode;
        /// <summary>
        /// All three image paths start at the same bundled pack resource, so they compare equal
        /// until one is replaced.
        /// </summary>
        private string _BigImagePath = "pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg";
        private string _NormalImagePath = "pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg";
        private string _SmallImagePath = "pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg";
        private string _MemoryDomainTypeID;
        /// <summary>
        /// Like Themes, Flags notifies only when a different list instance is assigned.
        /// </summary>
        private List<string> _Flags;
        private bool _RecentLogin;
        private string _ExtendInfo;

        public string UserName { get { return this._UserName; } set { this.SetProperty<string>(ref this._UserName, value, "UserName"); } }
        /// <summary>
        /// The property name passed to SetProperty is spelled exactly as the property,
        /// IsRemenbered, so a binding must use that spelling.
        /// </summary>
        public bool IsRemenbered { get { return this._IsRemenbered; } set { this.SetProperty<bool>(ref this._IsRemenbered, value, "IsRemenbered"); } }
        public string DesPassword { get { return this._DesPassword; } set { this.SetProperty<string>(ref this._DesPassword, value, "DesPassword"); } }
        public EffectType EffectType { get { return this._EffectType; } set { this.SetProperty<EffectType>(ref this._EffectType, value, "EffectType"); } }
        public string ThemeName { get { return this._ThemeName; } set { this.SetProperty<string>(ref this._ThemeName, value, "ThemeName"); } }
        public string ColorName { get { return this._ColorName; } set { this.SetProperty<string>(ref this._ColorName, value, "ColorName"); } }
        public List<string> Themes { get { return this._Themes; } set { this.SetProperty<List<string>>(ref this._Themes, value, "Themes"); } }
        public Dictionary<string, List<string>> Colors { get { return this._Colors; } set { this.SetProperty<Dictionary<string, List<string>>>(ref this._Colors, value, "Colors"); } }
        public bool EnableTransImage { get { return this._EnableTransImage; } set { this.SetProperty<bool>(ref this._EnableTransImage, value, "EnableTransImage"); } }
        public double ImageOpacity { get { return this._ImageOpacity; } set { this.SetProperty<double>(ref this._ImageOpacity, value, "ImageOpacity"); } }
        public string DomainType { get { return this._DomainType; } set { this.SetProperty<string>(ref this._DomainType, value, "DomainType"); } }
        public string UILang { get { return this._UILang; } set { this.SetProperty<string>(ref this._UILang, value, "UILang"); } }
        public string TranslateFilePath { get { return this._TranslateFilePath; } set { this.SetProperty<string>(ref this._TranslateFilePath, value, "TranslateFilePath"); } }
        public DoubleLangEnum DoubleLang { get { return this._DoubleLang; } set { this.SetProperty<DoubleLangEnum>(ref this._DoubleLang, value, "DoubleLang"); } }
        public LocationEnum StartLocation { get { return this._StartLocation; } set { this.SetProperty<LocationEnum>(ref this._StartLocation, value, "StartLocation"); } }
        public string SoureLangCode { get { return this._SoureLangCode; } set { this.SetProperty<string>(ref this._SoureLangCode, value, "SoureLangCode"); } }
        public string TargetLangCode { get { return this._TargetLangCode; } set { this.SetProperty<string>(ref this._TargetLangCode, value, "TargetLangCode"); } }
        public string BigImagePath { get { return this._BigImagePath; } set { this.SetProperty<string>(ref this._BigImagePath, value, "BigImagePath"); } }
        public string NormalImagePath { get { return this._NormalImagePath; } set { this.SetProperty<string>(ref this._NormalImagePath, value, "NormalImagePath"); } }
        public string SmallImagePath { get { return this._SmallImagePath; } set { this.SetProperty<string>(ref this._SmallImagePath, value, "SmallImagePath"); } }
        public string MemoryDomainTypeID { get { return this._MemoryDomainTypeID; } set { this.SetProperty<string>(ref this._MemoryDomainTypeID, value, "MemoryDomainTypeID"); } }
        public List<string> Flags { get { return this._Flags; } set { this.SetProperty<List<string>>(ref this._Flags, value, "Flags"); } }
        public bool RecentLogin { get { return this._RecentLogin; } set { this.SetProperty<bool>(ref this._RecentLogin, value, "RecentLogin"); } }
        public string ExtendInfo { get { return this._ExtendInfo; } set { this.SetProperty<string>(ref this._ExtendInfo, value, "ExtendInfo"); } }
    }

    /// <summary>
    /// Bindable mirror of PaletteModel, a theme colour.
    /// </summary>
    public class PaletteModelVModel : BindableBase
    {
        /// <summary>
        /// IsCustom and IsChecked are plain flags, and the name, path and colour fields are strings
        /// whose format nothing here checks.
        /// </summary>
        private bool _IsCustom;
        private bool _IsChecked;
        private string _Path;
        private string _Name;
        private string _CurrentName;
        private string _CoreColor;

        public bool IsCustom { get { return this._IsCustom; } set { this.SetProperty<bool>(ref this._IsCustom, value, "IsCustom"); } }
        public bool IsChecked { get { return this._IsChecked; } set { this.SetProperty<bool>(ref this._IsChecked, value, "IsChecked"); } }
        public string Path { get { return this._Path; } set { this.SetProperty<string>(ref this._Path, value, "Path"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public string CurrentName { get { return this._CurrentName; } set { this.SetProperty<string>(ref this._CurrentName, value, "CurrentName"); } }
        public string CoreColor { get { return this._CoreColor; } set { this.SetProperty<string>(ref this._CoreColor, value, "CoreColor"); } }
    }

    /// <summary>
    /// Bindable mirror of StyleToColor: a theme and its colours.
    /// </summary>
    public class StyleToColorVModel : BindableBase
    {
        private string _StyleName;
        private bool _IsChecked;
        /// <summary>
        /// This theme's IsChecked and each colour's IsChecked are separate values, and this class
        /// links none of them. Replacing an item inside ColorNames raises nothing here.
        /// </summary>
        private List<PaletteModelVModel> _ColorNames;

        public string StyleName { get { return this._StyleName; } set { this.SetProperty<string>(ref this._StyleName, value, "StyleName"); } }
        public bool IsChecked { get { return this._IsChecked; } set { this.SetProperty<bool>(ref this._IsChecked, value, "IsChecked"); } }
        public List<PaletteModelVModel> ColorNames { get { return this._ColorNames; } set { this.SetProperty<List<PaletteModelVModel>>(ref this._ColorNames, value, "ColorNames"); } }
    }

    /// <summary>
    /// Bindable mirror of BrushModel; Index is its place in the colour list.
    /// </summary>
    public class BrushVModel : BindableBase
    {
        private string _Name;
        /// <summary>
        /// Kept as text in the theme's #AARRGGBB form, for example "#FF336699" for opaque
        /// blue-grey. Any string is accepted here without parsing.
        /// </summary>
        private string _Value;
        /// <summary>
        /// Set by whoever builds the colour list; it is not recomputed when items are reordered or
        /// removed.
        /// </summary>
        private int _Index;

        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public string Value { get { return this._Value; } set { this.SetProperty<string>(ref this._Value, value, "Value"); } }
        public int Index { get { return this._Index; } set { this.SetProperty<int>(ref this._Index, value, "Index"); } }
    }
}
