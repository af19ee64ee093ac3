using CYVATEC.SesameSpell.Entity;
using Drarinia.Client.Interface;
using Drarinia.Client.Service.WcfService;
using System.Collections.Generic;
using System.Linq;

namespace Drarinia.Client.Service.RomatingService.Common
{
    public class CommonService : ICommon
    {
        /// <summary>
        /// The languages the client translates, in the order of its language flags.
        /// </summary>
        public List<LanguageModel> GetAllLanguage()
        {
            return new LocalClientService().GetAllFlags().Result
                .Select((flag, index) => new LanguageModel { Code = flag.LangCode, Name = flag.Name, No = index, Sort = index })
                .ToList();
        }
    }
}
