/*
 * Returns a font size for version text from the cached language, domain type and country region,
 * without reading the bound value. Only CN builds whose SepicalLang is ko-KR or en-US shrink the
 * size per domain, and every other case gets 20. The result is a double because a WPF FontSize
 * binding needs one.
 */
using Drarinia.Client.Basic;
using Drarinia.Core.Model;
using Drarinia.Client.Service.StaticService;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Drarinia.Client.Controls.Converters
{
    public class VersionFontSizeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For Korean text under CN, Sports gives 15 and Philosophy gives 14. JapaneseMedical,
            // Law and any domain not listed keep the default of 20.
            if (CountryBase.CountryRegion == CountryRegion.CN && CacheService.Current.SepicalLang == "ko-KR")
            {
                // This is the default when the domain has no smaller size.
                double fontSize = 20;
                switch (CacheService.Current.DomainType)
                {
                    case DomainType.JapaneseMedical:
                        break;
                    case DomainType.KoreanMedical:
                        fontSize = 18;
                        break;
                    case DomainType.ITComputer:
                        fontSize = 16;
                        break;
                    case DomainType.Chemical:
                        fontSize = 16;
                        break;
                    case DomainType.Sports:
                        fontSize = 15;
                        break;
                    case DomainType.Economic:
                        fontSize = 16;
                        break;
                    case DomainType.Philosophy:
                        fontSize = 14;
                        break;
                    case DomainType.Law:
                        break;
                }
                return fontSize;
            }
            else if (CountryBase.CountryRegion == CountryRegion.CN && CacheService.Current.SepicalLang == "en-US")
            {
                // For English text under CN, only ITComputer shrinks to 16 and Philosophy to 14,
                // and every other domain stays at 20.
                double fontSize = 20;
                switch (CacheService.Current.DomainType)
                {
                    case DomainType.JapaneseMedical:
                        break;
                    case DomainType.KoreanMedical:
                        break;
                    case DomainType.ITComputer:
                        fontSize = 16;
                        break;
                    case DomainType.Chemical:
                        break;
                    case DomainType.Sports:
                        break;
                    case DomainType.Economic:
                        break;
                    case DomainType.Philosophy:
                        fontSize = 14;
                        break;
                    case DomainType.Law:
                        break;
                }
                return fontSize;
            }
            else
                return 20d;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way, so a binding that writes back throws here.
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}
