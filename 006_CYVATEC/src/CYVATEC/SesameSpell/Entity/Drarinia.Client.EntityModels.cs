using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 服务器配置
    /// </summary>
    public class TB_ServerConfig
    {
        public string AccountKey { get; set; }

        /// <summary>
        /// Each setting is a string-keyed dictionary. If the member is absent from the JSON, the
        /// whole dictionary stays null. The indexer throws KeyNotFoundException for a missing key,
        /// while TryGetValue returns false instead.
        /// </summary>
        public Dictionary<string, string> Location { get; set; }//1:右，2：下，3：关闭

        public Dictionary<string, int> DisTop { get; set; } //1:跳转距离顶部

        public Dictionary<string, int> DisLOrR { get; set; }//1:跳转距离左边或者右边

        public Dictionary<string, int> ServerMode { get; set; }

        /*聊天显示样式*/
        public Dictionary<string, int> ActivelyInv { get; set; }//1:不主动2:主动且有提示音,3有提示音不弹窗
        public Dictionary<string, string> ActivelyInvTil { get; set; }//弹窗标题
        public Dictionary<string, string> ActivelyInvCon { get; set; }//弹窗内容

        public Dictionary<string, int> OneServerStyle { get; set; }//1:不显示标题,2:标题完整显示3标题折叠显示
        public Dictionary<string, int> MoreServerStyle { get; set; }

        public Dictionary<string, string> WelcomeLang { get; set; }
        public Dictionary<string, string> PromptLang { get; set; }
        public Dictionary<string, string> AboutLang { get; set; }
        public Dictionary<string, string> ContactLang { get; set; }

        public Dictionary<string, string> CompanyImg { get; set; }
        public Dictionary<string, string> SinglServiceImg { get; set; }

        public Dictionary<string, string> CompanyLogo { get; set; }
        /// <summary>
        /// Each key maps to its own list. A JSON null under a key gives a null list for that key,
        /// not an empty one.
        /// </summary>
        public Dictionary<string, List<ServiceDIY>> ServiceList { get; set; }
        public Dictionary<string, string> Linkurl { get; set; }

        public string CountCode { get; set;}
        /// <summary>
        /// An absent date leaves DateTime.MinValue. With Json.NET defaults, a trailing Z is read
        /// with Kind Utc and an explicit offset is converted to local time, so comparisons between
        /// such values must allow for Kind.
        /// </summary>
        public DateTime CreateDate { get; set; }
    }

    public class ServiceDIY
    {
        public string AccountId { get; set; }
        public string DIYName { get; set; }
    }
    public class TB_SesameDynamic
    {
        /// <summary>
        /// The id is kept as a JArray and goes through ObjectIdConverter in both directions. Every
        /// class in this namespace with the same attribute shares that JSON form, so a change to
        /// the converter changes all of them.
        /// </summary>
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }  
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime CreateDate { get; set; }
        public int Sort { get; set; }
        public string Url { get; set; }
        public bool IsActive { get; set; }
    }

    public class TB_SesameLog
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string AccountId { get; set; }

        /// <summary>
        /// 关联订单
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 1:消费芝麻,2:赠送购买,3:充值芝麻,4:退换芝麻
        /// </summary>
        public int Style { get; set; }

        public double Sesame { get; set; }

        public double BalanceSesame { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreateIP { get; set; }

    }

    public class TB_Set
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string SetName { get; set; }

        public List<Permissions> SetPermission { get; set; }

        public double Price { get; set; }

        public int SeatNum { get; set; }
    }

    public class TB_SystemLog
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string Ip { get; set; }

        public string UserName { get; set; }


        public string Event { get; set; }

        public string Email { get; set; }

        public string AppKey { get; set; }

    }

    public class TB_System_Account
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 会员帐号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string JobNumber { get; set; }
        /// <summary>
        /// 角色账户权限
        /// </summary>
        public string Role { get; set; }
        /// <summary>
        /// 登录状态
        /// </summary>
        public bool IsLogged { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginTime { get; set; }

    }

    public class TB_System_Config
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public int DialogsNum { get; set; }

        public int LimitVisits { get; set; }

        public int AgentsNum { get; set; }

        public bool SOIsFree { get; set; }

        public DateTime CreateDate { get; set; }
    }

    /// <summary>
    /// Prov embeds a whole TB_System_ProvCityArea, including its own Id, inside the dealer's JSON
    /// instead of referring to it.
    /// </summary>
    public class TB_System_Dealer
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        /// <summary>
        /// 关联本系统账户
        /// </summary>
        public string System_AccountId { get; set; }

        /// <summary>
        /// 经销商名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contacter { get; set; }
        /// <summary>
        /// 省市区
        /// </summary>
        public TB_System_ProvCityArea Prov { get; set; }
        /// <summary>
        /// 默认联系地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 移动电话
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Telphone { get; set; }
        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateAdmin { get; set; }
    }

    /// <summary>
    /// Departments nest three levels. Sub lists Sub_sector entries, and each of those lists Group
    /// entries in GroupName. Any level is null when it is absent from the JSON.
    /// </summary>
    public class TB_System_Department
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepName { get; set; }
        /// <summary>
        /// 部门代码
        /// </summary>
        public string DepCode { get; set; }
        /// <summary>
        /// 子部门
        /// </summary>
        public List<Sub_sector> Sub { get; set; }
    }

    /// <summary>
    /// GroupName is a list of Group objects, each with its own Code and Name.
    /// </summary>
    public class Sub_sector
    {
        /// <summary>
        /// 子部门代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 子部门名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 组代码
        /// </summary>
        public List<Group> GroupName { get; set; }
    }

    public class Group
    {
        /// <summary>
        /// 组代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 组名称
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// LogoutDate is a non-nullable DateTime. If no logout time is supplied, it reads as
    /// DateTime.MinValue.
    /// </summary>
    public class TB_LoginLog
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 账户id
        /// </summary>
        public string AccountId { get; set; }
        /// <summary>
        /// 账户
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginDate { get; set; }
        /// <summary>
        /// 退出时间
        /// </summary>
        public DateTime LogoutDate { get; set; }
        /// <summary>
        /// 登录端
        /// </summary>
        public int LoginClient { get; set; }
        /// <summary>
        /// 登录ip
        /// </summary>
        public string LoginIP { get; set; }
    }

    /// <summary>
    /// ChildMenu holds System_Menu items, a different type from this class. IsParent is stored
    /// separately from whether ChildMenu has entries, and nothing here keeps them in step.
    /// </summary>
    public class TB_System_Menu
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 菜单代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 菜单url
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 子菜单
        /// </summary>
        public List<System_Menu> ChildMenu { get; set; }
        /// <summary>
        /// 菜单权限(功能)
        /// </summary>
        public List<System_Function> Fun { get; set; }
        /// <summary>
        /// 是否父菜单
        /// </summary>
        public bool IsParent { get; set; }

        public int OrderSort { get; set; }

        /// <summary>
        /// 子系统:1.login登录
        /// </summary>
        public string SubSystem { get; set; }
    }

    /// <summary>
    /// DepCode refers to a department only by its code value. Nothing here checks that a
    /// TB_System_Department with that DepCode exists.
    /// </summary>
    public class TB_System_Position
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 部门代码
        /// </summary>
        public string DepCode { get; set; }
        /// <summary>
        /// 职位名称
        /// </summary>
        public string PositionName { get; set; }
        /// <summary>
        /// 职位代码
        /// </summary>
        public string PositionCode { get; set; }
    }

    public class TB_System_Post
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 职务
        /// </summary>
        public string PostName { get; set; }
    }

    public class TB_System_ProvCityArea
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 省
        /// </summary>
        public string Prov { get; set; }
        /// <summary>
        /// 市
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// 区
        /// </summary>
        public string Area { get; set; }
    }

    /// <summary>
    /// Purview and Purviewjson are separate members. Nothing here keeps the list and the string in
    /// step, so a writer changing one must also change the other.
    /// </summary>
    public class TB_System_Role
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id
        {
            get;
            set;
        }
        public string RName
        {
            get;
            set;
        }
        public List<System_Purview> Purview
        {
            get;
            set;
        }
        public string Purviewjson
        {
            get;
            set;
        }
    }

    /// <summary>
    /// DateTime members here cannot be null. A DepartureTime that was never set reads as
    /// DateTime.MinValue rather than null.
    /// </summary>
    public class TB_System_Staff
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 性别(1:男,2:女)
        /// </summary>
        public int Gender { get; set; }
        /// <summary>
        /// 职务关联Post
        /// </summary>
        public string Post { get; set; }
        /// <summary>
        /// 一级部门,二级部门
        /// </summary>
        public List<Dep> Department { get; set; }
        /// <summary>
        /// 是部门经理(是:true,否:false)
        /// </summary>
        public bool IsDepManger { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string JobNumber { get; set; }
        /// <summary>
        /// 入职时间
        /// </summary>
        public DateTime EntryTime { get; set; }
        /// <summary>
        /// 离职时间
        /// </summary>
        public DateTime DepartureTime { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 组code
        /// </summary>
        public string Department_Zu { get; set; }
    }
    public class Dep
    {
        /// <summary>
        /// 部门一级
        /// </summary>
        public string One { get; set; }
        /// <summary>
        /// 部门二级
        /// </summary>
        public string Second { get; set; }
    }

    public class TB_System_SubSys
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string SystemName { get; set; }
    }

    public class TB_TCaches
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public Dictionary<string, string> Matrix
        {
            get;
            set;
        }

        public string Key { get; set; }

        public bool IsChat { get; set; }
    }

    public class TB_CYVATECAgents
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public string AccountId { get; set; }

        public bool IsUsed { get; set; }

    }

    /// <summary>
    /// Members absent from the JSON keep their defaults. Visits and Chats are 0, IsBlack is false,
    /// EnterTime and LeaveTime are DateTime.MinValue, and VisitPaths is null.
    /// </summary>
    public class TB_Visitor
    {

        public JArray Id { get; set; }

        public string Visitor { get; set; }

        public string Ip { get; set; }

        public string Location { get; set; }

        public string Browser { get; set; }

        public string Platform { get; set; }

        public string UserAgent { get; set; }

        public DateTime EnterTime { get; set; }

        public int Status { get; set; }

        public string LastPage { get; set; }

        public bool IsBlack { get; set; }

        public int Visits { get; set; }

        public int Chats { get; set; }

        public string CookiesId { get; set; }

        public DateTime LeaveTime { get; set; }

        public string Se { get; set; }

        /// <summary>
        /// This is null when absent from the JSON, so it must be created before entries are added.
        /// </summary>
        public List<VisitPath> VisitPaths { get; set; }

        public string Mac { get; set; }

        //沉默用户所属分组id为0
        public string GroupId { get; set; }
        public string ConnectionId { get; set; }

        public string CurrentCompany { get; set; }

        public string Language { get; set; }

        public string BannedReason { get; set; }

        public string Referrer { get; set; }


    }

    /// <summary>
    /// 访客无丢失日志
    /// </summary>
    public class TB_Visitor_Logs
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        public string CookiesId { get; set; }
        public string CurrentCompany { get; set; }
        public DateTime EnterTime { get; set; }
        public bool IsFirstVisit { get; set; }
    }

    public class TB_YWGCharCount
    {
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }

        public DateTime Time { get; set; }
        public string srcLangCode { get; set; }
        public string tgtLangCode { get; set; }
        public long Count { get; set; }

        public long ChineseCount { get; set; }

        public string type { get; set; }

        public Dictionary<string, string> Matrix { get; set; }
    }

    public class TSeg
    {
        public string Txt { get; set; }
        /// <summary>
        /// Lookups on this list go through KeyValueFun. With a repeated key or value, the first
        /// entry found wins.
        /// </summary>
        public List<KeyValue> Answer { get; set; }//Key id , value word
    }

    /// <summary>
    /// With no members, an instance is written by Json.NET as an empty object, and any JSON object
    /// reads into it without error.
    /// </summary>
    public class VirtualModel
    {
        public VirtualModel()
        {
        }
    }
    /// <summary>
    /// Json.NET writes these properties under their names exactly as declared, mostly in lower
    /// case. Reading matches names case-insensitively, but renaming a property changes the key that
    /// is written.
    /// </summary>
    public class VisitorParams
    {
        public string domain { get; set; }
        public string url { get; set; }
        public string title { get; set; }
        public string referrer { get; set; }
        public string cookie { get; set; }
        public string sh { get; set; }
        public string sw { get; set; }
        public string cd { get; set; }
        public string lang { get; set; }
        public string SystemVis { get; set; }
        public string Browser { get; set; }
        public string userAgent { get; set; }
        public string account { get; set; }
        public string serviceid { get; set; }
    }

    /// <summary>
    /// Time follows the same Json.NET Kind rules as the other DateTime members read from JSON.
    /// </summary>
    public class VisitPath
    {
        public string Url { get; set; }
        public DateTime Time { get; set; }
        public string Title { get; set; }
    }
}
namespace Drarinia.Client.Models.Login
{
    public class LoginEntity
    {
        /// <summary>
        /// Json.NET uses this public parameterless constructor when reading. The null checks in the
        /// other constructor therefore do not run during deserialization, and both properties can
        /// end up null.
        /// </summary>
        public LoginEntity()
        {
        }
        /// <summary>
        /// 登录用户
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password { get; set; }

        public LoginEntity(string userName, string password)
        {
            // Only null is rejected here. An empty string passes and is stored as given.
            UserName = userName ?? throw new ArgumentNullException(nameof(userName));
            Password = password ?? throw new ArgumentNullException(nameof(password));
        }

    }


}
namespace Drarinia.Client.EntityModels.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // No lock guards this check. Two threads can each build a manager, and the later
                // assignment is the one kept; both read the same resources.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // This base name must match the embedded resource name. After the namespace or
                    // the resource file is renamed, lookups throw
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Drarinia.Client.EntityModels.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
namespace Drarinia.Client.EntityModels.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        /// <summary>
        /// Synchronized wraps the instance so its property access is synchronized. Default always
        /// returns this one wrapped instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
namespace Drarinia.Client.EntityModels.Memory
{
    using Drarinia.Client.EntityModels.Login;

    /// <summary>
    /// RecordCount is sent as its own value and is not derived from MMemoryList.Count, so the two
    /// need not match.
    /// </summary>
    public class ListMMemory : BaseResult
    {
        /// <summary>
        /// 记忆库列表
        /// </summary>
        public List<MMemory> MMemoryList { get; set; }
        /// <summary>
        /// 总条数
        /// </summary>
        public int RecordCount { get; set; }
    }


    /// <summary>
    /// As in ListMMemory, RecordCount is independent of MemoryList.Count.
    /// </summary>
    public class ListTbMemory : BaseResult
    {
        /// <summary>
        /// 记忆库列表
        /// </summary>
        public List<TbMemory> MemoryList { get; set; }
        /// <summary>
        /// 总条数
        /// </summary>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// service端返回结果类
    /// </summary>
    public class TB_MemoryLang
    {
        /// <summary>
        /// Memory表中所有字段信息
        /// </summary>
        public TbMemory Memory { get; set; }

        /// <summary>
        /// TB_MemoryGroup表中Memory.Id = TB_MemoryGroup.MemoryId 中的所有语言对信息
        /// </summary>
        public List<TB_MemoryGroup> MemoryGroup { get; set; }
    }

    /// <summary>
    /// 记忆库语言对取值（返回值）
    /// </summary>
    public class List_TB_Memory : BaseResult
    {
        /// <summary>
        /// 记忆库语言对取值
        /// </summary>
        public List<TB_MemoryLang> MemoryLangList { get; set; }
        /// <summary>
        /// 总条数
        /// </summary>
        public int RecordCount { get; set; }
    }

    public class MMemory : BaseResult
    {
        public MMemory()
        {
            // These start filled so callers can add to them without null checks. By default
            // Json.NET reuses an existing non-null object or list and adds into it rather than
            // replacing it. A JSON null still sets the property to null.
            Memory = new TbMemory();
            // This list holds TbMemoryGroup, while M_Memory and TB_MemoryLang use TB_MemoryGroup.
            // The two types have the same members but are separate, so moving data between them
            // needs copying.
            MemoryGroupList = new List<TbMemoryGroup>();
            MemoryImageList = new List<TbMemoryImage>();
        }
        public TbMemory Memory { get; set; }

        public List<TbMemoryGroup> MemoryGroupList { get; set; }

        public List<TbMemoryImage> MemoryImageList { get; set; }
    }

    /// <summary>
    /// 记忆库实体
    /// </summary>
    public class TbMemory
    {

        /// <summary>
        /// This Id is a plain string, unlike the JArray ids read through ObjectIdConverter
        /// elsewhere. The two forms cannot be used in place of each other without conversion.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 账户id(Email/Mobile)
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 记忆库名称
        /// </summary>
        public string MeName { get; set; }

        /// <summary>
        /// 是否是默认记忆库
        /// </summary>
        public int IsDefault { get; set; }


        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 最后更新日期
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 记忆库创建时对应IP
        /// </summary>
        public string CreateIP { get; set; }
        /// <summary>
        /// 库公开程度：0未公开，1公开
        /// </summary>
        public int PublicLV { get; set; }

        /// <summary>
        /// 记忆库设置的价格(启用后->公开记忆库设置价格 / 不启用->不是公开的记忆库(PublicLV == 0)价格默认为None)
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 记忆库描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 记忆库领域
        /// </summary>
        public long Domain { get; set; }
        /// <summary>
        /// 记忆库领域文本
        /// </summary>
        public string DomainTxt { get; set; }
        /// <summary>
        /// 公司key
        /// </summary>
        public string CompanyKey { get; set; }
        /// <summary>
        /// 公开记忆库的编号 :E00+N 例：E00001
        /// </summary>
        public string MeNumber { get; set; }

        /// <summary>
        /// 0：txt文本；1：tmx词汇；2：doc文档；
        /// </summary>
        public string ContentType { get; set; }
        /// <summary>
        /// 记忆库拥有多少记忆数（客户端显示用）
        /// </summary>
        public int MemoryCorpusCount { get; set; }

        /// <summary>
        /// 转让记忆库的数量
        /// </summary>
        public int TransferCount { get; set; }
        /// <summary>
        /// 记忆库拥有的多少词数（客户端显示用）
        /// </summary>
        public int TransferWords { get; set; }
        /// <summary>
        /// 记忆库等级
        /// </summary>
        public int MemoryLevel { get; set; }
        /// <summary>
        /// 记忆库收藏数量（用做公开记忆库显示）
        /// </summary>
        public int CollectCount { get; set; }
        /// <summary>
        /// 记忆库好评度（用做公开记忆库显示）
        /// </summary>
        public double GoodRating { get; set; }
        /// <summary>
        /// 记忆库转让价格
        /// </summary>
        public double TransferPrice { get; set; }
        /// <summary>
        /// 记忆库审核状态 0  未审核 1 通过 2提交失败
        /// </summary>
        public int ApprovalStatus { get; set; }
        /// <summary>
        /// 记忆库语言对数量
        /// </summary>
        public List<MemoryLanguage> Language { get; set; }

        public string com_src { get; set; }

        public string com_tgt { get; set; }
        /// <summary>
        /// LanguageList is set independently of Language, and nothing here keeps the two in step.
        /// </summary>
        public List<string>  LanguageList { get; set; }
    }

    /// <summary>
    /// 记忆库语言对实体
    /// </summary>
    public class TbMemoryGroup
    {
        /// <summary>
        /// 语言对表Id（无意义）
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 关联记忆库的Id
        /// </summary>
        public string MemoryId { get; set; }
        /// <summary>
        /// 源语言
        /// </summary>
        public int SrcLangNo { get; set; }
        /// <summary>
        /// 目标语言
        /// </summary>
        public int TgtLangNo { get; set; }
    }

    /// <summary>
    /// 记忆库图片实体
    /// </summary>
    public class TbMemoryImage
    {
        /// <summary>
        /// TbMemoryImage Id 无意义
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 对应到TbMemory表的Id
        /// </summary>
        public string MemoryId { get; set; }

        /// <summary>
        /// 记忆库图片存储的在服务器上路径（暂时保留）
        /// </summary>
        public string MemoryImages { get; set; }
    }


    /// <summary>
    /// 关联记忆库和语言对ID的实体
    /// </summary>
    public class MemoryLanguage
    {
        /// <summary>
        /// 源语言
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public int SrcLangNo { get; set; }

        /// <summary>
        /// 目标语言
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public int TgtLangNo { get; set; }
    }


    #region service返回结果类改变为此类型
    /// <summary>
    /// service端返回结果类
    /// </summary>
    public class M_Memory
    {
        /// <summary>
        /// 初始化必须先执行此方法
        /// </summary>
        public M_Memory()
        {
            // TB_Memory2 has no DomainTxt, Language, com_src, com_tgt or LanguageList. With
            // Json.NET defaults, those members in incoming JSON are dropped without error when
            // read into it.
            Memory = new TB_Memory2();
            MemoryGroupList = new List<TB_MemoryGroup>();
            MemoryImageList = new List<TB_MemoryImage>();
        }
        /// <summary>
        /// Memory表中所有字段信息
        /// </summary>
        public TB_Memory2 Memory { get; set; }

        /// <summary>
        /// TB_MemoryGroup表中Memory.Id = TB_MemoryGroup.MemoryId 中的所有语言对信息
        /// </summary>
        public List<TB_MemoryGroup> MemoryGroupList { get; set; }

        /// <summary>
        /// TB_MemoryImage表中Memory.Id = TB_MemoryImage.MemoryId 中的所有image信息信息
        /// </summary>
        public List<TB_MemoryImage> MemoryImageList { get; set; }
    }

    /// <summary>
    /// 记忆库实体
    /// </summary>
    public class TB_Memory2
    {
        /// <summary>
        /// MeId 无意义
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 账户id(Email/Mobile)
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 记忆库名称
        /// </summary>
        public string MeName { get; set; }

        /// <summary>
        /// 是否是默认记忆库
        /// </summary>
        public int IsDefault { get; set; }


        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 记忆库创建时对应IP
        /// </summary>
        public string CreateIP { get; set; }
        /// <summary>
        /// 库公开程度：0未公开，1公开
        /// </summary>
        public int PublicLV { get; set; }

        /// <summary>
        /// 记忆库设置的价格(启用后->公开记忆库设置价格 / 不启用->不是公开的记忆库(PublicLV == 0)价格默认为None)
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 记忆库描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 记忆库领域
        /// </summary>
        public long Domain { get; set; }
        /// <summary>
        /// 公司key
        /// </summary>
        public string CompanyKey { get; set; }
        /// <summary>
        /// 公开记忆库的编号 :E00+N 例：E00001
        /// </summary>
        public string MeNumber { get; set; }
        /// <summary>
        /// 0：txt文本；1：tmx词汇；2：doc文档；
        /// </summary>
        public string ContentType { get; set; }
        /// <summary>
        /// 记忆库拥有多少记忆数（客户端显示用）
        /// </summary>
        public int MemoryCorpusCount { get; set; }

        /// <summary>
        /// 转让记忆库的数量
        /// </summary>
        public int TransferCount { get; set; }
        /// <summary>
        /// 记忆库拥有的多少词数（客户端显示用）
        /// </summary>
        public int TransferWords { get; set; }
        /// <summary>
        /// 记忆库等级
        /// </summary>
        public int MemoryLevel { get; set; }
        /// <summary>
        /// 记忆库收藏数量（用做公开记忆库显示）
        /// </summary>
        public int CollectCount { get; set; }
        /// <summary>
        /// 记忆库好评度（用做公开记忆库显示）
        /// </summary>
        public double GoodRating { get; set; }
        /// <summary>
        /// 记忆库转让价格
        /// </summary>
        public double TransferPrice { get; set; }
        /// <summary>
        /// 记忆库审核状态 0  未审核 1 通过 2提交失败
        /// </summary>
        public int ApprovalStatus { get; set; }

    }

    /// <summary>
    /// 记忆库语言对实体类型
    /// </summary>
    public class TB_MemoryGroup
    {
        /// <summary>
        /// 语言对表Id（无意义）
        /// </summary>

        public string Id { get; set; }
        /// <summary>
        /// 关联记忆库的Id
        /// </summary>
        public string MemoryId { get; set; }
        /// <summary>
        /// 源语言
        /// </summary>
        public int SrcLangNo { get; set; }
        /// <summary>
        /// 目标语言
        /// </summary>
        public int TgtLangNo { get; set; }
    }

    /// <summary>
    /// 记忆库图片实体类型
    /// </summary>
    public class TB_MemoryImage
    {
        /// <summary>
        /// Id 无意义
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 对应到TbMemory表的Id
        /// </summary>
        public string MemoryId { get; set; }

        /// <summary>
        /// 记忆库图片存储的在服务器上路径(暂时保留)
        /// </summary>
        public string MemoryImages { get; set; }
    }

    /// <summary>
    /// 创建记忆库后会返回记忆库Id和Domain值, 客户端根据Domain进行编辑，上传图片，语言对，词条等
    /// </summary>
    public class ReturnMemoryId
    {
        /// <summary>
        /// 创建记忆库成功返回记忆库ID, 此记忆库方法都需要该参数，
        /// 例如编辑把Id和其他参数传给Service,
        /// update TB_Memory set MemeName = @MemeName,Price = @Price ... where Id = @Id
        /// </summary>
        public string MemoryId { get; set; }
        /// <summary>
        /// 主要是客户端创建词条，语料等用到，从而客户端知道该记忆库属于那个领域。
        /// </summary>
        public long Domain { get; set; }
    }
    #endregion
    public class ListLanguage2 : BaseResult
    {
        public List<CYVATEC.SesameSpell.Entity.TB_Language2> ShareList { get; set; }
    }
}
namespace Drarinia.Client.EntityModels.Request
{
    /// <summary>
    /// 请求数据类
    /// </summary>
    public class RequestData
    {
        /// <summary>
        /// This constructor leaves all four strings null until they are set.
        /// </summary>
        public RequestData()
        {
        }
        /// <summary>
        /// 理水计效验信息,由理水计会员中心提供效验
        /// </summary>
        public string Passport { get; set; }
        /// <summary>
        /// 理水计应用系统ID,分配到应用系统接入服务
        /// </summary>
        public string AppId { get; set; }
        /// <summary>
        /// 应用系统对应的客户端ID
        /// </summary>
        public string ClientId { get; set; }
        /// <summary>
        /// 应用系统对应的客户端程序版本号
        /// </summary>
        public string Version { get; set; }


    }

}
namespace Drarinia.Client.EntityModels.Menu
{
    /// <summary>
    /// 语言类
    /// </summary>
    public class TB_LanguageM
    {
        /// <summary>
        /// ID
        /// </summary>
        public object Id { get; set; }
        /// <summary>
        /// 语言代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 文化语言代码
        /// </summary>
        public IEnumerable<string> CultureCode { get; set; }
        /// <summary>
        /// 语言名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 英文语言
        /// </summary>
        public string ENName { get; set; }
        /// <summary>
        /// native计算机专业语言
        /// </summary>
        public string NativeName { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// 是否切换语言
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sort { get; set; } 
    }

    /// <summary>
    /// 菜单类
    /// </summary>
    public class MenuInfo
    {

        /// <summary>
        /// Sort is a double, so an entry can be placed between two others, for example 1.5 between
        /// 1 and 2. Index is a separate int and is not kept in line with Sort.
        /// </summary>
        public double Sort { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string ImgUrl { get; set; }

        /// <summary>
        /// 标记
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 行为
        /// </summary>
        public Action<object> Action { get; set; }


        /// <summary>
        /// 设置子项
        /// </summary>
        public List<MenuInfo> Items { get; set; }

        /// <summary>
        /// As with FileInfo, no change notification is raised. A binding keeps showing the value it
        /// read when it was set up.
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// 命令行为
        /// </summary>
        public System.Windows.Input.ICommand ActionCommand { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否顶工具栏菜单
        /// </summary>
        public bool IsTop { get; set; }

        /// <summary>
        /// HasChildren is stored on its own and not computed from Items. A null or empty Items list
        /// can still have HasChildren true, and the reverse.
        /// </summary>
        public bool HasChildren { get; set; }

        /// <summary>
        /// 顺序
        /// </summary>
        public int Index { get; set; }

        public bool Disabled { get; set; }
    }

    /// <summary>
    /// 菜单类
    /// </summary>
    public class ExtendMenuInfo
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string ImgUrl { get; set; }

        /// <summary>
        /// 标记
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 行为
        /// </summary>
        public Action<object> Action { get; set; }

        /// <summary>
        /// 设置子项
        /// </summary>
        public List<ExtendMenuInfo> Items { get; set; }

        public bool IsChecked { get; set; }

        /// <summary>
        /// 命令行为
        /// </summary>
        public System.Windows.Input.ICommand ActionCommand { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否顶工具栏菜单
        /// </summary>
        public bool IsTop { get; set; }

        /// <summary>
        /// As in MenuInfo, HasChildren is set independently of Items.
        /// </summary>
        public bool HasChildren { get; set; }

        /// <summary>
        /// 记忆库列表
        /// </summary>
        public List<MemoryInfo> MemoryLists { get; set; }

        /// <summary>
        /// 用户文档列表
        /// </summary>
        public List<FileInfo> FileInfoLists { get; set; }
    }


    public class MemoryInfo
    {
        /// <summary>
        /// 源语言
        /// </summary>
        public string ItemSource { get; set; }

        /// <summary>
        /// 目标语言
        /// </summary>
        public string ItemTarget { get; set; }

        /// <summary>
        /// 语料置数
        /// </summary>
        public int ItemCount { get; set; }

    }

    /// <summary>
    /// 用户文档类
    /// </summary>
    public class FileInfo
    {
        /// <summary>
        /// This class shares its name with System.IO.FileInfo. Inside this namespace the short name
        /// binds to this class. A file that also imports System.IO and uses the short name gets an
        /// ambiguous-reference error.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 源语言
        /// </summary>
        public string ItemSource { get; set; }

        /// <summary>
        /// 目标语言
        /// </summary>
        public string ItemTarget { get; set; }

        /// <summary>
        /// 加入时间
        /// </summary>
        public string JoinTime { get; set; }

        /// <summary>
        /// 译员数
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        /// 费用
        /// </summary>
        public string Cost { get; set; }

        /// <summary>
        /// The class raises no property-change notification. A WPF binding therefore does not see
        /// changes to IsChecked, IsSelected, ExportPercent or IsExporting made after it first reads
        /// them.
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// 命令行为
        /// </summary>
        public System.Windows.Input.ICommand ActionCommand { get; set; }

        /// <summary>
        /// 文件格式
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 导出百分比
        /// </summary>
        public double ExportPercent { get; set; }

        /// <summary>
        /// 是否正在导出
        /// </summary>
        public bool IsExporting { get; set; }

    }

}
namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 返回结果基类
    /// </summary>
    public class BaseResult
    {

        /// <summary>
        /// This has the same object typing as Result, so a numeric code arrives as a boxed long.
        /// object.Equals(0L, 0) is false, so compare through Convert.ToInt64 rather than casting or
        /// comparing against a boxed int.
        /// </summary>
        public Object ServiceCode { get; set; }
        /// <summary>
        /// This is declared as object, so Json.NET fills it with whatever the JSON holds: a JObject
        /// or JArray for nested data, a long for any integer, a double for a fraction. Unboxing to
        /// a narrower type fails; for example (int)Result on a boxed 5L throws
        /// InvalidCastException, so convert instead.
        /// </summary>
        public Object Result { get; set; }
        /// <summary>
        /// ErrorResult is a plain string, and nothing here ties whether it is set to the value of
        /// ServiceCode.
        /// </summary>
        public string ErrorResult { get; set; }
    }

    /// <summary>
    /// 语言标签
    /// </summary>
    public class FlagInfo
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 顺序
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 语言代码
        /// </summary>
        public string LangCode { get; set; }

        /// <summary>
        /// 是否目标语言
        /// </summary>
        public bool IsTargetLang { get; set; }

        /// <summary>
        /// 是否源语言
        /// </summary>
        public bool IsSourceLang { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 小工具栏图片
        /// </summary>
        public string ImageUrlSmall { get; set; }

        /// <summary>
        /// 选中的小工具栏图片
        /// </summary>
        public string ImageUrlChecked { get; set; }
    }

    /// <summary>
    /// 进程信息类
    /// </summary>
    public class ProcessInfo
    {
        /// <summary>
        /// 进程ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 进程操作类型
        /// </summary>
        public string DominType { get; set; }

        /// <summary>
        /// 预留扩展类型
        /// </summary>
        public string ExtendInfo { get; set; }
    }

    /// <summary>
    /// 理水计WPF客户端本地历史打开用户文档的语言代码，根据账户名和AppID区分不同用户，将返回的语言代码显示在UI上
    /// </summary>
    public class OpenLangCode
    {
        /// <summary>
        /// 登录名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 选中地区
        /// </summary>
        public bool langMark { get; set; }
        /// <summary>
        /// 源语言
        /// </summary>
        public string srcLangCode { get; set; }
        /// <summary>
        /// 目标语言
        /// </summary>
        public string tgtLangCode { get; set; }
    }

    /// <summary>
    /// 选项配置
    /// </summary>
    public class OptionInfo
    {
        /// <summary>
        /// 登录名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// 双语模式
        /// </summary>
        public bool BilingualModel { get; set; }
        /// <summary>
        /// 启动快捷帮助
        /// </summary>
        public bool UsingHelp { get; set; }
        /// <summary>
        /// 标签内转换提示
        /// </summary>
        public bool TransTips { get; set; }
        /// <summary>
        /// 文化语言代码
        /// </summary>
        public string CultureName { get; set; }
        /// <summary>
        /// 文件浏览单位
        /// </summary>
        public string PageCount { get; set; }
        /// <summary>
        /// 重启
        /// </summary>
        public bool Restart { get; set; }
        /// <summary>
        /// 更新
        /// </summary>
        public bool Update { get; set; }
    }

    /// <summary>
    /// 会话SessionID和登录LoginID,注册反馈返回
    /// </summary>
    public class PassportSessionID_LoginID
    {
        /// <summary>
        /// 本地的AppID 此处没有用到，因为此处是反馈给本地服务器的
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// 客户端类型：1 WEB 2 WAP 3 WINDOWS WPF 4 WINDOWS平板
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// LoginID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 登录名 UI询问Id 跟 LoginName是一样的，服务器也是存的这个loginidname
        /// </summary>
        public string LoginName { get; set; }

        /// <summary>
        /// 邮箱 
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 账户
        /// </summary>
        public string Account { get; set; }


        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 真实姓名
        /// </summary>
        public string RealName { get; set; }

        /// <summary>
        /// 公司key
        /// </summary>
        public string Companykey { get; set; }

        /// <summary>
        /// 电话号码
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 积分
        /// </summary>
        public double Credits { get; set; }

        /// <summary>
        /// 最近登陆时间
        /// </summary>
        public DateTime LastLoginTime { get; set; }
        /// <summary>
        /// 最近登陆时的IP
        /// </summary>
        public string LastLoginIP { get; set; }
        /// <summary>
        /// Passport
        /// </summary>
        public string passport { get; set; }
    }

}
