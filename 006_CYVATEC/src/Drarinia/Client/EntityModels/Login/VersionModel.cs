namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 版本
    /// </summary>
    public class VersionModel
    {
        /// <summary>
        /// 版本名称
        /// </summary>
        public string VersionName { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string UILanguage { get; set; }
        /// <summary>
        /// 启用动画
        /// </summary>
        public bool EnabledAni { get; set; } = true;
    }
}
