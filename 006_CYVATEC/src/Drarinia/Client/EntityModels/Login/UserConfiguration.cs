using System;
using System.Collections.Generic;
using Drarinia.Client.EntityModels.Enums;

namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 配置文件
    /// </summary>
    public class UserConfiguration
    {
        /// <summary>
        /// Unlike UserConfig, the password here is kept in the DesPassword field rather than in a
        /// plain Password property.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool IsRemenbered { get; set; }
        /// <summary>
        /// 加密之后密码
        /// </summary>
        public string DesPassword { get; set; }
        /// <summary>
        /// 动画效果
        /// </summary>
        public EffectType EffectType { get; set; }
        /// <summary>
        /// 当前的皮肤名称
        /// </summary>
        public string ThemeName { get; set; }
        /// <summary>
        /// 当前的颜色名
        /// </summary>
        public string ColorName { get; set; }
        /// <summary>
        /// 主题
        /// </summary>
        public List<string> Themes { get; set; }
        /// <summary>
        /// 颜色
        /// </summary>
        public Dictionary<string, List<string>> Colors { get; set; }
        /// <summary>
        /// 启用透明图片
        /// </summary>
        public bool EnableTransImage { get; set; }
        /// <summary>
        /// 图片透明度
        /// </summary>
        public double ImageOpacity { get; set; }
        /// <summary>
        /// 领域类型
        /// </summary>
        public string DomainType { get; set; }
        /// <summary>
        /// UI语言
        /// </summary>
        public string UILang { get; set; } = System.Globalization.CultureInfo.CurrentCulture.Name;
        /// <summary>
        /// 翻译文件地址
        /// </summary>
        public string TranslateFilePath { get; set; } = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        /// <summary>
        /// 双语
        /// </summary>
        public DoubleLangEnum DoubleLang { get; set; }
        /// <summary>
        /// 菜单面板开始显示的位置
        /// </summary>
        public LocationEnum StartLocation { get; set; } = LocationEnum.TopRight;
        /// <summary>
        /// 源语言Code
        /// </summary>
        public string SoureLangCode { get; set; }
        /// <summary>
        /// 目标语言Code
        /// </summary>
        public string TargetLangCode { get; set; }
        /// <summary>
        /// 大图路径
        /// </summary>
        public string BigImagePath { get; set; } = "pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg";
        /// <summary>
        /// 中图路径
        /// </summary>
        public string NormalImagePath { get; set; } = "pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg";
        /// <summary>
        /// 小图路径
        /// </summary>
        public string SmallImagePath { get; set; } = "pack://application:,,,/Drarinia.Client.Common;component/Images/Common/timg.jpg";
        /// <summary>
        /// 领域Type对应的ID
        /// </summary>
        public string MemoryDomainTypeID { get; set; }
        /// <summary>
        /// 展开的领域类型
        /// </summary>
        public List<string> Flags { get; set; }
        /// <summary>
        /// ExtendInfo is stored as a string, not as the ExtendInfo type; it has to be converted
        /// whenever it is read or written.
        /// </summary>
        public bool RecentLogin { get; set; }
        public string ExtendInfo { get; set; }
    }
}
