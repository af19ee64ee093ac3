using CYVATEC.SesameSpell.Entity;
using Drarinia.Client.Common.Base;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.Interface.Login;
using Drarinia.Client.Models.Login;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.DataContract;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Drarinia.Client.Service.Login
{
    /// <summary>
    /// Signs in on the translation server and keeps the account's login records in the local
    /// store.
    /// </summary>
    public class LoginService : ILogin
    {
        /// <summary>
        /// Signs in the account (a LoginEntity, or its JSON) and makes its session the current
        /// one.
        /// </summary>
        public PassportSessionID_LoginID Login(object user)
        {
            var account = user as LoginEntity ?? JsonConvert.DeserializeObject<LoginEntity>(user.ToString());
            ClientManager.LoginAsync(account.UserName, account.Password, LoginApp.Client, CacheService.Current.DomainType).GetAwaiter().GetResult();
            CacheService.Current.Passport = new PassportSessionID_LoginID
            {
                Account = account.UserName,
                LoginName = account.UserName,
                LastLoginTime = DateTime.Now,
                LastLoginIP = new LocalService.LocalService().GetIPAddress()
            };
            return CacheService.Current.Passport;
        }

        public LoginEntity Login2(string user)
        {
            var account = JsonConvert.DeserializeObject<LoginEntity>(user);
            Login(account);
            return account;
        }

        /// <summary>
        /// The session, in the caller's form.
        /// </summary>
        public T Login3<T>(object user)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(Login(user)));
        }

        /// <summary>
        /// The signed-in account, in the caller's form.
        /// </summary>
        public T Login4<T>(object user)
        {
            var account = user as LoginEntity ?? JsonConvert.DeserializeObject<LoginEntity>(user.ToString());
            Login(account);
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(account));
        }

        public bool SaveUserInfo(string tableName, Dictionary<string, LoginUserInfo> Datas)
        {
            STSHelper.AddRows(tableName, Datas);
            return true;
        }

        public List<LoginUserInfo> QueryUserInfo(string tableName)
        {
            return STSHelper.FindAllRecord<string, LoginUserInfo>(tableName).ToList();
        }

        public bool ClearUserInfo(string tableName)
        {
            return STSHelper.DeleteTable(tableName);
        }
    }
}
