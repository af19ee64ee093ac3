/*
 * Exposes the module name TELBEZO under DrariniaConstants.DRARINIAModule, copied at compile time
 * from AppConst.TELBEZO.
 */
namespace Drarinia.Core.Model
{
    public static class DrariniaConstants
    {
        /// <summary>
        /// 模块名称
        /// </summary>
        public static class DRARINIAModule
        {
            public const string TELBEZO = AppConst.TELBEZO;
        }
    }
}
