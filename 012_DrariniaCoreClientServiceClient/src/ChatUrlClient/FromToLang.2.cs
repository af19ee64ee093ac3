/*
 * Holds a source and a target LanguageType for a chat.
 */
using Drarinia.Core.Model;

public class FromToLang
{
    public LanguageType FromLang { get; set; }
    public LanguageType ToLang { get; set; }
}
