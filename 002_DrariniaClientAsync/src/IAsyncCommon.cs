/*
 * Extends ICommon with an observable language query that yields one list wrapped in RespondData.
 */
using Drarinia.Client.Interface;
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;

namespace Drarinia.Client.Async
{
    public interface IAsyncCommon : ICommon
    {
        IObservable<Common.RespondData<System.Collections.Generic.List<LanguageModel>>> AsyncGetAllLanguage();
    }
}
