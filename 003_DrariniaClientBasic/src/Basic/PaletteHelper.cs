/*
 * Chooses which skin names the client offers, and which one is the default, from the DomainType
 * value in the application settings. GetXamls returns the list and writes the default through its
 * ref parameter.
 */
using System.Collections.Generic;
using System.Configuration;

namespace Drarinia.Client.Basic.Basic
{
    public class PaletteHelper
    {
        /// <summary>
        /// 根据不同的客户端，显示不同的皮肤
        /// </summary>
        /// <param name="defaultName"></param>
        /// <returns></returns>
        public static List<string> GetXamls(ref string defaultName)
        {
            var domainType = ConfigurationManager.AppSettings["DomainType"];
            List<string> backvalue = new List<string>();

            // A missing DomainType key gives null, which matches no case and takes the default
            // branch. For example, "40" yields only BiologicalMedicine.
            switch (domainType)
            {
                case "10":
                    backvalue = new List<string>() { "Normal", "Green", "Purple", "Black" };
                    defaultName = "Normal";
                    break;
                case "20":
                    backvalue = new List<string>() { "Normal", "Green", "Purple", "Black" };
                    defaultName = "Normal";
                    break;
                case "30":
                    backvalue = new List<string>() { "Normal", "Green", "Purple", "Black" };
                    defaultName = "Normal";
                    break;
                case "40":
                    backvalue = new List<string>() { "BiologicalMedicine" };
                    defaultName = "BiologicalMedicine";
                    break;
                case "50":
                    // This branch sets no defaultName, so the caller's value passes through
                    // unchanged.
                    backvalue = new List<string>() { "Normal", "Green", "Purple", "Black" };
                    break;
                // "60" yields a single skin, Patent, which is also the default.
                case "60":
                    backvalue = new List<string>() { "Patent" };
                    defaultName = "Patent";
                    break;
                default:
                    backvalue = new List<string>() { "Normal", "Green", "Purple", "Black" };
                    defaultName = "Normal";
                    break;
            }

            return backvalue;
        }
    }
}
