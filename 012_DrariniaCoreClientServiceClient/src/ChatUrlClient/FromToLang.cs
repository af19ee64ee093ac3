/*
 * Holds a source and a target language as two LanguageType values.
 */
using Drarinia.Core.Model;

namespace ChatUrlClient
{
    public class FromToLang
    {
        public LanguageType FromLang { get; set; }

        public LanguageType ToLang { get; set; }
    }
}
