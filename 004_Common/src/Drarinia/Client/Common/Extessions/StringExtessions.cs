using System;
using System.Text;

namespace Drarinia.Client.Common.Extessions
{
    public static class StringExtessions
    {
        /// <summary>
        /// The text's bytes in the given encoding, written as Base64.
        /// </summary>
        public static string To64(this string text, Encoding encoding)
        {
            return Convert.ToBase64String(encoding.GetBytes(text));
        }
    }
}
