/*
 * Extends ILogin with an observable twin for each login and user-info operation. Each twin returns
 * an IObservable of RespondData carrying the same result type as the matching blocking method in
 * AsyncLoginService. Login3 and Login4 keep their generic parameter.
 */
using Drarinia.Client.Common;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.Interface.Login;
using Drarinia.Client.Models.Login;
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;

namespace Drarinia.Client.Async
{
    public interface IAsyncLogin : ILogin
    {
        IObservable<RespondData<PassportSessionID_LoginID>> AsyncLogin(object user);

        IObservable<RespondData<LoginEntity>> AsyncLogin2(string user);
        IObservable<RespondData<T>> AsyncLogin3<T>(object user);
        IObservable<RespondData<T>> AsyncLogin4<T>(object user);
        IObservable<RespondData<bool>> AsyncSaveUserInfo(string tableName, Dictionary<string, LoginUserInfo> Datas);
        IObservable<RespondData<List<LoginUserInfo>>> AsyncQueryUserInfo(string tableName);
        IObservable<RespondData<bool>> AsyncClearUserInfo(string tableName);
    }
}
