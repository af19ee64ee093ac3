/*
 * Encoding swaps ASCII punctuation such as ; @ = & # % for full-width counterparts, and Decoding
 * maps the same pairs back, so decoding an encoded string restores them. Full-width characters
 * that were already in the text before encoding also come back as ASCII.
 */
using System;
using System.Text;

namespace Drarinia.Client.Common.Base
{
    public class CharacterCAndUCode
    {
        /// <summary>
        /// Only an exact empty string short-circuits, and with ignore true the input is returned
        /// unchanged. Example: "a=1;b=2" becomes "a＝1；b＝2".
        /// </summary>
        public static string Encoding(string str, bool ignore = false)
        {
            if (str == string.Empty) return string.Empty;
            else if (ignore)
            {
                return str;
            }
            else
            {
                str = str.Replace(";", "；");
                str = str.Replace(",", ",");
                str = str.Replace("@", "＠");
                str = str.Replace("=", "＝");
                str = str.Replace("&", "＆");
                str = str.Replace("#", "＃");
                str = str.Replace("%", "％");
                return str;
            }
        }

        public static string Decoding(string str)
        {
            if (String.IsNullOrEmpty(str)) return string.Empty;
            else
            {
                str = str.Replace("；", ";");
                str = str.Replace(",", ",");
                str = str.Replace("＠", "@");
                str = str.Replace("＝", "=");
                str = str.Replace("＆", "&");
                str = str.Replace("＃", "#");
                str = str.Replace("％", "%");
                return str;
            }
        }
    }
}
