/*
 * Exposes LoginService through IAsyncLogin as pairs of methods. Each blocking method returns the
 * service result and passes its exceptions on to the caller. Its Async twin runs the same call
 * through Observable.ToAsync and wraps the value in RespondData. Both forms share one LoginService
 * instance, so blocking calls and async calls running on scheduler threads can use it at the same
 * time.
 */
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.Interface.Login;
using Drarinia.Client.Models.Login;
using Drarinia.Client.Service.Login;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows;

namespace Drarinia.Client.Async
{
    /// <summary>
    /// 登录服务异步实现
    /// </summary>
    public class AsyncLoginService : IAsyncLogin
    {
        /// <summary>
        /// This instance is created with the object and never replaced. Every method in the class,
        /// blocking or async, calls through it.
        /// </summary>
        LoginService serviceImp = new LoginService();

        public PassportSessionID_LoginID Login(object user)
        {
            try
            {
                return serviceImp.Login(user);
            }
            catch (Exception x)
            {
                throw x;
            }
        }
        /// <summary>
        /// Invoke starts the login on Rx's default scheduler at once. The observable yields one
        /// RespondData and then completes; if the service throws, it reports the exception through
        /// OnError instead of throwing to the caller.
        /// </summary>
        public IObservable<Common.RespondData<PassportSessionID_LoginID>> AsyncLogin(object user)
        {
            return Observable.ToAsync(
              () => new Common.RespondData<PassportSessionID_LoginID>(this.serviceImp.Login(user))).Invoke();
        }

        public LoginEntity Login2(string user)
        {
            try
            {
                return serviceImp.Login2(user);
            }
            catch (Exception x)
            {
                throw x;
            }

        }

        public IObservable<Common.RespondData<LoginEntity>> AsyncLogin2(string user)
        {
            return Observable.ToAsync(
              () => new Common.RespondData<LoginEntity>(this.serviceImp.Login2(user))).Invoke();
        }

        /// <summary>
        /// The type argument goes straight to the service, so what T may be is decided inside
        /// LoginService.
        /// </summary>
        public T Login3<T>(object user)
        {
            try
            {
                return serviceImp.Login3<T>(user);
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        /// <summary>
        /// Same scheduling as AsyncLogin; the RespondData carries whatever the service returns for
        /// T.
        /// </summary>
        public IObservable<Common.RespondData<T>> AsyncLogin3<T>(object user)
        {
            return Observable.ToAsync(
              () => new Common.RespondData<T>(this.serviceImp.Login3<T>(user))).Invoke();
        }

        /// <summary>
        /// Same pass-through shape as Login3, but it calls the service's Login4.
        /// </summary>
        public T Login4<T>(object user)
        {
            try
            {
                return serviceImp.Login4<T>(user);
            }
            catch (Exception x)
            {
                throw x;
            }
        }

        public IObservable<Common.RespondData<T>> AsyncLogin4<T>(object user)
        {
            return Observable.ToAsync(
              () => new Common.RespondData<T>(this.serviceImp.Login4<T>(user))).Invoke();
        }

        public bool SaveUserInfo(string tableName, Dictionary<string, CYVATEC.SesameSpell.Entity.LoginUserInfo> Datas)
        {
            try
            {
                return serviceImp.SaveUserInfo(tableName, Datas);
            }
            catch (Exception x)
            {
                throw x;
            }

        }

        /// <summary>
        /// Datas is the caller's dictionary object, not a copy. The service reads it on a scheduler
        /// thread after this method returns, so changing it before the observable completes changes
        /// what gets saved.
        /// </summary>
        public IObservable<Common.RespondData<bool>> AsyncSaveUserInfo(string tableName, Dictionary<string, CYVATEC.SesameSpell.Entity.LoginUserInfo> Datas)
        {
            return Observable.ToAsync(
              () => new Common.RespondData<bool>(this.serviceImp.SaveUserInfo(tableName, Datas))).Invoke();
        }

        public System.Collections.Generic.List<CYVATEC.SesameSpell.Entity.LoginUserInfo> QueryUserInfo(string tableName)
        {
            try
            {
                return serviceImp.QueryUserInfo(tableName);
            }
            catch (Exception x)
            {
                throw x;
            }

        }


        /// <summary>
        /// The list from the service is wrapped as is; an empty table yields whatever list the
        /// service returns.
        /// </summary>
        public IObservable<Common.RespondData<List<CYVATEC.SesameSpell.Entity.LoginUserInfo>>> AsyncQueryUserInfo(string tableName)
        {
            return Observable.ToAsync(
              () => new Common.RespondData<System.Collections.Generic.List<CYVATEC.SesameSpell.Entity.LoginUserInfo>>(this.serviceImp.QueryUserInfo(tableName))).Invoke();
        }

        public bool ClearUserInfo(string tableName)
        {
            try
            {
                return serviceImp.ClearUserInfo(tableName);
            }
            catch (Exception x)
            {

                throw x;
            }
        }

        /// <summary>
        /// The bool from the service is wrapped without interpretation, so callers must check its
        /// value inside the RespondData.
        /// </summary>
        public IObservable<Common.RespondData<bool>> AsyncClearUserInfo(string tableName)
        {
            return Observable.ToAsync(
              () => new Common.RespondData<bool>(this.serviceImp.ClearUserInfo(tableName))).Invoke();
        }
    }
}
