namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 界面多语言
    /// </summary>
    public enum UILangEnum
    {
        /// <summary>
        /// 简体
        /// </summary>
        zhCN,
        /// <summary>
        /// 英文
        /// </summary>
        enUS,
        /// <summary>
        /// 日文
        /// </summary>
        jaJP
    }
}
