/*
 * Turns a bound version key into display text for WPF. It looks up a localized label on LangUnit
 * by reflection and reads it from LanguageManager.Lang. It then adjusts the brand prefix according
 * to CacheService.Current.SepicalLang and CountryBase.CountryRegion, and overseas builds swap in a
 * different prefix. Any exception falls back to the value's own text.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Service.StaticService;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace Drarinia.Client.Controls.Converters
{
    public class LogoVersionConverter : IValueConverter
    {
        #region IValueConverter成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result;
            try
            {
                if (value == null)
                    return "";
                var versionName = value.ToString();
                // The property name is built from the value, so a value of Pro looks for
                // StringLabel_ProVersion; if no property matches, the raw text is kept.
                var lang = typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == $"StringLabel_{value.ToString()}Version");
                if (lang != null)
                    versionName = lang.GetValue(LanguageManager.Lang).ToString();
                switch (CacheService.Current.SepicalLang)
                {
                    case "ko-KR":
                        // Joins the prefix to the version with a hyphen, so the overseas
                        // replacement below matches only the hyphenated form.
                        versionName = versionName.Replace("아크츠 ", "아크츠-");
                        if (CountryBase.CountryRegion == CountryRegion.Overseas)
                            versionName = versionName.Replace("아크츠-", "SandGlass-");
                        break;

                    case "en-US":
                        versionName = versionName.Replace("TELBEZO ", "TELBEZO-");
                        if (CountryBase.CountryRegion == CountryRegion.Overseas)
                            versionName = versionName.Replace("TELBEZO-", "SandGlass-");
                        break;
                    default:
                        // A bare brand name with no version skips the hyphen and returns early, so
                        // it never ends with a trailing hyphen.
                        if (versionName == "云译通")
                        {
                            if (CountryBase.CountryRegion == CountryRegion.Overseas)
                                versionName = versionName.Replace("云译通", "SandGlass");
                            return versionName;
                        }
                        versionName = versionName.Replace("云译通", "云译通-");
                        if (CountryBase.CountryRegion == CountryRegion.Overseas)
                            versionName = versionName.Replace("云译通-", "SandGlass-");
                        break;
                }
                result = versionName;
            }
            catch
            {
                // If the reflection lookup or reading the label throws, the unconverted text is
                // shown instead.
                result = value.ToString();
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter成员
    }
}
