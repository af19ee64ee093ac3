using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Memory;
using Drarinia.Client.EntityModels.Menu;
using System.Collections.Generic;

namespace Drarinia.Client.Interface
{
    /// <summary>
    /// Getters here are keyed by a string, but the matching Save methods take only the object. So
    /// whatever key a saved record is later read back by must already be carried inside that
    /// object. Save methods report their outcome as a bool, which callers should check. Asset tags
    /// are stored and read per user name, so one user's saved tags are kept apart from another's.
    /// The web-address getters take no input and return one address each.
    /// </summary>
    public interface ILocal
    {
        /// <summary>
        /// 获取key的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        OptionInfo GetOptionInfo(string key);

        /// <summary>
        /// 获取翻译语言
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        OpenLangCode GetOpenLang(string key);

        /// <summary>
        /// 获取用户配置信息
        /// </summary>
        /// <returns></returns>
        UserConfig GetUserConfig(string key);

        /// <summary>
        /// 获取账户信息
        /// </summary>
        /// <returns></returns>
        UserInfo GetAccount(string key);

        /// <summary>
        /// 获取最新账户信息
        /// </summary>
        /// <returns></returns>
        UserInfo GetNewlyAccount();

        /// <summary>
        /// 获取遗忘密码网址
        /// </summary>
        /// <returns></returns>
        string GetForgetPassordUrl();

        /// <summary>
        /// 获取购买网址
        /// </summary>
        /// <returns></returns>
        string GetBuyUrl();

        /// <summary>
        /// 获取手动翻译网址
        /// </summary>
        /// <returns></returns>
        string GetManualTranslateUrl();

        /// <summary>
        /// 获取注册网址
        /// </summary>
        /// <returns></returns>
        string GetRegisterUrl();

        /// <summary>
        /// 获取JSON文件中的账户信息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        PassportSessionID_LoginID GetJsonAccount(object obj);

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <returns></returns>
        string GetIPAddress();

        /// <summary>
        /// 保存账户信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        bool SaveAccount(UserInfo info);

        /// <summary>
        /// 保存用户配置信息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool SaveUserConfig(UserConfig obj);

        /// <summary>
        /// 保存打开的引擎语言
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool SaveOpenLang(OpenLangCode obj);

        /// <summary>
        /// 保存其他选项信息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool SaveOptionInfo(OptionInfo obj);

        /// <summary>
        /// 保存下载的其他资产标签信息
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="infos"></param>
        /// <returns></returns>
        bool SaveFlagInfo(string userName, List<FlagInfo> infos);

        /// <summary>
        /// 获取历史下载的其他资产标签信息
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        List<FlagInfo> GetFlagInfos(string userName);

        /// <summary>
        /// 获取默认其他资产标签信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        List<FlagInfo> GetDefaultFlags(string filter);

        /// <summary>
        /// 获取菜单数据
        /// </summary>
        /// <param name="AppType"></param>
        /// <returns></returns>
        List<MenuInfo> GetMenuInfo(string AppType);
    }

    /// <summary>
    /// The int picks the memory source by the codes listed on the parameter. This contract defines
    /// no meaning for values outside 0 to 3, so callers should pass only those codes.
    /// </summary>
    public interface IMemory
    {
        /// <summary>
        /// 获取默认翻译记忆库
        /// </summary>
        /// <param name="type">0根据libinfo表判断 1本地 2SQL 3云</param>
        /// <returns></returns>
        TbMemory GetDefaultMemory(int type);
    }

    /// <summary>
    /// 翻译接口层
    /// </summary>
    public interface ITrans
    {
        /// <summary>
        /// 获取翻译文本
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        string GetTransText(object obj);
    }
}
