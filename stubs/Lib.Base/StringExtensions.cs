// Stand-in for the maker's Lib.Base library (not available from any registry): string helpers
// that the project calls, written from those callers.
using System;

namespace Lib.Base
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum member with this name (case-insensitive); default(T) when no member has it.
        /// </summary>
        public static T ToEnumFromName<T>(this string name) where T : struct
        {
            return Enum.TryParse(name, true, out T value) && Enum.IsDefined(typeof(T), value) ? value : default(T);
        }
    }
}
