/*
 * Reads and writes per-user preferences in keyed STSHelper tables and mirrors many results into
 * CacheService.Current. The areas covered are domain versions, palettes, user configs, the flag
 * menu, a counter, the context menu and the domain list. Records are keyed either by user name or
 * by fixed keys such as "AllPalettes" and "CommonUser". Most methods wrap their work in Task.Run
 * and wait on other tasks through .Result on a pool thread. Many of them read
 * CacheService.Current.User or DomainType, so Current must already be set. GetUserDomainVersion
 * relies on GetAllDomains to refresh the AllDomains cache before it picks a default.
 */
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;

namespace Drarinia.Client.Service.WcfService
{
    public partial class LocalClientService : ViewModelBase
    {
        #region 用户域版本

        /// <summary>
        /// 获取指定用户当前domain的Guid
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public Task<Guid> GetUserDomainVersion(string userName, Drarinia.Core.Model.DomainType dtype)
        {
            // The user's ExtendInfo leads to one of three outcomes: no record makes a new one with
            // a default entry; a record with an entry for dtype returns it; a record without one
            // gets a default entry added and saved.
            return Task.Run(() =>
            {
                var userInfo = STSHelper.FindRecord<string, EntityModels.Login.ExtendInfo>("ExtendInfos", (y, k) => y == userName);

                if (userInfo == null)
                {
                    // The new record starts with an empty DVersionToGuids map, filled below with a
                    // single entry.
                    var temp = new EntityModels.Login.ExtendInfo();
                    // This call refreshes CacheService.Current.AllDomains, which the next lines
                    // read to choose the default.
                    var domains = this.GetAllDomains().Result;
                    temp.DVersionToGuids = new Dictionary<string, Guid>();

                    Guid defaultGuiId = Guid.Empty;
                    // The default is taken from the first cached domain: if its Domains is null or
                    // empty, the domain's own Id is used, otherwise the Id of its first child. For
                    // example, a first domain with children C1 and C2 yields C1's Id. With no
                    // cached domains the default stays Guid.Empty.
                    if (StaticService.CacheService.Current.AllDomains.FirstOrDefault() != null)
                    {
                        var firstD = StaticService.CacheService.Current.AllDomains.FirstOrDefault();

                        if (firstD.Domains == null)
                        {
                            defaultGuiId = firstD.Id;
                        }
                        else if (firstD.Domains.Count == 0)
                        {
                            defaultGuiId = firstD.Id;
                        }
                        else
                        {
                            defaultGuiId = firstD.Domains[0].Id;
                        }
                    }

                    // The key is the cached current DomainType, not dtype. If the two differ, a
                    // later call with dtype takes the missing-entry branch and adds a second
                    // entry.
                    temp.DVersionToGuids.Add(StaticService.CacheService.Current.DomainType.ToString(), defaultGuiId);

                    // This waits for the save. On failure Guid.Empty is returned, the same value
                    // as when no domains were cached, so callers cannot tell the two apart.
                    bool result = this.UpdateAppointUserDomainVersions(userName, temp).Result;
                    if (result)
                    {
                        userInfo = STSHelper.FindRecord<string, EntityModels.Login.ExtendInfo>("ExtendInfos", (y, k) => y == userName);
                        // The record is re-read after saving and its first value is returned. The
                        // record was built with exactly one entry, so that value is the default
                        // chosen above.
                        return userInfo.DVersionToGuids.Values.ToList()[0];
                    }
                    else
                    {
                        return Guid.Empty;
                    }
                }
                else
                {
                    // Keys are compared by exact string equality with dtype's ToString text.
                    if (userInfo.DVersionToGuids.Keys.ToList().Any(T => T.Equals(dtype.ToString())))
                    {
                        return userInfo.DVersionToGuids[dtype.ToString()];
                    }
                    else
                    {

                        // This default rule differs from the new-record branch: a first domain
                        // whose Domains list is empty leaves Guid.Empty rather than using the
                        // domain's own Id. A null list still gives firstD.Id, and a non-empty list
                        // gives the first child's Id.
                        Guid defaultGuiId = Guid.Empty;
                        if (StaticService.CacheService.Current.AllDomains.FirstOrDefault() != null)
                        {
                            var firstD = StaticService.CacheService.Current.AllDomains.FirstOrDefault();
                            if (firstD.Domains != null)
                            {
                                if (firstD.Domains.Count != 0)
                                {
                                    defaultGuiId = firstD.Domains[0].Id;
                                }
                            }
                            else
                            {
                                defaultGuiId = firstD.Id;
                            }
                        }

                        // Add cannot meet a duplicate here, because the check above found no key
                        // for dtype.
                        userInfo.DVersionToGuids.Add(dtype.ToString(), defaultGuiId);

                        // The whole record is saved with the new entry, so earlier entries for
                        // other domain types are written back unchanged.
                        bool result = this.UpdateAppointUserDomainVersions(userName, userInfo).Result;
                        if (result)
                        {
                            userInfo = STSHelper.FindRecord<string, EntityModels.Login.ExtendInfo>("ExtendInfos", (y, k) => y == userName);
                            // Returns the value stored for dtype, the entry just added.
                            return userInfo.DVersionToGuids[dtype.ToString()];
                        }
                        else
                        {
                            return Guid.Empty;
                        }
                    }
                }
            });
        }

        #endregion

        #region 获取主题配色

        /// <summary>
        /// 设置主题配色
        /// </summary>
        /// <returns></returns>
        public Task<bool> SetAllPalettes(List<EntityModels.Login.PaletteModel> Palettes)
        {
            // The list is stored under the fixed key "AllPalettes", the same row GetAllPalettes
            // reads.
            return Task.Run(() =>
            {
                bool success = STSHelper.SetRow<string, List<EntityModels.Login.PaletteModel>>("Palettes", "AllPalettes", Palettes);

                // The cache is updated only after a successful write, so a failed save leaves the
                // previous cached palettes in place.
                if (success)
                {
                    StaticService.CacheService.Current.AllPalettes = Palettes;
                }
                return success;
            });
        }

        /// <summary>
        /// 获取所有配色
        /// </summary>
        /// <returns></returns>
        public Task<List<EntityModels.Login.PaletteModel>> GetAllPalettes()
        {
            return Task.Run(() =>
            {
                var palettes = STSHelper.FindRecord<string, List<EntityModels.Login.PaletteModel>>("Palettes", (y, k) => y == "AllPalettes");            

                // Current is created when missing, so this method can run before anything else has
                // filled the cache; most other methods dereference Current without such a check.
                if (StaticService.CacheService.Current == null)
                {
                    StaticService.CacheService.Current = new CurrentInfo();
                }

                // Whatever the lookup returned replaces the cached list, with no success check,
                // unlike SetAllPalettes.
                StaticService.CacheService.Current.AllPalettes = palettes;

                return palettes;
            });
        }

        /// <summary>
        /// 获取用户有关的配色
        /// </summary>
        /// <returns></returns>
        public Task<List<EntityModels.Login.PaletteModel>> GetAllPalettesByDomainType(string userName)
        {
            return Task.Run(() =>
            {
                // The user's ExtendInfo carries DVersionToThemes, a palette list per domain type
                // keyed by the type's ToString text, like DVersionToGuids.
                var ext = this.GetAppointUserExtendInfos(userName).Result;
                if (ext != null)
                {
                    if (ext.DVersionToThemes.Keys.Any(T => T == StaticService.CacheService.Current.DomainType.ToString()))
                    {
                        // An existing list for the current DomainType is returned as stored,
                        // without saving anything.
                        return ext.DVersionToThemes[StaticService.CacheService.Current.DomainType.ToString()];
                    }
                    else
                    {
                        // A new palette list is created and saved for the current domain type,
                        // beside the lists of the other types.
                        var temp = GetNewPaletteList(StaticService.CacheService.Current.DomainType, ext);
                        // This waits for the save of the updated record; the new list is returned
                        // only when the save succeeds.
                        var result = this.UpdateAppointUserDomainThemes(userName, ext).Result;
                        if (result)
                        {
                            return temp;
                        }
                    }
                }
                // Null covers two cases: an unknown user and a failed save.
                return null;
            });
        }

        /// <summary>
        /// 获取默认配色
        /// </summary>
        /// <returns></returns>
        public Task<PaletteModel> GetDefaultPalette()
        {
            return Task.Run(() =>
            {
                // This needs AllPalettes already loaded and non-empty, for example by
                // GetAllPalettes; the first entry serves as the default palette.
                return StaticService.CacheService.Current.AllPalettes[0];
            });
        }

        /// <summary>
        /// 获取用户自定义配色
        /// </summary>
        /// <returns></returns>
        public Task<PaletteModel> GetUserPalette()
        {
            return Task.Run(() =>
            {
                // The current user's custom palette is read from "UserPalettes" by user name and
                // the cache is left untouched, unlike GetAppointUserPalette.
                var palette = STSHelper.FindRecord<string, EntityModels.Login.PaletteModel>("UserPalettes", (y, k) => y == StaticService.CacheService.Current.User.UserName);
                return palette;
            });
        }

        /// <summary>
        /// 获取用户自定义配色
        /// </summary>
        /// <returns></returns>
        public Task<PaletteModel> GetAppointUserPalette(string Name)
        {
            return Task.Run(() =>
            {
                // The same table is read for any given name, and the result, whatever it is,
                // becomes CacheService.Current.Palette.
                var palette = STSHelper.FindRecord<string, EntityModels.Login.PaletteModel>("UserPalettes", (y, k) => y == Name);
                CacheService.Current.Palette = palette;
                return palette;
            });
        }

        /// <summary>
        /// 获取用户自定义配色
        /// </summary>
        /// <returns></returns>
        public Task<PaletteModel> GetAppointUserPaletteByDomainType(string Name)
        {
            return Task.Run(() =>
            {
                // The palette is chosen per user and per current domain type through
                // GetUserDomainPlatte, then cached as the active palette.
                var userP = this.GetUserDomainPlatte(Name, CacheService.Current.DomainType).Result;
                CacheService.Current.Palette = userP;
                return userP;
            });
        }

        #endregion

        #region 用户信息管理

        /// <summary>
        /// 获取当前ID
        /// </summary>
        /// <returns></returns>
        public Task<Guid> GetDefaultUserDomainID()
        {
            return Task.Run(() =>
            {
                // The current user's DomainID comes from the same UserConfigs row that
                // GetUserConfig reads.
                var config = STSHelper.FindRecord<string, UserConfig>("UserConfigs", (y, k) => y == StaticService.CacheService.Current.User.UserName);
                if (config != null)
                {
                    return config.DomainID;
                }
                else
                {
                    // With no config row for the user, Guid.Empty stands for "no domain".
                    return Guid.Empty;
                }
            });
        }


        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <returns></returns>
        public Task<UserInfo> GetUserInfo()
        {
            return Task.Run(() =>
            {
                var userInfo = STSHelper.FindRecord<string, UserInfo>("UserInfo", (y, k) => y == StaticService.CacheService.Current.User.UserName);
                return userInfo;
            });
        }

        /// <summary>
        /// 获取 所有 的用户信息
        /// </summary>
        /// <returns></returns>
        public Task<List<UserInfo>> GetAllUserInfo()
        {
            return Task.Run(() =>
            {
                // The predicate accepts every key, so all UserInfo records are returned.
                var userInfo = STSHelper.FindAllRecords<string, UserInfo>("UserInfo", (y, k) => true);
                return userInfo.ToList();
            });
        }


        /// <summary>
        /// The config is written under the current user's name; the shared row uses the fixed key
        /// "CommonUser" in the same table.
        /// </summary>
        public Task<bool> UpdateUserConfig(UserConfig config)
        {
            return Task.Run(() =>
            {
                bool success = STSHelper.SetRow<string, EntityModels.Login.UserConfig>("UserConfigs", StaticService.CacheService.Current.User.UserName, config);
                return success;
            });
        }



        #endregion

        #region Flag国旗

        /// <summary>
        /// 获取 国旗menu
        /// </summary>
        /// <returns></returns>
        public List<MenuInfo> GetFlagMenuInfo(bool istraget = false)
        {
            // This method runs synchronously on the caller's thread and blocks on GetUserFlags
            // only when no flags are cached. It returns a one-element list whose single top item
            // holds the flag choices as children.
            List<MenuInfo> rets = new List<MenuInfo>();

            List<EntityModels.Login.FlagInfo> flags;

            if (CacheService.Current.Flags == null)
            {
                flags = this.GetUserFlags().Result;
            }
            else
            {
                // Cached flags are view models, so they are mapped back to entities and both paths
                // yield FlagInfo items.
                flags = CacheService.Current.Flags.Select(t => FlagInfoMapper.MapVmodelToEntity(t)).ToList();
            }

            // The top item shows the source-language flag, or the target-language flag when
            // istraget is true.
            EntityModels.Login.FlagInfo fi = flags.FirstOrDefault(T => T.IsSourceLang);

            if (istraget)
            {
                fi = flags.FirstOrDefault(T => T.IsTargetLang);
            }

            MenuInfo menuitemtop = new MenuInfo()
            {
                Header = fi.LangCode,
                ImgUrl = fi.ImageUrl,
                Name = fi.Name,
                IsChecked = false,
                IsTop = true
            };

            rets.Add(menuitemtop);

            // One child is made per flag, including the one shown at the top, and the child whose
            // LangCode equals the top header is checked. For example, with flags en (source) and
            // fr (target) and istraget true, the top shows fr and only the fr child is checked.
            menuitemtop.Items = flags.Select(T => new MenuInfo
            {
                Header = T.LangCode,
                ImgUrl = T.ImageUrl,
                Name = T.Name,
                IsTop = false,
                IsChecked = T.LangCode == menuitemtop.Header
            }).ToList();

            return rets;
        }


        #endregion

        #region  User Control

        /// <summary>
        /// 获取当前用户配置
        /// </summary>
        /// <returns></returns>
        public Task<UserConfig> GetUserConfig()
        {
            return Task.Run(() =>
            {
                // Only the current user's row is read; the shared settings live in the same table
                // under "CommonUser".
                var config = STSHelper.FindRecord<string, UserConfig>("UserConfigs", (y, k) => y == StaticService.CacheService.Current.User.UserName);

                return config;
            });
        }

        /// <summary>
        /// 设置共用配置
        /// </summary>
        /// <returns></returns>
        public Task<bool> SetCommonUserConfig(UserConfig config)
        {
            return Task.Run(() =>
            {
                // The shared config is stored beside per-user configs in "UserConfigs", under the
                // fixed key "CommonUser".
                var ret = STSHelper.SetRow<string, UserConfig>("UserConfigs", "CommonUser", config);

                return ret;
            });
        }

        /// <summary>
        /// 设置用户域版本信息
        /// </summary>
        /// <returns></returns>
        public Task<bool> SetDomainUserInfo(string userName, VersionModel info)
        {
            return Task.Run(() =>
            {
                // Version info is keyed by the given user name and read back by GetDomainUserInfo.
                var ret = STSHelper.SetRow<string, VersionModel>("VersionInfo", userName, info);

                return ret;
            });
        }

        /// <summary>
        /// 获取用户域版本信息
        /// </summary>
        /// <returns></returns>
        public Task<VersionModel> GetDomainUserInfo(string userName)
        {
            return Task.Run(() =>
            {
                var versionInfo = STSHelper.FindRecord<string, EntityModels.Login.VersionModel>("VersionInfo", (y, k) => y == userName);
                return versionInfo;
            });
        }
        /// <summary>
        /// 获取共用配置
        /// </summary>
        /// <returns></returns>
        public Task<UserConfig> GetCommonUserConfig()
        {
            return Task.Run(() =>
            {
                var config = STSHelper.FindRecord<string, UserConfig>("UserConfigs", (y, k) => y == "CommonUser");

                return config;
            });
        }

        public Task<bool> SetTELBEZOCount(bool clear = false)
        {
            // The lambda is async so it can await the current stored count before writing.
            return Task.Run(async () =>
            {
                int c = await GetTELBEZOCount();

                // The stored value is always read first and then either incremented or reset: a
                // stored 3 writes 4, while clear set to true writes 0 whatever was stored.
                var count = c + 1;

                if (clear)
                {
                    count = 0;
                }

                bool r = STSHelper.SetRow<string, int>("TELBEZOCount", "TELBEZOCount", count);

                return r;
            });
        }

        public Task<int> GetTELBEZOCount()
        {
            return Task.Run(() =>
            {
                // The counter sits in a table of the same name under a single fixed key.
                int tempC = STSHelper.FindRecord<string, int>("TELBEZOCount", (y, k) => y == "TELBEZOCount");
                return tempC;
            });
        }

        #endregion

        #region  ContextMenu

        /// <summary>
        /// 获取菜单模型
        /// </summary>
        /// <returns></returns>
        public Task<List<MenuInfo>> GetContextMenuItems()
        {
            return Task.Run(() =>
            {
                List<MenuInfo> rets = new List<MenuInfo>();

                // Invoke blocks until the delegate has run on the UI thread, so rets holds the
                // built menu by the time it is returned below.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    rets = this.GetMainMenuCom();
                    // The same list object is passed on to SetSetMenuCom before being returned.
                    SetSetMenuCom(rets);
                    return rets;
                });
                return rets;
            });
        }

        /// <summary>
        /// 构建主菜单
        /// </summary>
        /// <returns></returns>
        private List<MenuInfo> GetMainMenuCom()
        {
            // Each item's Tag identifies it, and its Header comes from LanguageManager.Lang, so
            // the texts follow the UI language in force when the menu is built.
            MenuInfo account = new MenuInfo() { Tag = "account", Header = LanguageManager.Lang.StringMenu_Account };
            MenuInfo uiLang = new MenuInfo() { Tag = "uilang", Header = LanguageManager.Lang.StringMenu_Language };
            MenuInfo langSetting = new MenuInfo() { Tag = "langsetting", Header = LanguageManager.Lang.StringMenu_SetLang, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/langsetting.png" };
            MenuInfo myMemory = new MenuInfo() { Tag = "mymemory", Header = LanguageManager.Lang.StringMenu_MyMemory, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/mymemory.png" };
            MenuInfo historyFile = new MenuInfo() { Tag = "historyfile", Header = LanguageManager.Lang.StringMenu_HistoryFile, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/historyfile.png" };
            MenuInfo system = new MenuInfo() { Tag = "sys", Header = LanguageManager.Lang.StringMenu_System, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/icon_sys.png" };
            MenuInfo hide = new MenuInfo() { Tag = "hide", Header = LanguageManager.Lang.StringMenu_HideFloatMenu, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/icon_yc.png" };
            MenuInfo exit = new MenuInfo() { Tag = "exit", Header = LanguageManager.Lang.StringMenu_Exit, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/exit.png" };
            MenuInfo doubleLang = new MenuInfo() { Tag = "doublelang", Header = LanguageManager.Lang.StringMenu_DoubleLang, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/doublelang.png" };
            MenuInfo openPath = new MenuInfo() { Tag = "openPath", Header = LanguageManager.Lang.StringMenu_OpenTranslatePath };

            // The list order sets the display order, from langSetting first to account last.
            List<MenuInfo> menus = new List<MenuInfo>() { langSetting, myMemory, historyFile, openPath, doubleLang, uiLang, system, hide, exit, account };

            // HandleSepicalMenus receives the current DomainType and the list, and the list it
            // returns replaces the original.
            menus = HandleSepicalMenus(StaticService.CacheService.Current.DomainType, menus);

            // The cache keeps view-model copies mapped from the entity items, while the entities
            // themselves go back to the caller.
            StaticService.CacheService.Current.Menus = menus.Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList();

            return menus;
        }

        #endregion

        #region Domains


        /// <summary>
        /// 获取所有的Domain
        /// </summary>
        /// <returns></returns>
        public Task<List<Domain>> GetAllDomains()
        {
            return Task.Run(() =>
            {
                // This waits on the service proxy. The cache receives the result of Clone() on the
                // list, while the caller gets the list returned by the proxy.
                List<Domain> temp = ClientManager.Proxy.GetDomainsAsync().Result;
                StaticService.CacheService.Current.AllDomains = temp.Clone();
                return temp;
            });
        }

        #endregion
    }

}
