using System;
using Drarinia.Client.EntityModels.Enums;

namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 设置
    /// </summary>
    public class UserConfig
    {
        /// <summary>
        /// 是否开启图片翻译
        /// </summary>
        public bool EnableImage { get; set; }
        /// <summary>
        /// 是否开启按PPT图片翻译
        /// </summary>
        public bool EnableAni { get; set; }
        /// <summary>
        /// 导出导入路径
        /// </summary>
        public string ExportPath { get; set; }
        /// <summary>
        /// 是否是段前
        /// </summary>
        public bool IsBeforePagrah { get; set; }
        /// <summary>
        /// 是否是双语
        /// </summary>
        public bool IsDoubleLang { get; set; }
        /// <summary>
        /// 记住密码
        /// </summary>
        public bool IsRemembered { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Stored as an enum, so its numeric value is what persists; the declared order of
        /// LocationEnum members must not change once settings are saved.
        /// </summary>
        public LocationEnum Location { get; set; }
        public LanguageEnum UiLanguage { get; set; }
        public DoubleLangEnum DoubleLangEnum { get; set; }
        public string VersionName { get; set; }
        public Guid DomainID { get; set; }
    }
}
