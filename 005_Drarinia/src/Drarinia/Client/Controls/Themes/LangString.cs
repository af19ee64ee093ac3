using Drarinia.Client.Basic;
using Drarinia.Client.Common.ViewModel;

namespace Drarinia.Client.Controls.Themes
{
    /// <summary>
    /// One text of the interface language, by its key, that follows a change of language.
    /// </summary>
    public class LangString : ModelBase
    {
        public LangString()
        {
            LanguageManager.Lang.PropertyChanged += (sender, e) => RaisePropertyChanged("String");
        }

        public string Key { get; set; }

        public string String
        {
            get { return typeof(LangUnit).GetProperty(Key)?.GetValue(LanguageManager.Lang) as string ?? Key; }
            // The text comes from the language; what a two-way binding writes back is ignored.
            set { }
        }
    }
}
