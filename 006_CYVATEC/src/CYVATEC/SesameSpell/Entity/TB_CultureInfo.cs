/*
 * Extends CultureInfo with a stored Id, an exchange rate, a language code and a location, so one
 * object carries both .NET culture data and these fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CYVATEC.SesameSpell.Entity
{
    public class TB_CultureInfo : System.Globalization.CultureInfo
    {
        /// <summary>
        /// The name goes straight to the CultureInfo constructor, which throws
        /// ArgumentNullException for null.
        /// </summary>
        public TB_CultureInfo(string name) : base(name)
        {
        }

        /// <summary>
        /// 编号
        /// </summary>
        [JsonConverter(typeof(ObjectIdConverter))]
        public JArray Id { get; set; }
        
        /// <summary>
        /// 汇率
        /// </summary>
        public double ExRate { get; set; }

        /// <summary>
        /// 语言编码
        /// </summary>
        public string LangCode { get; set; }

        /// <summary>
        /// 地区
        /// </summary>
        public string Location { get; set; }
    }
}
