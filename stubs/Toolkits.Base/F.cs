// Stand-in for the maker's Toolkits.Base library (not available from any registry): reflection
// helpers that the project calls, written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Toolkits.Base
{
    public static class F
    {
        /// <summary>
        /// The public constants of a type, name to value; a non-null filter keeps only the
        /// constants whose value equals it.
        /// </summary>
        public static Dictionary<string, object> GetConsts(Type type, object filter)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && (filter == null || Equals(f.GetRawConstantValue(), filter)))
                .ToDictionary(f => f.Name, f => f.GetRawConstantValue());
        }
    }
}
