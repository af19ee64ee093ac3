/*
 * Parses an engine name string into TranslateEngineType, and maps null or empty input to
 * Undefined.
 */
using System;
using Lib.Base;

namespace Drarinia.Core.Model
{
    public static class TranslateEngineTypeExtension
    {
        /// <summary>
        /// 转换成 TranslateEngineType 类型。
        /// </summary>
        /// <param name="s">字符串。</param>
        /// <returns>TranslateEngineType 类型。</returns>
        public static TranslateEngineType ToTranslateEngineType(this string s)
        {
            // Returns early so that ToEnumFromName never gets a null or empty string.
            if(String.IsNullOrEmpty(s))
            {
                return TranslateEngineType.Undefined;
            }
            return s.ToEnumFromName<TranslateEngineType>();
        }
    }
}
