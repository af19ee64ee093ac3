using System;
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
    }
}
