namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// Two-letter language codes used as keys in translation matrices and language fields.
    /// </summary>
    public class LangCode
    {
        /// <summary>
        /// 英语
        /// </summary>
        public const string English = "en";
        
        /// <summary>
        /// 繁体中文
        /// </summary>
        public const string ChineseTraditional = "zt";
        
        /// <summary>
        /// 简体中文
        /// </summary>
        public const string ChineseSimplified = "zs";

        /// <summary>
        /// 阿拉伯语
        /// </summary>
        public const string Arabic = "ar";

        /// <summary>
        /// 葡萄牙语
        /// </summary>
        public const string Portuguese = "pt";

        /// <summary>
        /// 德语
        /// </summary>
        public const string German = "de";

        /// <summary>
        /// 意大利语
        /// </summary>
        public const string Italian = "it";

        /// <summary>
        /// 法语
        /// </summary>
        public const string French = "fr";

        /// <summary>
        /// 西班牙文
        /// </summary>
        public const string Spanish = "es";

        /// <summary>
        /// 韩国语
        /// </summary>
        public const string Korean = "ko";

        /// <summary>
        /// 日本语
        /// </summary>
        public const string Japanese = "ja";

        /// <summary>
        /// 俄语
        /// </summary>
        public const string Russian = "ru"; 
    }
}
