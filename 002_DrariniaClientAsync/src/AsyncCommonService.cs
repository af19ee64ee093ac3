/*
 * Adapts CommonService to IAsyncCommon. The language list is offered both as a blocking call and
 * as an observable that runs the same service call off the calling thread and wraps the result in
 * RespondData.
 */
using Drarinia.Client.Interface;
using Drarinia.Client.Service.RomatingService.Common;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows;
using CYVATEC.SesameSpell.Entity;

namespace Drarinia.Client.Async
{
    /// <summary>
    /// 通用服务异步实现
    /// </summary>
    public class AsyncCommonService : IAsyncCommon
    {
        private CommonService serviceImp = new CommonService();

        public List<LanguageModel> GetAllLanguage()
        {
            try
            {
                return serviceImp.GetAllLanguage();
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        public IObservable<Common.RespondData<List<LanguageModel>>> AsyncGetAllLanguage()
        {
            // The work starts at Invoke, not at Subscribe, and the single result is kept for late
            // subscribers. A service exception arrives through OnError.
            return Observable.ToAsync(
               () => new Common.RespondData<List<LanguageModel>>(this.serviceImp.GetAllLanguage())).Invoke();
        }
    }
}
