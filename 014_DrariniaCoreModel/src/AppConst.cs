/*
 * Holds compile-time string constants: a claim type value and two application name strings.
 */
namespace Drarinia.Core.Model
{
    public class AppConst
    {
        public const string ClaimType = "App";

        /// <summary>
        /// 云译通
        /// </summary>
        public const string TELBEZO = "云译通";
        public const string DrariniaConvertor = "PDF转换器";
    }
}
