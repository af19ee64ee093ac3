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
        SouthKorea
    }
}
