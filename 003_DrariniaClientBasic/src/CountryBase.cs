namespace Drarinia.Client.Basic
{
    public class CountryBase
    {
        /// <summary>
        /// Static and process-wide, so every reader sees the last value set; defaults to China as
        /// the first enum member.
        /// </summary>
        public static CountryRegion CountryRegion { get; set; }
    }

    public enum CountryRegion
    {
        /// <summary>
        /// 中国
        /// </summary>
        China,
        /// <summary>
        /// 韩国
        /// </summary>
        SouthKorea,
        /// <summary>
        /// 默认地区, the same as China
        /// </summary>
        Normal = China,
        CN = China,
        KR = SouthKorea,
        Korea = SouthKorea,
        Korean = SouthKorea,
        /// <summary>
        /// 海外
        /// </summary>
        Overseas,
        /// <summary>
        /// 新加坡
        /// </summary>
        SG,
        /// <summary>
        /// 挪威
        /// </summary>
        Norway
    }
}
