/*
 * Filters and orders language flags by edition (DomainType) and region, and stores flags, file
 * library entries, user info, palettes and per-edition theme lists as keyed rows through
 * STSHelper. Most successful writes are mirrored into CacheService.Current. GetAllFlags reads the
 * "AllFlags" row and HandleSetAllFlags rebuilds it from LanguageType names when it is missing,
 * caches the full list and returns the edition-filtered one. GetDefaultFlags falls back to
 * SetDefaultFlags, which builds on GetAllFlags. Public methods wrap the store calls in Task.Run
 * and block on nested tasks with .Result.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Basic;

namespace Drarinia.Client.Service.WcfService
{
    public partial class LocalClientService : ViewModelBase
    {
        #region Menu
        /// <summary>
        /// For H0 and VOC, removes the first menu whose Tag text is "langsetting" from the passed
        /// list itself and returns that same instance; other domain types pass through unchanged.
        /// Only one matching entry is removed per call.
        /// </summary>
        private List<MenuInfo> HandleSepicalMenus(DomainType para, List<MenuInfo> allMenus)
        {

            List<MenuInfo> rets = allMenus;
            switch (para)
            {
                case DomainType.H0:
                    if (allMenus.FirstOrDefault(t => t.Tag.ToString() == "langsetting") != null)
                    {
                        allMenus.Remove(allMenus.FirstOrDefault(t => t.Tag.ToString() == "langsetting"));
                    }
                    rets = allMenus;
                    break;
                case DomainType.VOC:
                    if (allMenus.FirstOrDefault(t => t.Tag.ToString() == "langsetting") != null)
                    {
                        allMenus.Remove(allMenus.FirstOrDefault(t => t.Tag.ToString() == "langsetting"));
                    }
                    rets = allMenus;
                    break;
                default:
                    rets = allMenus;
                    break;
            }
            return rets;
        }
        #endregion
        #region Flags
        /// <summary>
        /// Builds a new list, so allFlags itself is not changed. Example with codes [en, zs, ug,
        /// bo]: VOC keeps [zs, bo], H0 keeps [zs, ug], and any other type keeps [en, zs].
        /// </summary>
        public List<FlagInfo> HandleSepicalFlags(DomainType para, List<FlagInfo> allFlags)
        {
            List<FlagInfo> rets = allFlags;
            switch (para)
            {
                case DomainType.VOC:
                    rets = allFlags.Where(t => t.LangCode == "zs" || (t.LangCode == "bo" && t.LangCode != "undefine")).ToList();
                    break;

                case DomainType.H0:
                    rets = allFlags.Where(t => t.LangCode == "zs" || (t.LangCode == "ug" && t.LangCode != "undefine")).ToList();
                    break;
                default:
                    rets = (allFlags.Where(t => t.LangCode != "ug" && t.LangCode != "mn" && t.LangCode != "bo" && t.LangCode != "undefine")).ToList();
                    break;
            }

            if (CountryBase.CountryRegion == CountryRegion.Norway)
            {
                // Either lookup yields null when "ko" or "en" did not survive the edition filter
                // above; a missing flag is simply not moved.
                var Ko = rets.FirstOrDefault(T => T.LangCode == "ko")?.DeepCopy();
                var En = rets.FirstOrDefault(T => T.LangCode == "en")?.DeepCopy();

                // The originals are removed so the moved copies do not appear twice; when no flag
                // matches, Remove gets null and the list stays as it is.
                rets.Remove(rets.FirstOrDefault(T => T.LangCode == "ko"));
                rets.Remove(rets.FirstOrDefault(T => T.LangCode == "en"));

                // En goes in at index 0 first and Ko after it, so the result starts ko, en; for
                // example [zs, en, ko, fr] becomes [ko, en, zs, fr].
                if (En != null) rets.Insert(0, En);
                if (Ko != null) rets.Insert(0, Ko);
            }


            // The code is lower-cased before comparing, so "ii" is dropped in any casing, after
            // the Norway reordering.
            return rets.Where(T => T.LangCode.ToLower() != "ii").ToList();
        }

        public List<FlagInfo> FlagInfo4Lang(List<FlagInfo> flags)
        {
            flags.ForEach(flag =>
            {
                // Finds the LangUnit property named StringFlags_ plus the upper-cased code (for
                // "en", StringFlags_EN) and reads it from LanguageManager.Lang; the flags are
                // updated in place and the same list is returned.
                flag.Name = typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == string.Format("StringFlags_{0}", flag.LangCode.ToUpper())).GetValue(LanguageManager.Lang).ToString();
            });
            return flags;
        }
        public Task<bool> SaveUserFlags(List<FlagInfo> flags)
        {
            return Task.Run<bool>(() =>
            {
                // The row key is the current session's user name, and the cached view models are
                // replaced only when the write returns true.
                var ret = STSHelper.SetRow<string, List<FlagInfo>>("FlagInfos", CacheService.Current.User.UserName, flags);
                if (ret)
                {
                    CacheService.Current.Flags = flags.Select(T => FlagInfoMapper.MapEntityToVModel(T)).ToList();
                }
                return ret;
            });
        }

        public Task<bool> SaveUserFlagsByName(List<FlagInfo> flags,string userName)
        {
            return Task.Run<bool>(() =>
            {
                // Writes under the given user name but still replaces the current session's cached
                // flags on success.
                var ret = STSHelper.SetRow<string, List<FlagInfo>>("FlagInfos", userName, flags);
                if (ret)
                {
                    CacheService.Current.Flags = flags.Select(T => FlagInfoMapper.MapEntityToVModel(T)).ToList();
                }
                return ret;
            });
        }

        public Task<bool> SetDefaultFlags()
        {
            return Task.Run<bool>(() =>
            {
                // GetAllFlags is already edition-filtered, so the defaults are at most twelve
                // flags from that filtered list; the list needs at least two entries because
                // indexes 0 and 1 become source and target.
                var rets = GetAllFlags().Result.Take(12).ToList();
                rets[0].IsSourceLang = true;
                rets[1].IsTargetLang = true;
                rets.ForEach(flag => flag.IsSelected = true);
                return STSHelper.SetRow<string, List<FlagInfo>>("FlagInfos", "DefaultFlags", rets);
            });
        }

        public Task<List<FlagInfo>> GetDefaultFlags()
        {
            return Task.Run<List<FlagInfo>>(() =>
            {
                // The key "DefaultFlags" shares the "FlagInfos" table with per-user rows. When it
                // is absent, the defaults are built and saved, then read back, so later calls find
                // the stored row.
                var rets = STSHelper.FindRecord<string, List<FlagInfo>>("FlagInfos", (Y, K) => { return "DefaultFlags" == Y; });
                if (rets == null)
                {
                    if (SetDefaultFlags().Result)
                    {
                        rets = STSHelper.FindRecord<string, List<FlagInfo>>("FlagInfos", (Y, K) => { return "DefaultFlags" == Y; });
                    }
                }
                // The cache is refreshed on every call, whether the row already existed or was
                // just created.
                CacheService.Current.Flags = rets.Select(T => FlagInfoMapper.MapEntityToVModel(T)).ToList();
                return rets;
            });
        }

        public List<FlagInfo> SetAllFlags4Lang()
        {
            // Creates one flag per LanguageType name, for example "en" gives en_small.png,
            // en_selected.png and en_normal.png, with the display name resolved by the same
            // reflection lookup as FlagInfo4Lang, and stores them under "AllFlags".
            var flags4lang = Enum.GetNames(typeof(LanguageType)).Select(flag => new FlagInfo()
            {
                ImageUrlSmall = String.Format("/Drarinia.Client.Common;component/Images/Flags/{0}_small.png", flag),
                ImageUrlChecked = String.Format("/Drarinia.Client.Common;component/Images/Flags/{0}_selected.png", flag),
                ImageUrl = String.Format("/Drarinia.Client.Common;component/Images/Flags/{0}_normal.png", flag),
                LangCode = flag,
                Name = typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == string.Format("StringFlags_{0}", flag.ToUpper())).GetValue(LanguageManager.Lang).ToString()
            }).ToList();

            var ret1 = STSHelper.SetRow<string, List<FlagInfo>>("FlagInfos", "AllFlags", flags4lang);
            return null;
        }
        public Task<bool> SetAllFlags()
        {
            return Task.Run<bool>(() =>
            {
                // Same construction as SetAllFlags4Lang but without Name, which FlagInfo4Lang can
                // fill in later.
                var flags = Enum.GetNames(typeof(LanguageType)).Select(flag => new FlagInfo()
                {
                    ImageUrlSmall = String.Format("/Drarinia.Client.Common;component/Images/Flags/{0}_small.png", flag),
                    ImageUrlChecked = String.Format("/Drarinia.Client.Common;component/Images/Flags/{0}_selected.png", flag),
                    ImageUrl = String.Format("/Drarinia.Client.Common;component/Images/Flags/{0}_normal.png", flag),
                    LangCode = flag
                }).ToList();

                var ret = STSHelper.SetRow<string, List<FlagInfo>>("FlagInfos", "AllFlags", flags);
                return ret;
            });
        }

        public Task<List<FlagInfo>> GetAllFlags()
        {
            return Task.Run<List<FlagInfo>>(() =>
            {
                // The row is passed on even when it is null, because HandleSetAllFlags treats null
                // or empty as a signal to rebuild.
                var rets = STSHelper.FindRecord<string, List<FlagInfo>>("FlagInfos", (Y, K) => { return "AllFlags" == Y; });
                rets = HandleSetAllFlags(rets);
                return rets;
            });
        }
        private List<FlagInfo> HandleSetAllFlags(List<FlagInfo> rets, bool forceSave = false)
        {
            // forceSave rebuilds the row from LanguageType even when a stored list exists; after a
            // successful rebuild the row is read back instead of using the in-memory list.
            if (rets == null || rets.Count == 0 || forceSave)
            {
                if (SetAllFlags().Result)
                {
                    rets = STSHelper.FindRecord<string, List<FlagInfo>>("FlagInfos", (Y, K) => { return "AllFlags" == Y; });
                }
            }
            // The cache gets the unfiltered list before the edition filter runs, so
            // CacheService.Current.AllFlags holds every language while callers receive only the
            // allowed ones.
            CacheService.Current.AllFlags = rets.Select(T => FlagInfoMapper.MapEntityToVModel(T)).ToList();
            rets = HandleSepicalFlags(CacheService.Current.DomainType, rets);
            return rets;
        }
        #endregion
        #region FileLib
        public Task<bool> AddFileLibAsync(FileVModel fileLib)
        {
            return Task.Run<bool>(() =>
            {
                // A new Guid key is used on every call, so adding the same file twice creates two
                // rows in the per-user table "FileLibs_" plus the user name.
                return STSHelper.SetRow<Guid, FileVModel>(string.Format("FileLibs_{0}", CacheService.Current.User.UserName), Guid.NewGuid(), fileLib);
            });
        }
        #endregion
        #region UserInfo
        public Task<UserInfo> GetRemenberedUserInfo(string userName)
        {
            return Task.Run<UserInfo>(() =>
            {
                // The predicate needs both the key equal to userName and IsRememberPw set on the
                // stored record; the caller gets a clone.
                var ret = STSHelper.FindRecord<string, UserInfo>("UserInfo", (y, k) => y == userName && k.IsRememberPw).Clone();
                if (ret != null)
                {
                    return ret;
                }
                return null;
            });
        }
        public Task<UserConfig> GetIsRemenbered()
        {
            return Task.Run<UserConfig>(() =>
            {
                // Takes the first UserConfigs record flagged IsRemembered, whatever its key.
                var ret = STSHelper.FindRecord<string, UserConfig>("UserConfigs", (y, k) => k.IsRemembered).Clone();
                if (ret != null)
                {
                    return ret;
                }
                return null;
            });
        }
        public Task<bool> UpdateUserInfo(UserInfo info)
        {
            return Task.Run<bool>(() =>
            {
                // Replaces the whole UserInfo row of the current session's user.
                return STSHelper.SetRow<string, UserInfo>("UserInfo", CacheService.Current.User.UserName, info);
            });
        }
        #endregion
        #region UserPalette
        public Task<bool> UpdateUserPalette(PaletteModel Palette)
        {
            return Task.Run<bool>(() =>
            {
                // Every stored palette gets CurrentName set to the chosen name, and the result of
                // SetAllPalettes is not checked before the user row is written.
                var all = GetAllPalettes().Result;
                all.ForEach(T => T.CurrentName = Palette.Name);
                SetAllPalettes(all);
                // A palette counts as current when CurrentName equals Name, the same test
                // GetUserDomainPlatte uses to pick the active theme.
                Palette.CurrentName = Palette.Name;
                var ret = STSHelper.SetRow<string, PaletteModel>("UserPalettes", CacheService.Current.User.UserName, Palette);
                if (ret)
                {
                    CacheService.Current.Palette = Palette;
                }
                return ret;
            });
        }

        public Task<bool> UpdateAppointUserPalette(PaletteModel Palette,string userName)
        {
            return Task.Run<bool>(() =>
            {
                // Unlike UpdateUserPalette, this does not set Palette.CurrentName before saving it
                // under the given user name.
                var all = GetAllPalettes().Result;
                all.ForEach(T => T.CurrentName = Palette.Name);
                SetAllPalettes(all);
                var ret = STSHelper.SetRow<string, PaletteModel>("UserPalettes", userName, Palette);
                if (ret)
                {
                    CacheService.Current.Palette = Palette;
                }
                return ret;
            });
        }

        public Task<bool> UpdateAppointUserDomainVersions(string userName, ExtendInfo ExtendInfo)
        {
            return Task.Run<bool>(() =>
            {
                // Replaces the user's whole ExtendInfo row; UpdateAppointUserDomainThemes writes
                // the same row in the same way.
                var ret = STSHelper.SetRow<string, ExtendInfo>("ExtendInfos", userName, ExtendInfo);
                return ret;
            });
        }
        public Task<bool> UpdateAppointUserDomainThemes(string userName, ExtendInfo ExtendInfo)
        {
            return Task.Run<bool>(() =>
            {
                var ret = STSHelper.SetRow<string, ExtendInfo>("ExtendInfos", userName, ExtendInfo);
                return ret;
            });
        }

        public Task<ExtendInfo> GetAppointUserExtendInfos(string userName)
        {
            return Task.Run<ExtendInfo>(() =>
            {
                var ret = STSHelper.FindRecord<string, ExtendInfo>("ExtendInfos", (y, k) => y == userName);
                return ret;
            });
        }


        /// <summary>
        /// There are three paths: no ExtendInfo row, a row that already has this edition, and a row
        /// that lacks it. The last case and the first both build and save new palettes, then return
        /// the first one built.
        /// </summary>
        public Task<PaletteModel> GetUserDomainPlatte(string userName, DomainType dtype)
        {
            return Task.Run<PaletteModel>(() =>
            {
                var extendInfo = STSHelper.FindRecord<string, ExtendInfo>("ExtendInfos", (y, k) => y == userName);
                if (extendInfo == null)
                {
                    // GetNewPaletteList fills info.DVersionToThemes before the save, so the stored
                    // row already contains the new palettes.
                    var info = new ExtendInfo() { DVersionToThemes = new Dictionary<string, List<PaletteModel>>() };
                    var newPlatte = GetNewPaletteList(dtype, info);
                    var ret = UpdateAppointUserDomainThemes(userName, info).Result;
                    if (ret)
                    {
                        return newPlatte.First();
                    }
                }
                else
                {

                    var dic = extendInfo.DVersionToThemes;
                    // Matches the edition name as a dictionary key. The result is the palette
                    // whose CurrentName equals its Name, or null when none does.
                    if (dic.Keys.Any(n => n.Equals(dtype.ToString())))
                    {
                        var currentPaletteModel = dic[dtype.ToString()].FirstOrDefault(T => T.CurrentName == T.Name);
                        return currentPaletteModel;
                    }
                    var newPlatte = GetNewPaletteList(dtype, extendInfo);
                    var ret = UpdateAppointUserDomainThemes(userName, extendInfo).Result;
                    if (ret)
                    {
                        return newPlatte.First();
                    }
                }
                // Reached only when saving the new palettes fails; the caller gets an empty
                // PaletteModel.
                return new PaletteModel();

            });
        }

        /// <summary>
        /// Builds one palette per theme XAML name and registers the list under the edition name.
        /// Dictionary.Add throws if that key already exists, so callers use it only when the key is
        /// absent.
        /// </summary>
        private static List<PaletteModel> GetNewPaletteList(DomainType dtype, ExtendInfo newExtendInfo)
        {
            var newPalette = new List<PaletteModel>();
            var defaultTheme = "Normal";
            // defaultTheme is passed by ref starting at "Normal", so GetXamls may replace it;
            // every palette's CurrentName then names that theme.
            var xamls = Basic.Basic.PaletteHelper.GetXamls(ref defaultTheme);
            foreach (var item in xamls)
            {
                var pm = new PaletteModel();
                pm.Name = item;
                pm.CurrentName = defaultTheme;
                pm.Path = string.Format("/Drarinia.Client.Controls;component/Themes/PalettedColors/{0}.xaml", item);
                // CoreColor is the text of the "ButtonBack" entry in the loaded resource
                // dictionary for that theme.
                pm.CoreColor = (System.Windows.Application.LoadComponent(new System.Uri(pm.Path, System.UriKind.RelativeOrAbsolute)) as System.Windows.ResourceDictionary)["ButtonBack"].ToString();
                newPalette.Add(pm);
            }
            newExtendInfo.DVersionToThemes.Add(dtype.ToString(), newPalette);
            return newPalette;
        }
        #endregion
    }

}
