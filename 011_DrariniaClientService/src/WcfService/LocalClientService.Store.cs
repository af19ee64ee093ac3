/*
 * Runs the client service in-process: it switches theme palettes on the WPF UI thread and reads
 * and writes per-user store tables through STSHelper. Most operations wrap one synchronous
 * STSHelper call in Task.Run and return that task. Per-user table names and filters are built from
 * CacheService.Current.User.UserName, so a user must be cached before they are called. Domain
 * lists are kept in one shared "Domains" table, keyed by user name or by "DefaultDomains". Flag
 * handling seeds a user's flags from defaults when none are stored, and checks the stored
 * "AllFlags" list against the LanguageType enum.
 */
using AutoMapper;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Interface;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.Model;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.ObjectModel;
using Drarinia.Client.Common.Base;
using Drarinia.Core.ClientService.Model;
using Drarinia.Client.EntityModels.Login;
using System.Linq;
using Drarinia.Client.Common.Extessions;

namespace Drarinia.Client.Service.WcfService
{
    public partial class LocalClientService : ViewModelBase
    {
        #region 方法

        /// <summary>
        /// Stores the theme and color names in the cache first, then swaps the palette, with the
        /// dictionary work marshalled to the UI thread.
        /// </summary>
        public void ChangePalletteByXaml(string themeName, string colorName, bool isCustom = false)
        {
            CacheService.Current.ThemeName = themeName;
            CacheService.Current.ColorName = colorName;
            #region xaml形式更改

            // Custom palettes always load the "UserCustom" file for the theme, whatever colorName
            // is; otherwise the file name is the color name, e.g. theme "Dark" and color "Blue"
            // give Themes/PallettedColors/Dark/Blue.xaml.
            string Cname = isCustom ? "UserCustom" : colorName;
            // Dispatcher.Invoke is synchronous, so the calling thread blocks until the palette has
            // been replaced.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The palette manager is resolved at runtime through dynamic, so it must be stored
                // under "paletteManager" in the first merged dictionary.
                dynamic pallette = Application.Current.Resources.MergedDictionaries[0]["paletteManager"];
                // The brushes captured here are used twice: they are copied into a custom
                // dictionary, and they are passed to SaveTmpBrushes after either branch.
                var oldBrushes = GetCurrentXamlBrushes(themeName, Cname);
                var dic = Application.LoadComponent(new Uri($"/Drarinia.Client.Controls;component/Themes/PallettedColors/{themeName}/{Cname}.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                if (isCustom)
                {
                    // Each captured brush overwrites the entry of the same name in the freshly
                    // loaded UserCustom dictionary, so captured values win over the file's values.
                    oldBrushes.ForEach(br =>
                    {
                        dic[br.Name] = br.Value;
                    });
                    pallette.Pallette.ResourceDictionary = dic;
                    pallette.Pallette.Source = null;
                }
                else
                {
                    pallette.Pallette.Source = new Uri($"/Drarinia.Client.Controls;component/Themes/PallettedColors/{themeName}/{Cname}.xaml", UriKind.RelativeOrAbsolute);
                }
                // Runs for both custom and stock palettes, after the new palette has been set.
                SaveTmpBrushes(oldBrushes);
            });

            #endregion
        }

        /// <summary>
        /// Records only the names in the cache and touches no resources, unlike
        /// ChangePalletteByXaml.
        /// </summary>
        public void ChangePalletteByLocalDB(string themeName, string colorName)
        {
            CacheService.Current.ThemeName = themeName;
            CacheService.Current.ColorName = colorName;
        }


        #endregion

        #region DB Services

        /// <summary>
        /// Builds a menu tree from the cached domains. A domain whose Domains is null becomes a
        /// leaf. A domain with one or more children becomes a parent, with only its direct children
        /// copied. A domain with an empty, non-null list is left out entirely. For example,
        /// A(null), B([b1, b2]) and C([]) give A and B{b1, b2}.
        /// </summary>
        public Task<List<MenuInfoVModel>> GetDomains()
        {
            return Task.Run(() =>
            {
                var domains = CacheService.Current.AllDomains;
                var vms = new List<MenuInfoVModel>();
                domains.ForEach(domain =>
                {
                    if (domain.Domains != null)
                    {
                        if (domain.Domains.Count > 0)
                        {
                            vms.Add(new MenuInfoVModel
                            {
                                Name = domain.Content,
                                ID = domain.Id,
                                Items = new ObservableCollection<MenuInfoVModel>(domain.Domains.Select(d => new MenuInfoVModel
                                {
                                    Name = d.Content,
                                    ID = d.Id
                                }).ToList())
                            });
                        }
                    }
                    else
                    {
                        vms.Add(new MenuInfoVModel
                        {
                            Name = domain.Content,
                            ID = domain.Id
                        });
                    }
                });
                return vms;
            });
        }

        public Task AddMemoryItemAsync(Guid memoryLibId, LanguageType srcLanguageType, LanguageType tgtLanguageType, string srcContent, string tgtContent)
        {
            return Task.Run(() =>
            {
                // A new Guid is made for every item, so adding the same text twice stores two
                // separate rows.
                var memoryItem = new MemoryItem
                {
                    Id = Guid.NewGuid(),
                    SrcContent = srcContent,
                    TgtContent = tgtContent,
                    SrcLanguageType = srcLanguageType,
                    TgtLanguageType = tgtLanguageType
                };

                // The row goes into the current user's table, e.g. "MemoryItems_" plus the user
                // name, keyed by the item Id.
                STSHelper.AddRow<Guid, MemoryItem>($"MemoryItems_{CacheService.Current.User.UserName}", new KeyValuePair<Guid, MemoryItem>(memoryItem.Id, memoryItem));
            });
        }


        public Task CreateMemoryLibAsync(Guid domainId)
        {
            return Task.Run(() =>
            {
                // The library reuses the domain id as its key, so a domain maps to one library
                // row.
                var memoryLib = new MemoryLib { Id = domainId };
                STSHelper.AddRow<Guid, MemoryLib>($"MemoryLibs_{CacheService.Current.User.UserName}", new KeyValuePair<Guid, MemoryLib>(memoryLib.Id, memoryLib));
            });
        }

        public Task DeleteFileLibsAsync(List<Guid> fileLibIds)
        {
            return Task.Run(() =>
            {
                // The ids are turned into an array and deleted from the current user's FileLibs
                // table.
                STSHelper.DeleteRows<Guid, File>($"FileLibs_{CacheService.Current.User.UserName}", fileLibIds.ToArray());
            });
        }

        public Task DeleteMemoryItemsAsync(List<Guid> memoryItemIds)
        {
            return Task.Run(() =>
            {
                STSHelper.DeleteRows<Guid, MemoryItemForAdd>($"MemoryItems_{CacheService.Current.User.UserName}", memoryItemIds);
            });
        }

        public Task DeleteMemoryLibAsync(Guid memoryLibId)
        {
            return Task.Run(() =>
            {
                STSHelper.DeleteRow<Guid, MemoryLib>($"MemoryLibs_{CacheService.Current.User.UserName}", memoryLibId);
            });
        }

        public Task<List<Domain>> GetDomainsAsync()
        {
            return Task.Run(() =>
            {
                // Keeps the rows of the shared Domains table whose key equals the current user's
                // name.
                return STSHelper.FindAllRecords<string, Domain>("Domains", (y, k) => y == CacheService.Current.User.UserName).ToList();
            });
        }

        public Task<List<FileItem>> GetFileItemsAsync(Guid fileLibId)
        {
            return Task.Run(() =>
            {
                // Filters the user's FileItems table by key, returning the items stored under the
                // given file library id.
                return STSHelper.FindAllRecords<Guid, FileItem>($"FileItems_{CacheService.Current.User.UserName}", (Y, K) => Y == fileLibId).ToList();
            });
        }

        public Task<PageResult<File>> GetFileLibsAsync(string searchText, FileType? fileType, int pageIndex, int pageSize, bool? isFileNameAsc, bool? isSrcLanguageAsc, bool? isCreateTimeAsc, bool? isMemoryCountAsc)
        {
            throw new Exception();
        }

        public Task<int> GetMemoryItemCountFromFileLibId(Guid fileLibId)
        {
            return Task.Run(() =>
            {
                // Returns the count that STSHelper.GetCountShort reports for the current user's
                // MemoryItems table.
                return STSHelper.GetCountShort<Guid, MemoryItemForAdd>($"MemoryItems_{CacheService.Current.User.UserName}");
            });
        }

        public Task<List<MemoryLib>> GetMemoryLibsAsync()
        {
            return Task.Run(() =>
            {
                // Returns every MemoryLib row in the current user's table, with no filter.
                return STSHelper.FindRecords<Guid, MemoryLib>($"MemoryLibs_{CacheService.Current.User.UserName}").ToList();
            });
        }

        public Task<int?> GetRemainWordsAsync()
        {
            return Task.Run<int?>(() =>
            {
                return 10086;
            });
        }


        public Task<string> InitAsync()
        {
            return Task.Run(() =>
            {
                HeartbeatAsync();
                return "123";
            });
        }

        public Task LoginAsync(string userName, string password)
        {
            return Task.Run(() =>
            {
                // Matches on the stored value's name and password together, so a right name with a
                // wrong password finds no user.
                var user = STSHelper.FindRecord<string, UserInfo>("UserInfo", (Y, K) =>
                 {
                     return K.UserName == userName && K.Password == password;
                 });
                // With a match nothing else happens here, and the task completes with no result.
                if (user == null)
                {
                    // The check is case-insensitive because the name is lowered, so "DevTester01"
                    // gets an account made from the given credentials. AddUserAsync's task is not
                    // waited on, so the login task may finish before the write does.
                    if (userName.ToLower().Contains("devtester"))
                    {
                        AddUserAsync(new UserInfo
                        {
                            UserName = userName,
                            Password = password
                        });
                    }
                    else
                    {
                        // Any other unknown user fails the task with a FaultException carrying the
                        // "user does not exist" message.
                        throw new FaultException("用户不存在！");
                    }
                }

            });
        }

        public Task Loginout()
        {
            return Task.Run(() =>
            {
            });
        }

        public Task<string> Translate(string text, LanguageType srclanguageType, LanguageType tgtLanguageType)
        {
            return Task.Run(() =>
            {
                // Joins the inputs with commas: text "hi" with two language values gives "hi,"
                // followed by each value's enum name.
                return $"{text},{srclanguageType},{tgtLanguageType}";
            });
        }

        public Task UpdateFileItems(List<UpdateFileItem> items)
        {
            return Task.Run(() =>
            {
                // Keys each update by its own Id before passing the whole list to
                // STSHelper.UpdateRows, and the task carries that call's result.
                return STSHelper.UpdateRows($"FileItems_{CacheService.Current.User.UserName}", items.Select(T => new KeyValuePair<Guid, UpdateFileItem>(T.Id, T)).ToList());
            });
        }
        #endregion

        #region Test Sevices
        public Task AddMemoryLibAsync(MemoryLib MemoryLib)
        {
            return Task.Run(() =>
            {
                STSHelper.AddRow<Guid, MemoryLib>($"MemoryLibs_{CacheService.Current.User.UserName}", new KeyValuePair<Guid, MemoryLib>(MemoryLib.Id, MemoryLib));
            });
        }

        public Task AddUserAsync(UserInfo UserInfo)
        {
            return Task.Run(() =>
            {
                // The row is keyed by UserName, which is the key LoginAsync searches in the
                // UserInfo table.
                STSHelper.SetRow<string, UserInfo>("UserInfo", UserInfo.UserName, UserInfo);
            });
        }

        public Task<bool> SetDefaultDomains(List<Domain> domains)
        {
            return Task.Run(() =>
            {
                // Writes the list under the fixed key "DefaultDomains", which GetDefaultDomains
                // reads back.
                var result = STSHelper.SetRows("Domains", "DefaultDomains", domains.ToArray());
                return result;
            });
        }

        public Task<bool> SetUserDomains(List<Domain> domains)
        {
            return Task.Run(() =>
            {
                // Same shared table, but under the current user's name, which GetDomainsAsync and
                // GetUserDomains filter on.
                var result = STSHelper.SetRows("Domains", CacheService.Current.User.UserName, domains.ToArray());
                return result;
            });
        }

        public Task<bool> SetUserDomainsSingle(Domain domain)
        {
            return Task.Run(() =>
            {
                // Blocks the worker thread on GetUserDomains, then appends the domain only if no
                // existing entry has the same Id. The whole list is written back either way, so a
                // duplicate leaves the stored set as it was.
                var currentDomains = this.GetUserDomains(CacheService.Current.User.UserName).Result;
                currentDomains.Any(T => T.Id == domain.Id).FalseAction(() => {
                    currentDomains.Add(domain);
                });
                var result = STSHelper.SetRows("Domains", CacheService.Current.User.UserName, currentDomains.ToArray());
                return result;
            });
        }

        public Task<List<Domain>> GetDefaultDomains()
        {
            return Task.Run(() =>
            {
                return STSHelper.FindRecords<string, Domain>("Domains", (y, k) => y == "DefaultDomains").ToList();
            });
        }

        public Task<List<Domain>> GetUserDomains(string userName)
        {
            return Task.Run(() =>
            {
                return STSHelper.FindRecords<string, Domain>("Domains", (y, k) => y == userName).ToList();
            });
        }
        #endregion

        #region 获取用户标签
        public Task<List<FlagInfo>> GetUserFlags()
        {
            return Task.Run<List<FlagInfo>>(() =>
            {
                // Looks up the flag list stored under the current user's name.
                var flags = STSHelper.FindRecord<string, List<FlagInfo>>("FlagInfos", (Y, K) =>
                {
                    return CacheService.Current.User.UserName == Y;
                });
                // On first use, the default flags are saved, and the store is read again only if
                // SaveUserFlags reports success.
                if (flags == null)
                {
                    //是否保存新的标签
                    bool isNeedSave = this.SaveUserFlags(this.GetDefaultFlags().Result).Result;
                    if (isNeedSave)
                    {
                        flags = STSHelper.FindRecord<string, List<FlagInfo>>("FlagInfos", (Y, K) =>
                        {
                            return CacheService.Current.User.UserName == Y;
                        });
                    }
                }
                //对特殊格式的标签处理
                flags = HandleSepicalFlags(CacheService.Current.DomainType, flags);
                //保存需要展示的标签
                CacheService.Current.Flags = flags.Select(t => FlagInfoMapper.MapEntityToVModel(t)).ToList();

                return flags;
            });
        }


        #endregion

        #region 是否标签变化
        /// <summary>
        /// 判断系统的标签是否变化
        /// </summary>
        public bool IsFlagsChanged()
        {
            // Reads the system-wide list stored under "AllFlags". A missing or empty list returns
            // false and changes nothing.
            var flags = STSHelper.FindRecord<string, List<FlagInfo>>("FlagInfos", (Y, K) =>
            {
                return "AllFlags" == Y;
            });
            //原来没有标签数据
            if (flags == null || flags.Count == 0) { return false; }
            // Only counts are compared. For example, 5 stored flags against 6 LanguageType names
            // rewrites the stored flags through HandleSetAllFlags and returns true. A list of the
            // same size with different entries returns false.
            var flagNames = Enum.GetNames(typeof(LanguageType));

            //标签数量发送变化
            if (flags.Count != flagNames.Count())
            {
                //修改标签并且覆盖缓存
                HandleSetAllFlags(flags, true);
                return true;
            }

            return false;
        }
        #endregion
    }
}
