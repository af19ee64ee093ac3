/*
 * Implements the ILocal service over two kinds of shared state: tables reached through STSHelper,
 * and the StaticService.CacheService.Current object. Save methods write a record keyed by its
 * UserName into a named table, and the matching Get methods read it back with a key predicate.
 * Saving accounts and user configs also refreshes the cache. The menu builders produce MenuInfo
 * trees for the personal or the company app type, and they keep CacheService.Current.Menus in step
 * by replacing it and then appending mapped view models. UpdateFlagMenus relies on that list, so
 * GetMenuInfo("personal") must run first. The remaining getters return fixed, hard-coded lists.
 */
using Drarinia.Client.Common;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Extessions;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Memory;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.Interface;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Lib.Log;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace Drarinia.Client.Service.LocalService
{
    /// <summary>
    /// Holds no fields of its own. Everything it reads or writes lives in STSHelper tables or in
    /// StaticService.CacheService.Current, so separate instances see the same data.
    /// </summary>
    public   class LocalService : ILocal
    {
        public LocalService()
        {

        }

        /// <summary>
        /// Returns null, so callers have to handle a missing purchase link.
        /// </summary>
        public string GetBuyUrl()
        {
            return null;
        }

        /// <summary>
        /// Returns null, like GetBuyUrl and GetRegisterUrl.
        /// </summary>
        public string GetForgetPassordUrl()
        {
            return null;
        }

        /// <summary>
        /// Returns an empty string rather than null, unlike the other URL getters, so a null check
        /// alone will not catch it.
        /// </summary>
        public string GetManualTranslateUrl()
        {
            return "";
        }

        public string GetRegisterUrl()
        {
            return null;
        }

        /// <summary>
        /// This parameterless overload always returns null; only GetOptionInfo(string) reads the
        /// "OptionInfo" table.
        /// </summary>
        public OptionInfo GetOptionInfo()
        {
            return null;
        }

        /// <summary>
        /// Turns the object back into text with ToString and parses it with Json.NET. A null obj
        /// throws NullReferenceException before parsing, and text that is not JSON throws from
        /// DeserializeObject.
        /// </summary>
        public PassportSessionID_LoginID GetJsonAccount(object obj)
        {
            return JsonConvert.DeserializeObject<PassportSessionID_LoginID>(obj.ToString());
        }
        /// <summary>
        /// Resolving the local host name can throw a SocketException when DNS lookup fails. No
        /// exception is caught here.
        /// </summary>
        public string GetIPAddress()
        {
            var res = string.Empty;
            var address = Dns.GetHostEntry(Dns.GetHostName());
            // Takes the first address whose family name is "InterNetwork", which is IPv4.
            // IPv6-only hosts therefore fall through to the empty result.
            var ip = address.AddressList.FirstOrDefault(add => add.AddressFamily.ToString() == "InterNetwork");
            if (ip != null)
            {
                return ip.ToString();
            }
            // Returns an empty string when no IPv4 address exists, never null.
            return res;
        }

        public UserInfo GetAccount(string key)
        {
            // The predicate compares only the stored string key y with the argument and ignores
            // the record k, so this is a lookup by user name.
            return STSHelper.FindRecord<string, UserInfo>("UserInfo", (y, k) => key == y);
        }

        public TbMemory GetLocalDefaultMemory(string name)
        {
            // Looks up the "DefaultMemory" table by name the same way the account lookup uses the
            // "UserInfo" table.
            var some = STSHelper.FindRecord<string, TbMemory>("DefaultMemory", (y, k) => name == y);
            return some;
        }

        public UserInfo GetNewlyAccount()
        {
            // Unlike GetAccount, this predicate ignores the key and tests the record itself. It
            // returns whichever UserInfo FindRecord yields first with IsRememberPw set, so with
            // several remembered users the result depends on table order.
            var some = STSHelper.FindRecord<string, UserInfo>("UserInfo", (y, k) => k.IsRememberPw);
            return some;
        }

        public OpenLangCode GetOpenLang(string key)
        {
            return STSHelper.FindRecord<string, OpenLangCode>("OpenLang", (y, k) => key == y);
        }

        public OptionInfo GetOptionInfo(string key)
        {
            return STSHelper.FindRecord<string, OptionInfo>("OptionInfo", (y, k) => key == y);
        }

        public UserConfig GetUserConfig(string key)
        {
            return STSHelper.FindRecord<string, UserConfig>("UserConfig", (y, k) => key == y);
        }

        public bool SaveOpenLang(OpenLangCode obj)
        {
            // Rows are keyed by obj.UserName, so a second save for the same user goes to the same
            // key that GetOpenLang looks up.
            return STSHelper.SetRow("OpenLang", obj.UserName, obj);
        }

        public bool SaveAccount(UserInfo info)
        {
            // The row is written first and the cache is set afterwards. The cache is updated even
            // when SetRow returns false, so the in-memory user can differ from the stored one
            // after a failed save.
            var some = STSHelper.SetRow("UserInfo", info.UserName, info);
            StaticService.CacheService.SetUserInfo(info);
            return some;
        }

        public bool SaveUserConfig(UserConfig obj)
        {
            // Same pattern as SaveAccount: SetRow's result is returned, but
            // CacheService.SetUserConfig runs whatever that result is.
            var some = STSHelper.SetRow("UserConfig", obj.UserName, obj);
            StaticService.CacheService.SetUserConfig(obj);
            return some;
        }

        public bool SaveOptionInfo(OptionInfo obj)
        {
            return STSHelper.SetRow("OptionInfo", obj.UserName, obj);
        }

        public bool SaveFlagInfo(string userName, List<FlagInfo> infos)
        {
            // Stores the whole list as one array under the user name. GetFlagInfos reads it back
            // as a single FlagInfo[] record.
            var some = STSHelper.SetRows("FlagInfo", userName, infos.ToArray());
            return some;
        }

        public List<FlagInfo> GetFlagInfos(string userName)
        {
            // FindAllRecords yields one FlagInfo[] per matching row. Only the first array is used
            // below.
            var infos = STSHelper.FindAllRecords<string, FlagInfo[]>("FlagInfo", (y, k) => y == userName).ToList();
            if (infos.Count == 0)
            {
                // Returns null, not an empty list, when the user has no saved flags.
                // GetFlagMenuInfo depends on this to fall back to GetDefaultFlags.
                return null;
            }
            var rs = infos[0].ToList();
            return rs;
        }

        /// <summary>
        /// Builds the language flag list. With no cached AllLanguages it returns a fixed five-entry
        /// list, optionally filtered by exact Name. Otherwise it maps AllLanguages to flags,
        /// selects the first twelve, marks the first as source and the second as target, and
        /// returns at most twelve.
        /// </summary>
        public List<FlagInfo> GetDefaultFlags(string filter = "")
        {
            var allFlags = StaticService.CacheService.Current.AllLanguages;
            // The filter argument is applied only on this fallback path; the AllLanguages path
            // below ignores it.
            if (allFlags == null)
            {
                var flags = new List<FlagInfo>
                {
                    new FlagInfo{Name="YK", LangCode="1", IsSelected=false,Index=0 },
                    new FlagInfo{Name="ABC", LangCode="2", IsSelected=false , Index=1},
                    new FlagInfo{Name="VERY COOL", LangCode="3", IsSelected=false,Index=2  },
                    new FlagInfo{Name="MAGIC", LangCode="4", IsSelected=false ,Index=3 },
                    new FlagInfo{Name="XYZ", LangCode="5", IsSelected=true , Index=4},
                };

                return string.IsNullOrEmpty(filter) ? flags : flags.Where(T => T.Name == filter).ToList();
            }
            // Exactly "zh-CN" picks each language's Name; every other culture, including other
            // Chinese cultures, gets ENName.
            var isCN = CultureInfo.CurrentCulture.Name.Equals("zh-CN");
            // Index comes from IndexOf on AllLanguages, so it is the position of the first equal
            // item. The flag image path is built from the language code.
            var flginfos = allFlags.Select(item => new FlagInfo()
            {
                ImageUrl = "/Drarinia.Client.Common;component/Images/Flags/" + item.Code + "_small.png",
                LangCode = item.Code,
                Index = allFlags.IndexOf(item),
                Name = isCN ? item.Name : item.ENName,
            }).ToList();
            // Flags at positions 0 through 11 are marked selected. For example, 20 languages give
            // indexes 0 to 19, and only 0 to 11 become IsSelected.
            flginfos.ToList().ForEach(T =>
            {
                if (T.Index <= 11)
                    T.IsSelected = true;
            });
            // At least two languages are needed, because position 0 becomes the source and
            // position 1 the target. With zero or one language the method throws instead of
            // returning.
            if (flginfos.Count >= 2)
            {
                flginfos[0].IsSourceLang = true;
                flginfos[1].IsTargetLang = true;
            }
            else
            {
                throw new Exception("语言种类不足！");
            }
            // Caps the result at twelve, so the returned flags are exactly the selected ones. With
            // 20 languages, 12 come back; with 5, all 5 come back.
            var results = flginfos.Count > 12 ? flginfos.Take(12).ToList() : flginfos;
            return results;

        }

        /// <summary>
        /// Rebuilds the top-level menu for the given app type and refills
        /// CacheService.Current.Menus as a side effect.
        /// </summary>
        public List<MenuInfo> GetMenuInfo(string AppType)
        {
            var main = new List<MenuInfo>();
            // Clears the cached menu list. The main-menu builders then replace it and the Set*
            // helpers append to it, so the order inside each branch matters.
            StaticService.CacheService.Current.Menus = new List<MenuInfoVModel>();
            // The condition AppType == "personal" goes to TrueAction along with the personal
            // build. FalseAction takes its result along with the company build.
            CodeExtessions.FalseAction(CodeExtessions.TrueAction(AppType == "personal",
            () =>
            {
                // GetMainMenuPersonal must run before SetFalgMenu and SetDoubleLangMenu, because
                // it replaces Current.Menus and they append to that list.
                main = GetMainMenuPersonal().Clone();
                SetFalgMenu(main);
                SetDoubleLangMenu(main);
            }), () =>
            {
                // The company menu only gets the "set" submenu filled. Its other entries keep no
                // children.
                main = GetMainMenuCom().Clone();
                SetSetMenu(main);
            });
            return main;
        }


        /// <summary>
        /// Attaches two fixed children to the item tagged "set" and appends their view models to
        /// the cached menu list.
        /// </summary>
        private void SetSetMenu(List<MenuInfo> main)
        {
            var memory = new MenuInfo
            {
                Header = "翻译报表",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/translatereport.png",
                Tag = "translatereport"
            };
            var changePw = new MenuInfo
            {
                Header = "修改密码",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/changepw.png",
                Tag = "changepw"
            };
            // Expects main to contain an item tagged "set", which GetMainMenuCom supplies. Without
            // one, FirstOrDefault gives null and the assignment throws NullReferenceException.
            main.FirstOrDefault(T => T.Tag.ToString() == "set").Items = new List<MenuInfo> { memory, changePw };
            StaticService.CacheService.Current.Menus.AddRange(main.FirstOrDefault(T => T.Tag.ToString() == "set").Items.Select(T => MenuInfoMapper.MapEntityToVModel(T)).ToList());

        }

        /// <summary>
        /// Builds one child per title from GetDoubleLangTitile under the "doubleLang" item. Each
        /// child's image name and Tag come from the title's list position.
        /// </summary>
        private void SetDoubleLangMenu(List<MenuInfo> main)
        {
            // GetDoubleLangTitile currently returns an empty list, so this yields no children and
            // never reads CurrentConfig.
            var doublelangs = GetDoubleLangTitile();
            var groupItems = doublelangs.Select(item =>
            {
                var items = new MenuInfo();
                items.Header = item;
                // Position comes from IndexOf, so duplicate titles share the first one's position.
                // For example, titles ["A","B"] give images 0.png and 1.png.
                items.ImgUrl = @"/Drarinia.Client.Common;component/Images/DoubleLang/" + doublelangs.IndexOf(item) + ".png";
                // The position string is parsed as a DoubleLangEnum value. Enum.Parse accepts
                // numeric text even when no member has that value, and ToString then gives the
                // number instead of a name.
                items.Tag = ((DoubleLangEnum)Enum.Parse(typeof(DoubleLangEnum), doublelangs.IndexOf(item).ToString())).ToString();
                // The child is checked when its enum value equals the current config's
                // DoubleLangEnum. CurrentConfig must be non-null once there is at least one title.
                items.IsChecked = (DoubleLangEnum)Enum.Parse(typeof(DoubleLangEnum), doublelangs.IndexOf(item).ToString()) == StaticService.CacheService.Current.CurrentConfig.DoubleLangEnum;
                return items;
            });
            (main.FirstOrDefault(T => T.Tag.ToString() == "doubleLang")).Items = groupItems.ToList();
            // groupItems is a lazy query, and this second enumeration creates new MenuInfo
            // objects. The view models added to Menus are therefore mapped from different
            // instances than the ones placed in Items.
            StaticService.CacheService.Current.Menus.AddRange((groupItems.Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList()));
        }

        /// <summary>
        /// Fills the "sourceLang" and "targetLang" items with one child per current language and
        /// appends both sets of view models to the cached menu list.
        /// </summary>
        private static void SetFalgMenu(List<MenuInfo> main)
        {
            var langs = StaticService.CacheService.Current.CurrentLangs;
            // A null CurrentLangs is treated as empty, so both submenus get empty item lists
            // instead of throwing.
            if (langs == null)
            {
                langs = new List<LanguageModelVModel>();
            }
            // Two separate lists are built from the same languages, so the source and target
            // submenus never share MenuInfo instances.
            var sourceItems = langs.Select(item => new MenuInfo { Header = item.Name, ImgUrl = @"/Drarinia.Client.Common;component/Images/Old/" + item.Code + ".png", Tag = item.Code }).ToList();
            var targetItems = langs.Select(item => new MenuInfo { Header = item.Name, ImgUrl = @"/Drarinia.Client.Common;component/Images/Old/" + item.Code + ".png", Tag = item.Code }).ToList();
            (main.FirstOrDefault(T => T.Tag.ToString() == "sourceLang")).Items = sourceItems;
            (main.FirstOrDefault(T => T.Tag.ToString() == "targetLang")).Items = targetItems;
            // Source view models are appended before target ones. Both follow the top-level
            // entries placed in Menus by GetMainMenuPersonal.
            StaticService.CacheService.Current.Menus.AddRange(sourceItems.Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList());
            StaticService.CacheService.Current.Menus.AddRange(targetItems.Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList());
        }

        /// <summary>
        /// 修改语言组菜单
        /// </summary>
        /// <param name="sourceAction"></param>
        /// <param name="targetAction"></param>
        public void UpdateFlagMenus(Action<object> sourceAction, Action<object> targetAction)
        {
            // Works on the cached view-model list, so GetMenuInfo("personal") must have populated
            // it with items tagged "sourceLang" and "targetLang".
            var menulist = StaticService.CacheService.Current.Menus;

            // CurrentLangs must hold a language with IsSource and one with IsTarget; otherwise
            // FirstOrDefault returns null and reading Code throws.
            var scode = StaticService.CacheService.Current.CurrentLangs.FirstOrDefault(t => t.IsSource).Code;
            var tcode = StaticService.CacheService.Current.CurrentLangs.FirstOrDefault(t => t.IsTarget).Code;
            // Each source item gets its own RelayCommand wrapping sourceAction. The entity is
            // mapped straight to a view model.
            var sitems = StaticService.CacheService.Current.CurrentLangs.Select(item => new MenuInfo
            {
                Header = item.Name,
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Old/" + item.Code + ".png",
                IsChecked = item.IsChecked,
                Tag = item.Code,
                ActionCommand = new RelayCommand(sourceAction)
            }).Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList();
            // Clears the checked state copied from the language, so that only the item set below
            // stays checked.
            sitems.ForEach(T => T.IsChecked = false);
            var titems = StaticService.CacheService.Current.CurrentLangs.Select(item => new MenuInfo
            {
                Header = item.Name,
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Old/" + item.Code + ".png",
                IsChecked = item.IsChecked,
                Tag = item.Code,
                ActionCommand = new RelayCommand(targetAction)
            }).Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList();
            titems.ForEach(T => T.IsChecked = false);

            // Checks only the first item whose Tag equals the source code. For example, with
            // languages en (source), fr (target) and de, the source menu checks en and the target
            // menu checks fr.
            sitems.FirstOrDefault(T => T.Tag.ToString() == scode).IsChecked = true;
            titems.FirstOrDefault(T => T.Tag.ToString() == tcode).IsChecked = true;


            // Replaces the whole child collection with a new ObservableCollection rather than
            // editing the existing items in place.
            menulist.FirstOrDefault(T => T.Tag.ToString() == "sourceLang").Items = new ObservableCollection<MenuInfoVModel>(sitems);
            menulist.FirstOrDefault(T => T.Tag.ToString() == "targetLang").Items = new ObservableCollection<MenuInfoVModel>(titems);
        }

        /// <summary>
        /// 翻译界面管理指定菜单
        /// </summary>
        /// <param name="istraget"></param>
        /// <returns></returns>
        public List<MenuInfo> GetFlagMenuInfo(bool istraget = false)
        {
            // Returns a single top item that stands for the focused language and holds every
            // language flag as a child.
            var rs = new List<MenuInfo>();
            // Clears the cached menu list. This method does not add anything to it afterwards.
            StaticService.CacheService.Current.Menus = new List<MenuInfoVModel>();
            // GetFlagInfos returns null when the user has no saved flags; the default flags stand
            // in for them then. CurrentUser must be set.
            var langs = GetFlagInfos(StaticService.CacheService.Current.User.UserName) ?? GetDefaultFlags();//取得用户设置的组合语言
            // The saved or default flags must contain one with IsSourceLang, or IsTargetLang when
            // istraget is true. Otherwise focuslang is null and the initializer below throws
            // NullReferenceException.
            var focuslang = langs.FirstOrDefault(T => T.IsSourceLang);
            if (istraget)
                focuslang = langs.FirstOrDefault(T => T.IsTargetLang);
            // Header carries the language code while Name carries the display name. The children
            // below are matched by comparing codes with this Header.
            var menuitemtop = new MenuInfo
            {
                Header = focuslang.LangCode,
                ImgUrl = focuslang.ImageUrl,
                Name = focuslang.Name,
                IsChecked = false,
                IsTop = true
            };
            rs.Add(menuitemtop);
            // Each flag becomes a child, and a child is checked when its code equals the top
            // item's code. Duplicate codes would all be checked.
            var items = langs.Select(T => new MenuInfo
            {
                Header = T.LangCode,
                ImgUrl = T.ImageUrl,
                Name = T.Name,
                IsTop = false,
                IsChecked = T.LangCode == menuitemtop.Header
            }).ToList();
            menuitemtop.Items = items;
            return rs;
        }

        public List<string> GetDoubleLangTitile()
        {

            // Always returns an empty list, which leaves the double-language submenu without
            // children.
            return new List<string>() { };
        }

        /// <summary>
        /// Builds the fifteen top-level entries of the personal menu. None has a Header; Tag is
        /// what the Set* helpers and UpdateFlagMenus use to find their slots.
        /// </summary>
        private List<MenuInfo> GetMainMenuPersonal()
        {
            var sourceLangs = new MenuInfo()
            {
                Tag = "sourceLang",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Old/2.png",
            };
            var targetLangs = new MenuInfo()
            {
                Tag = "targetLang",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/2.png"
            };
            var clockTranslate = new MenuInfo()
            {
                Tag = "setLang",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/3.png"
            };
            var doubleLangs = new MenuInfo()
            {
                Tag = "doubleLang",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/4.png"
            };
            var memory = new MenuInfo()
            {
                Tag = "memory",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var myFile = new MenuInfo()
            {
                Tag = "myFile",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var openPreTrans = new MenuInfo()
            {
                Tag = "openPreTrans",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var openTransed = new MenuInfo()
            {
                Tag = "openTransed",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var buy = new MenuInfo()
            {
                Tag = "buy",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var setting = new MenuInfo()
            {
                Tag = "setting",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var gotoWeb = new MenuInfo()
            {
                Tag = "gotoweb",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var help = new MenuInfo()
            {
                Tag = "help",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var version = new MenuInfo()
            {
                Tag = "version",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var hide = new MenuInfo()
            {
                Tag = "hide",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };
            var exit = new MenuInfo()
            {
                Tag = "exit",
                ImgUrl = @"pack://application:,,,/Drarinia.Client.Common;component/Images/Old/1.png"
            };

            // List order sets display order. The "sourceLang" and "targetLang" entries must stay
            // present because SetFalgMenu and UpdateFlagMenus look them up by Tag.
            var results = new List<MenuInfo>()
            {
                myFile,
                sourceLangs,
                clockTranslate,
                targetLangs,
                memory,
                doubleLangs,
                openPreTrans,
                openTransed,
                buy,
                setting,
                gotoWeb,
                help,
                version,
                hide,
                exit
            };
            // Replaces, rather than appends to, the cached menu list with view models of these
            // entries. Callers add submenu items only after this.
            StaticService.CacheService.Current.Menus = results.Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList();
            return results;
        }

        /// <summary>
        /// Builds the six top-level entries of the company menu, each with a fixed Header and image
        /// path.
        /// </summary>
        private List<MenuInfo> GetMainMenuCom()
        {
            var changelang = new MenuInfo()
            {
                Tag = "langsetting",
                Header = "常用语言设置",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/langsetting.png"
            };
            var memory = new MenuInfo()
            {
                Tag = "mymemory",
                Header = "我的记忆库",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/mymemory.png"
            };
            var filehistory = new MenuInfo()
            {
                Tag = "historyfile",
                Header = "历史文件",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/historyfile.png"
            };
            var setting = new MenuInfo()
            {
                Tag = "set",
                Header = "设置",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/set.png"
            };

            var help = new MenuInfo()
            {
                Tag = "help",
                Header = "使用帮助",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/help.png"
            };
            var exit = new MenuInfo()
            {
                Tag = "exit",
                Header = "退出",
                ImgUrl = @"/Drarinia.Client.Common;component/Images/Menu/exit.png"
            };

            var results = new List<MenuInfo>()
            {
                changelang,
                memory,
                filehistory,
                setting,
                help,
                exit
            };
            // Same replacement of the cached menu list as the personal builder; SetSetMenu appends
            // to it afterwards.
            StaticService.CacheService.Current.Menus = results.Select(t => MenuInfoMapper.MapEntityToVModel(t)).ToList();
            return results;
        }

        /// <summary>
        /// Maps every cached language to a flag. A flag is marked selected, source or target
        /// according to the user's current flags, matched by language code.
        /// </summary>
        public List<FlagInfo> GetAllFlagInfo()
        {
            //获取所有语言
            var langs = StaticService.CacheService.Current.AllLanguages;

            //当前用户现在有的语言
            var info = StaticService.CacheService.Current.Flags;

            // With no current flags, a one-entry fallback list is used. So at most that one code
            // can show as selected.
            if (info == null)
            {
                info = new List<FlagInfoVModel>()
                {
                    new FlagInfoVModel()
                    {
                        ImageUrl="/Drarinia.Client.Common;component/Images/Flags/ar_normal.png",
                        LangCode="zs"
                    }
                };
            }
            var isCN = CultureInfo.CurrentCulture.Name.Equals("zh-CN");
            // AllLanguages must be non-null; Enumerable.Select throws ArgumentNullException on a
            // null source.
            var result = langs.Select(t => new FlagInfo
            {
                ImageUrl = t.ImageUrl,
                LangCode = t.Code,
                Name = isCN ? t.Name : t.ENName,
                IsSelected = info.Any(a => a.LangCode == t.Code),
                IsSourceLang = info.FirstOrDefault(a => a.LangCode == t.Code) == null ? false : info.FirstOrDefault(a => a.LangCode == t.Code).IsSourceLang,
                IsTargetLang = info.FirstOrDefault(a => a.LangCode == t.Code) == null ? false : info.FirstOrDefault(a => a.LangCode == t.Code).IsTargetLang,
            });
            return result.ToList();
        }

        /// <summary>
        /// Builds twenty-two fixed entries with only the first checked and on top. Each gets its
        /// own list of the same four MemoryInfo rows, and only the first ten are returned.
        /// </summary>
        public List<ExtendMenuInfo> GetMemoryMenus()
        {
            var records = new List<ExtendMenuInfo>()
            {
                new ExtendMenuInfo() { Name ="法律条文1",IsChecked=true,IsTop=true },
                new ExtendMenuInfo() { Name ="法律条文2" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文3" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文4" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文2" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文3" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文4" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文2" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文3" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文4" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文2" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文3" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文4" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文2" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文3" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文4" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文2" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文3" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文4" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文2" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文3" ,IsChecked=false},
                new ExtendMenuInfo() { Name ="法律条文4" ,IsChecked=false}
            };
            records.ToList().ForEach(T =>
            {
                T.MemoryLists = new List<MemoryInfo>()
                    {
                        new MemoryInfo(){ItemSource="简体中文",ItemTarget="繁体中文",ItemCount=29},
                        new MemoryInfo(){ItemSource="简体中文",ItemTarget="日语",ItemCount=5 },
                        new MemoryInfo(){ItemSource="西班牙语",ItemTarget="繁体中文",ItemCount=7 },
                        new MemoryInfo(){ItemSource="德语",ItemTarget="韩语",ItemCount=16},
                    };
            });
            // Take(10) drops the last twelve entries, so callers always receive ten.
            return records.Take(10).ToList();

        }

        /// <summary>
        /// Returns fifteen fixed file entries. JoinTime is read from the local clock on each call,
        /// so it changes between calls.
        /// </summary>
        public List<Drarinia.Client.EntityModels.Menu.FileInfo> GetFileMenus()
        {
            var records = new List<Drarinia.Client.EntityModels.Menu.FileInfo>()
            {
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="EXCEL",ItemSource="简体中文",ItemTarget="繁体中文",ItemCount=29,Name="蓝湖- 高效的产品设计协作平台",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$30.55" },
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="WORD",ItemSource="简体中文",ItemTarget="日语",ItemCount=5 ,Name="客服机器人、工单系统等服务",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$10.77"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="TXT",ItemSource="西班牙语",ItemTarget="繁体中文",ItemCount=7 ,Name="自动标注”,设计界告别手动标注…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$7.4"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="PDF",ItemSource="德语",ItemTarget="韩语",ItemCount=16 ,Name=":蓝湖九郡项目位于渭阳路和西高…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$430.35"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="PPT",ItemSource="德语",ItemTarget="韩语",ItemCount=16 ,Name=":蓝湖九郡项目位于渭阳路和西高…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$40.35"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="EXCEL",ItemSource="简体中文",ItemTarget="繁体中文",ItemCount=29 ,Name="蓝湖- 高效的产品设计协作平台",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$30.55"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="WORD",ItemSource="简体中文",ItemTarget="日语",ItemCount=5 ,Name="客服机器人、工单系统等服务",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$10.77"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="TXT",ItemSource="西班牙语",ItemTarget="繁体中文",ItemCount=7 ,Name="自动标注”,设计界告别手动标注…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$7.4"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="PDF",ItemSource="德语",ItemTarget="韩语",ItemCount=16 ,Name=":蓝湖九郡项目位于渭阳路和西高…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$430.35"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="PPT",ItemSource="德语",ItemTarget="韩语",ItemCount=16 ,Name=":蓝湖九郡项目位于渭阳路和西高…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$40.35"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="EXCEL",ItemSource="简体中文",ItemTarget="繁体中文",ItemCount=29 ,Name="蓝湖- 高效的产品设计协作平台",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$30.55"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="WORD",ItemSource="简体中文",ItemTarget="日语",ItemCount=5 ,Name="客服机器人、工单系统等服务",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$10.77"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="TXT",ItemSource="西班牙语",ItemTarget="繁体中文",ItemCount=7 ,Name="自动标注”,设计界告别手动标注…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$7.4"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="PDF",ItemSource="德语",ItemTarget="韩语",ItemCount=16 ,Name=":蓝湖九郡项目位于渭阳路和西高…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$430.35"},
                new Drarinia.Client.EntityModels.Menu.FileInfo(){FileType="PPT",ItemSource="德语",ItemTarget="韩语",ItemCount=16 ,Name=":蓝湖九郡项目位于渭阳路和西高…",JoinTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),Cost="$40.35"}
            };
            return records.ToList();
        }

        public List<MFModel> GetMainListsFile()
        {
            var rs = new List<MFModel>();
            // Produces 5000 rows whose Source text ends with the row number 1 to 5000. All other
            // fields are the same in every row.
            for (var i = 0; i < 5000; i++)
            {
                rs.Add(new MFModel()
                {
                    Source = "因为文案是要花心思去准备的东西" + (i + 1).ToString(),
                    Target = "文案の犬は,文案にインスピレーションを与える。",
                    Time = "2017-03-09 09:30",
                    SourceFlag = @"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
                    TargetFlag = @"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
                    Info = "Great"
                });
            }
            return rs;
        }

        /// <summary>
        /// Returns a fixed list of rows, numbered from 1 and flagged at odd positions for
        /// alternating display.
        /// </summary>
        public List<MFModel> GetMainListsMemory()
        {
            List<MFModel> MainListsMemory = new List<MFModel>()
            {
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png" },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png" },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png" },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png" },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png" },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png" },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png" },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="讲真,产品经理和交互设计师是否有实质性的区别? 22个回答讲真,产品经理和交互设计师是否有实质性的区别? 22个回答讲真,产品经理和交互设计师是否有实质性的区别? 22个回答讲真,产品经理和交互设计师是否有实质性的区别? 22个回答",
Target="Are there any substantive differences between product managers and interaction designers? Are there any substantial differences between the product manager and the interaction designer? Are there any substantial differences between the product manager and the interaction designer? Are there any substantial differences between the product manager",
Time="2017-03-02 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="人民網日本語版は中国で最も早く開設された日本語ニュースサイトです。中国で起きた重大ニュースのほか",Target="People's Daily Online focuses on China news, China society, China military,Online focuses on China news, China society,",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="依据我方法律，你的行为已经严重侵权",Target="L’armée chinoise, réseau d’information, la Chine, la société chinoise",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="人民網日本語版は中国で最も早く開設された日本語ニュースサイトです。中国で起きた重大ニュースのほか",Target="People's Daily Online focuses on China news, China society, China military,Online focuses on China news, China society,",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="因为文案是要花心思去准备的东西",Target="文案の犬は,文案にインスピレーションを与える。",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  },
                new MFModel() { Source="依据我方法律，你的行为已经严重侵权",Target="L’armée chinoise, réseau d’information, la Chine, la société chinoise",Time="2017-03-09 09:30",SourceFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png",
TargetFlag=@"/Drarinia.Client.Common;component/Images/Flags/de_selected.png"  }
            };
            // Index is the zero-based position plus one. IsOdd is set at odd zero-based positions:
            // the second row (position 1) gets Index 2 and IsOdd true, while the first gets Index
            // 1 and keeps IsOdd at its default.
            MainListsMemory.ToList().ForEach(T =>
            {
                T.Index = MainListsMemory.IndexOf(T) + 1;
                if (MainListsMemory.IndexOf(T) % 2 != 0)
                {
                    T.IsOdd = true;
                }
            });
            return MainListsMemory;
        }

        /// <summary>
        /// The top title is a fixed string and the second title is the model's Name. A null model
        /// throws NullReferenceException.
        /// </summary>
        public MemoryFileInfo GetCommonFileInfo(Drarinia.Client.MapModels.FileInfoVModel model)
        {
            var info = new MemoryFileInfo();
            info.TopTitle = "历史文件";
            info.SecondTitle = model.Name;
            return info;
        }

        /// <summary>
        /// Same shape as GetCommonFileInfo, with a different fixed top title and the memory model's
        /// Name as the second title.
        /// </summary>
        public MemoryFileInfo GetCommonMemoryInfo(ExtendMenuInfoVModel model)
        {
            var info = new MemoryFileInfo();
            info.TopTitle = "我的记忆库";
            info.SecondTitle = model.Name;
            return info;
        }

        /// <summary>
        /// Builds a three-level tree from ten named records. Each record appears twice in the
        /// returned list, so the list has twenty entries.
        /// </summary>
        public List<MenuInfoVModel> GetDomainTypeLists()
        {
            var record0 = new MenuInfoVModel()
            {
                Name = "教育",
                Index = 0
            };
            var record1 = new MenuInfoVModel()
            {
                Name = "法律",
                Index = 1
            };
            var record2 = new MenuInfoVModel()
            {
                Name = "金融",
                Index = 2
            };
            var record3 = new MenuInfoVModel()
            {
                Name = "互联网",
                Index = 3
            };
            var record4 = new MenuInfoVModel()
            {
                Name = "游戏",
                Index = 4
            };
            var record5 = new MenuInfoVModel()
            {
                Name = "体育",
                Index = 5
            };
            var record6 = new MenuInfoVModel()
            {
                Name = "娱乐",
                Index = 6
            };
            var record7 = new MenuInfoVModel()
            {
                Name = "科技",
                Index = 7
            };
            var record8 = new MenuInfoVModel()
            {
                Name = "宇宙",
                Index = 8
            };
            var record9 = new MenuInfoVModel()
            {
                Name = "其它",
                Index = 9
            };
            // record0 to record9 are added twice as the same instances, not copies. Any change to
            // one occurrence shows in the other.
            var results = new List<MenuInfoVModel>()
            {
                record0,
                record1,
                record2,
                record3,
                record4,
                record5,
                record6,
                record7,
                record8,
                record9,

                record0,
                 record1,
                record2,
                record3,
                record4,
                record5,
                record6,
                record7,
                record8,
                record9
            };
            // Every record gets an empty child collection here. Duplicates are simply assigned
            // twice.
            results.ForEach(Y => Y.Items = new ObservableCollection<MenuInfoVModel>());
            // Because each record is visited twice, each ends with twenty children: two runs of
            // ten named record name plus 1 to 10.
            results.ForEach(item =>
            {
                for (var i = 0; i < 10; i++)
                {
                    var models1 = new MenuInfoVModel();
                    models1.Name = string.Format("{0}{1}", item.Name, (i + 1).ToString());
                    item.Items.Add(models1);
                    models1.Items = new ObservableCollection<MenuInfoVModel>();
                    for (var j = 0; j < 10; j++)
                    {
                        var models2 = new MenuInfoVModel();
                        // The grandchild suffix uses the outer counter i. So all ten grandchildren
                        // of child "X1" are named "X12_1", and those of "X2" are named "X22_2".
                        models2.Name = string.Format("{0}2_{1}", models1.Name, (i + 1).ToString());
                        models1.Items.Add(models2);
                    }
                }
            });
            return results;
        }
        /// <summary>
        /// Returns four separate entries that all carry the same Name and no Index or children.
        /// </summary>
        public List<MenuInfoVModel> GetMemoryTypeLists()
        {
            var results = new List<MenuInfoVModel>()
            {
                new MenuInfoVModel(){Name="金融"},
                new MenuInfoVModel(){Name="金融"},
                new MenuInfoVModel(){Name="金融"},
                new MenuInfoVModel(){Name="金融"}
            };
            return results;
        }
    }
}
