using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.Models.Login;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;

namespace Drarinia.Client.Interface.Login
{
    /// <summary>
    /// 登录模块之接口层
    /// </summary>
    public interface ILogin
    {
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        PassportSessionID_LoginID Login(object user);

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        LoginEntity Login2(string user);

        /// <summary>
        /// 登录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="user"></param>
        /// <returns></returns>
        T Login3<T>(object user);

        /// <summary>
        /// 登录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="user"></param>
        /// <returns></returns>
        T Login4<T>(object user);

        /// <summary>
        /// 保存本地登录信息接口
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="Datas"></param>
        /// <returns></returns>
        bool SaveUserInfo(string tableName, Dictionary<string, LoginUserInfo> Datas);

        /// <summary>
        /// 查询本地登录信息接口
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        List<LoginUserInfo> QueryUserInfo(string tableName);

        /// <summary>
        /// 清空本地登录信息接口
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        bool ClearUserInfo(string tableName);
    }
}
