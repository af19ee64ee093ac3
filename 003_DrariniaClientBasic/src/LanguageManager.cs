using Drarinia.Core.Model;
using System;
using System.Linq;
using System.Windows;

namespace Drarinia.Client.Basic
{
    public class LanguageManager : DependencyObject
    {
        /// <summary>
        /// Shared static instance loaded with the zh-CN resource dictionary from the Controls
        /// assembly.
        /// </summary>
        public static LangUnit Lang = new LangUnit() { Source = new Uri(@"/Drarinia.Client.Controls;component/Language/zh-CN.xaml", UriKind.RelativeOrAbsolute) };

        public LangUnit Language
        {
            // Instance property for XAML binding that always returns the shared static Lang.
            get { return Lang; }
            // Assignments are ignored, so bindings cannot replace the language unit.
            set { }
        }

        /// <summary>
        /// Switches every text to the interface language of this language type.
        /// </summary>
        public static void ChangeLanguage(LanguageType languageType)
        {
            Lang.Source = LanguageUri(languageType);
        }

        /// <summary>
        /// Translates a text of the from-language into the to-language: the text of the same key
        /// in the other language's dictionary, or the text itself when no key holds it.
        /// </summary>
        public static Func<string, string> TransLang(LanguageType from, LanguageType to)
        {
            var source = new ResourceDictionary { Source = LanguageUri(from) };
            var target = new ResourceDictionary { Source = LanguageUri(to) };
            return text => source.Keys.Cast<object>().Where(key => Equals(source[key], text)).Select(key => target[key] as string).FirstOrDefault() ?? text;
        }

        private static Uri LanguageUri(LanguageType languageType)
        {
            string culture;
            switch (languageType)
            {
                case LanguageType.zs:
                    culture = "zh-CN";
                    break;
                case LanguageType.ko:
                    culture = "ko-KR";
                    break;
                default:
                    culture = "en-US";
                    break;
            }
            return new Uri($"/Drarinia.Client.Controls;component/Language/{culture}.xaml", UriKind.RelativeOrAbsolute);
        }
    }
}
