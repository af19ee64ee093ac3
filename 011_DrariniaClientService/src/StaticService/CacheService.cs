/*
 * Keeps the client's shared session state in one static CurrentInfo object, CacheService.Current,
 * and offers a lazily created CacheService singleton beside it. The static setters map login
 * entities to view models through the mapper classes and store the results on Current, so every
 * reader of Current sees what was stored last. CurrentInfo is a view model in which only
 * DomainType, IsZero, ShowAdorner and AdornerType raise change notifications. Its other members
 * are plain auto-properties. DomainPathUnique is computed on each read from DomainType and
 * IsNoServer.
 */
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Common.Service;
using Drarinia.Core.Model;
using System.Collections.Generic;
using System.Linq;
using Drarinia.Core.ClientService.Model;

namespace Drarinia.Client.Service.StaticService
{
    public class CacheService
    {
        /// <summary>
        /// Stays null until Instance is first read; the getter then creates it.
        /// </summary>
        private static CacheService instance = null;
        public static CacheService Instance
        {
            get
            {
                // Taking objlock around both the null check and the creation means threads that
                // read Instance at the same moment share one object instead of each building their
                // own.
                lock (objlock)
                {
                    if (instance == null)
                        instance = new CacheService();
                    return instance;
                }
            }
            // The setter assigns directly, outside the lock, and replaces whatever the getter
            // would otherwise return.
            set => instance = value;
        }
        private static object objlock = new object();
        /// <summary>
        /// The constructor is public, so objects other than Instance can exist. They all share the
        /// static Current.
        /// </summary>
        public CacheService()
        {
        }

        /// <summary>
        /// Current is static, so it belongs to the type and not to any instance. It starts as an
        /// empty CurrentInfo, so reading Current is never null unless null is assigned to it.
        /// </summary>
        public static CurrentInfo Current { get; set; } = new CurrentInfo();
        /// <summary>
        /// 设置用户信息
        /// </summary>
        /// <param name="user"></param>
        public static void SetUserInfo(UserInfo user)
        {
            // Replaces Current.User with a newly mapped view model instead of updating the
            // existing one. Code that kept the old reference will not see the new user.
            CacheService.Current.User = Drarinia.Client.Service.StaticService.UserInfoMapper.MapEntityToVModel(user);
        }
        /// <summary>
        /// 设置用户配置
        /// </summary>
        public static void SetUserConfig(UserConfig config)
        {
            Current.CurrentConfig = config;
        }
        /// <summary>
        /// 设置TARGETTAG
        /// </summary>
        /// <param name="currentFlags"></param>
        public static List<FlagInfoVModel> SetFlagInfo(List<FlagInfo> currentFlags)
        {
            // Builds a new list with one mapped view model for each input flag, keeping their
            // order. Because Select is used, a null currentFlags throws before Flags is changed.
            Current.Flags = currentFlags.Select(t => FlagInfoMapper.MapEntityToVModel(t)).ToList();
            // Returns the list that was just stored, so any change the caller makes to it also
            // changes Current.Flags.
            return Current.Flags;
        }
    }
    /// <summary>
    /// Only setters that call RaisePropertyChanged notify bindings. Assigning any auto-property
    /// here changes the value without telling the UI.
    /// </summary>
    public class CurrentInfo : ViewModelBase
    {
        /// <summary>
        /// 当前的主题
        /// </summary>
        public string ThemeName
        {
            get;
            set;
        }
        /// <summary>
        /// 当前的颜色
        /// </summary>
        public string ColorName
        {
            get;
            set;
        }
        /// <summary>
        /// 当前正在显示的项目
        /// </summary>
        public CurrentViewProcess? ViewProcess
        {
            get;
            set;
        }

        /// <summary>
        /// 临时的笔刷变量，仅在单次运行中生效.
        /// </summary>
        public List<BrushModel> TmpBrushes { get; set; } = new List<BrushModel>();
        /// <summary>
        /// When true, GetPathUnique appends " NoServerTest" to every path it returns.
        /// </summary>
        public bool IsNoServer { get; set; } = false;

        /// <summary>
        /// 临时的tagnames
        /// </summary>
        public List<FlagInfoVModel> Flags { get; set; }
        /// <summary>
        /// 当前登录的用户信息
        /// </summary>
        public UserInfoVModel User
        {
            get;
            set;
        }
        /// <summary>
        /// 临时替代BO Tagname的方法
        /// </summary>
        public List<FlagInfoVModel> AllFlags { get; set; }
        /// <summary>
        /// 菜单配置信息
        /// </summary>
        public List<MenuInfoVModel> Menus
        {
            get;
            set;
        }
        /// <summary>
        /// 服务器端的所有Domains
        /// </summary>
        public List<Domain> AllDomains
        {
            get;
            set;
        }
        /// <summary>
        /// 缓存的Memory库窗口
        /// </summary>
        public ExtendMenuInfoVModel MemoryLib { get; set; }
        /// <summary>
        /// 缓存的File库窗口
        /// </summary>
        public FileInfoVModel FileLib
        {
            get;
            set;
        }
        /// <summary>
        /// 显示的Memory、file窗口的类型
        /// </summary>
        public string ShowMemoryFileWindowType
        {
            get;
            set;
        }
        /// <summary>
        /// all菜单列表
        /// </summary>
        public List<MenuInfoVModel> AllMenuDomains
        {
            get;
            set;
        }
        /// <summary>
        /// 全部颜色表
        /// </summary>
        public List<PaletteModel> AllPalettes { get; set; }

        /// <summary>
        ///当前领域颜色表 
        /// </summary>
        public PaletteModel Palette { get; set; }
        /// <summary>
        /// 当前领域
        /// </summary>
        private DomainType _DomainType = DomainType.Normal;
        public DomainType DomainType
        {
            get { return _DomainType; }
            set
            {
                _DomainType = value;
                // Only "DomainType" is announced. DomainPathUnique depends on this value, but it
                // just shows the new domain the next time it is read.
                RaisePropertyChanged("DomainType");
            }
        }
        /// <summary>
        /// 当前领域ID
        /// </summary>
        public System.Guid DVersionID { get; set; }

        /// <summary>
        /// The setter discards every assignment. The value always comes from
        /// GetPathUnique(DomainType).
        /// </summary>
        public string DomainPathUnique
        {
            get { return GetPathUnique(DomainType); }
            set { }
        }

        /// <summary>
        /// Puts a domain-specific word in front of the base string. The word does not always match
        /// the enum name: Finance gives "Financial", Pharmaceuticals gives "International" and BI
        /// gives "Bo". For example, Medical with IsNoServer true gives "Medical TELBEZO
        /// NoServerTest". The domain is passed in, but IsNoServer is read from this instance.
        /// </summary>
        public string GetPathUnique(DomainType domainType)
        {
            string uniquePath = "TELBEZO";
            switch (domainType)
            {
                case DomainType.Medical:
                    uniquePath = $"Medical {uniquePath}";
                    break;
                case DomainType.Patent:
                    uniquePath = $"Patent {uniquePath}";
                    break;
                case DomainType.Finance:
                    uniquePath = $"Financial {uniquePath}";
                    break;
                case DomainType.Pharmaceuticals:
                    uniquePath = $"International {uniquePath}";
                    break;
                case DomainType.Legal:
                    uniquePath = $"Legal {uniquePath}";
                    break;
                case DomainType.盈康Ug:
                    uniquePath = $"Ug {uniquePath}";
                    break;
                case DomainType.BI:
                    uniquePath = $"Bo {uniquePath}";
                    break;
                // Normal, and any value without its own case, keeps the bare base string.
                default:
                    uniquePath = "TELBEZO";
                    break;
            }
            // The suffix is added after the switch, so it applies to the default case as well.
            if (IsNoServer)
            {
                uniquePath += " NoServerTest";
            }
            return uniquePath;
        }

        private bool _isZero = false;
        /// <summary>
        /// 終点前往起点 true:拉链象形 false：等高象形
        /// </summary>
        public bool IsZero
        {
            get { return _isZero; }
            set
            {
                // The field is written before the notification, so handlers that read IsZero see
                // the new value.
                _isZero = value;
                RaisePropertyChanged("IsZero");
            }
        }

        private bool _ShowAdorner = false;
        /// <summary>
        /// 显示Adorner
        /// </summary>
        public bool ShowAdorner
        {
            get { return _ShowAdorner; }
            set
            {
                _ShowAdorner = value;
                RaisePropertyChanged("ShowAdorner");
            }
        }

        /// <summary>
        /// This property has no initializer, so it starts at the enum's zero value.
        /// </summary>
        private AdornerType _AdornerType;
        public AdornerType AdornerType
        {
            get { return _AdornerType; }
            set
            {
                _AdornerType = value;
                RaisePropertyChanged("AdornerType");
            }
        }
        /// <summary>
        /// 开启调试
        /// </summary>
        public bool IsDebug { get; set; }

        /// <summary>
        /// 开启预览
        /// </summary>
        public bool IsPreView { get; set; }

        /// <summary>
        /// 记忆库查询
        /// </summary>
        public bool IsShowWithMemory { get; set; }

        /// <summary>
        /// Toolbar查询
        /// </summary>
        public string FindText { get; set; }

        /// <summary>
        /// Toobar替换
        /// </summary>
        public string ReplaceText { get; set; }
        /// <summary>
        /// 翻译结果展开的语言
        /// </summary>
        public bool ExpandLang { get; set; }

        public string Version { get; set; }

        public string ImagePath { get; set; }

        public bool IsShowGuide { get; set; }

        /// <summary>
        /// Defaults to fully opaque. Assigning a value later replaces this default.
        /// </summary>
        public double ImageOpacity { get; set; } = 1.0;

        /// <summary>
        /// Starts as null. Code that reads it has to allow for no language being set yet.
        /// </summary>
        public string SepicalLang { get; set; } = null;

        public bool IsSepicalLang { get; set; }

        public LanguageType LoginLanguage { get; set; }

        public TgtFileTypeForPdfOrImage TranslateSelectFileType { get; set; }
        
        public bool hasUpdateError { get; set; }

        /// <summary>
        /// 正在翻译的文件名
        /// </summary>
        public string TransFileName { get; set; }

        /// <summary>
        /// 所有语言
        /// </summary>
        public List<LanguageModelVModel> AllLanguages { get; set; }

        /// <summary>
        /// 当前用户的语言
        /// </summary>
        public List<LanguageModelVModel> CurrentLangs { get; set; }

        /// <summary>
        /// 当前用户的设置
        /// </summary>
        public UserConfig CurrentConfig { get; set; }

        /// <summary>
        /// 当前会话
        /// </summary>
        public PassportSessionID_LoginID Passport { get; set; }
    }
}
