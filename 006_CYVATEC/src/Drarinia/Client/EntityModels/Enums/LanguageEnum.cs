using Drarinia.Client.Basic.Basic;

/// <summary>
/// 语言枚举
/// </summary>
namespace Drarinia.Client.EntityModels.Enums
{
    /// <summary>
    /// Member values are implicit, so zhCN is 0 and enUS is 1. Inserting a member would shift any
    /// stored value.
    /// </summary>
    [IgnoreAttribute]
    public enum LanguageEnum
    {
        /// <summary>
        /// 简
        /// </summary>
        zhCN,
        /// <summary>
        /// 英
        /// </summary>
        enUS
    }
}
