/*
 * Lists a user's memories one page at a time from a remote service, and turns numeric domain and
 * language codes into display names through static caches shared by every instance.
 * GetMemorysByPage posts a search built from the SpellMemorySearch and the cached passport's
 * account and company key. It then fills each returned memory's language names, language pairs and
 * domain text. Domain text comes from GetDomainString, which reads _domain1 and _domainList as
 * filled by GetDomain1, so GetDomain1 has to run before domain names can resolve. Language names
 * are looked up by number in the static _languangList.
 */
using Drarinia.Client.Basic.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.EntityModels.Domain;
using Drarinia.Client.EntityModels.Memory;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.Interface;
using Drarinia.Client.Service.LocalService;
using Drarinia.Client.Service.StaticService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using CYVATEC.SesameSpell.Entity;

namespace Drarinia.Client.Service.RomatingService.Common
{
    public class MemoryService : IMemory
    {
        /// <summary>
        /// Returns the deserialized memory when it has an Id; otherwise returns the first entry of
        /// page one of up to eight of the account's memories, ordered by CreateDate with both
        /// language filters at 0, or null when no list came back.
        /// </summary>
        public TbMemory GetDefaultMemoryOld(int memoryType)
        {
            JObject obj = new JObject();
            obj.Add("Account", StaticService.CacheService.Current.Passport.Account);
            obj.Add("IsDefault", memoryType);
            JObject jobj = obj;
            MMemory memory = JsonConvert.DeserializeObject<MMemory>(string.Empty);
            if (memory != null && memory.Memory != null && !string.IsNullOrEmpty(memory.Memory.Id))
            {
                return memory.Memory;
            }
            else
            {
                SpellMemorySearch memorySearch = new SpellMemorySearch();
                memorySearch.UserName = StaticService.CacheService.Current.Passport.Account;
                memorySearch.SrcLang = 0;
                memorySearch.TgtLangs = 0;
                memorySearch.ItemCount = 8;
                memorySearch.Page = 1;
                memorySearch.Orderby = new Dictionary<string, int> { { "CreateDate", 1 } };
                long pageCount;
                ListTbMemory result = GetMemorysByPage(memorySearch, out pageCount);
                // GetMemorysByPage assigns MemoryList only after checking that
                // MemoryLangList.Count > 0, so when the list is set, index 0 exists.
                return result.MemoryList == null ? null : result.MemoryList[0];
            }
        }

        /// <summary>
        /// Returns a new empty TbMemory on each call, with no lookup.
        /// </summary>
        public TbMemory GetDefaultMemory(int memoryType)
        {
            return new TbMemory();
        }

        public ListTbMemory GetMemorysByPage(SpellMemorySearch memorySearch, out long pageCount)
        {
            ListTbMemory result = new ListTbMemory();
            // Each Orderby pair becomes a one-key object, so { "CreateDate", 1 } becomes
            // {"CreateDate":1}.
            JArray sort = new JArray();
            if (memorySearch.Orderby != null)
            {
                foreach (JObject item in memorySearch.Orderby.Select(item =>
                {
                    JObject j = new JObject();
                    j.Add(item.Key, item.Value);
                    return j;
                }))
                {
                    sort.Add(item);
                };
            }
            // pageCount stays 0, and the result stays unfilled, unless the service reply passes
            // the check below.
            pageCount = 0;
            // Domain prefers the second-level code and falls back to the first-level one. Only the
            // first sort object is sent, and null is sent when Orderby was null or empty.
            var requestdta = new
            {
                UserName = StaticService.CacheService.Current.Passport.Account,
                SearchName = memorySearch.Mename,
                Domain = string.IsNullOrEmpty(memorySearch.Domainsecond) ? memorySearch.Domainfirst : memorySearch.Domainsecond,
                Domainsecond = memorySearch.Domainsecond,
                Domainfirst = memorySearch.Domainfirst,
                SrcLang = memorySearch.SrcLang,
                TgtLangs = memorySearch.TgtLangs,
                Page = memorySearch.Page,
                ItemCount = memorySearch.ItemCount,
                EndTime = memorySearch.EndTime,
                StartTime = memorySearch.StartTime,
                Companykey = StaticService.CacheService.Current.Passport.Companykey,
                Orderby = sort.Count > 0 ? sort[0] : null,
            };

            // url comes from the newApiUrl app setting; if that setting is missing, the null
            // concatenates away and only the relative path remains.
            var memory = ServiceHelper
                            .ServiceOperaterPostReturnDataOne<List_TB_Memory>(url + "Memory/GetMemorysByPage", requestdta, false);
            // A reply counts as success when ServiceCode is null or converts to zero and at least
            // one memory came back.
            if (memory != null && (memory.ServiceCode == null || Convert.ToInt64(memory.ServiceCode) == 0) && memory.MemoryLangList != null && memory.MemoryLangList.Count > 0)
            {
                foreach (var item in memory.MemoryLangList)
                {
                    // LanguageList is rebuilt per memory and holds distinct names in first-seen
                    // order. For example, pairs 1→2 and 1→3 give the names of 1, 2 and 3, while
                    // Language keeps both pairs.
                    item.Memory.LanguageList = new List<string>();
                    item.Memory.DomainTxt = GetDomainString(item.Memory.Domain.ToString());
                    List<TB_MemoryGroup> mlangList = item.MemoryGroup;
                    if (mlangList != null)
                    {
                        item.Memory.Language = new List<MemoryLanguage>();

                        foreach (TB_MemoryGroup mlang in mlangList)
                        {
                            // Find returns null when a language number is not in _languangList,
                            // and then the name is null and is not added to LanguageList.
                            string src = _languangList.Find(o => o.No == mlang.SrcLangNo)?.Name;
                            string tgt = _languangList.Find(o => o.No == mlang.TgtLangNo)?.Name;

                            if (src != null && !item.Memory.LanguageList.Contains(src))
                                item.Memory.LanguageList.Add(src);

                            if (tgt != null && !item.Memory.LanguageList.Contains(tgt))
                                item.Memory.LanguageList.Add(tgt);

                            item.Memory.Language.Add(new MemoryLanguage() { SrcLangNo = mlang.SrcLangNo, TgtLangNo = mlang.TgtLangNo });
                        }
                    }

                    // com_src is set only when a source-language filter was given; com_tgt is set
                    // only when there is no source filter and a target filter was given.
                    if (memorySearch.SrcLang != 0)
                        item.Memory.com_src = _languangList.Find(o => o.No == memorySearch.SrcLang)?.Name;
                    else if (memorySearch.TgtLangs != 0)
                        item.Memory.com_tgt = _languangList.Find(o => o.No == memorySearch.TgtLangs)?.Name;
                    else if (item.Memory.MeName.Equals("默认记忆库"))
                    { }
                }

                // pageCount receives the service's RecordCount unchanged.
                pageCount = memory.RecordCount;
                result.MemoryList = memory.MemoryLangList.Select(o => o.Memory).ToList();
                result.RecordCount = memory.RecordCount;
            }
            return result;
        }

        public string GetDomainString(string domain)
        {
            // The codes "0" and "-1" map to the unknown label without touching any cache.
            if (domain.Equals("0") || domain.Equals("-1"))
                return "未知";

            if (!_domain.ContainsKey(domain))
            {
                // The parent is the first five characters padded with '0' to fifteen. For example,
                // "123456780000000" has parent "123450000000000", while "123450000000000" is its
                // own parent. A code shorter than five characters throws here.
                string code = domain.Substring(0, 5).PadRight(15, '0');

                // A code that equals its own padded parent is a first-level domain. Its name comes
                // straight from _domain1, and is left uncached if GetDomain1 has not filled that key.
                if (code.Equals(domain))
                {
                    if (_domain1.ContainsKey(domain))
                        _domain[domain] = _domain1[domain];
                }
                else
                {
                    // For a second-level code, every sibling under the same parent is cached at
                    // once, as "parent > child". A code not among them reads as unknown below.
                    Dictionary<string, string> domain2 = GetDomain2(code);

                    // Siblings are cached only when the parent has a first-level name, so until
                    // GetDomain1 has loaded, second-level codes read as unknown.
                    if (_domain1.ContainsKey(code))
                        foreach (KeyValuePair<string, string> item in domain2)
                        {
                            _domain[item.Key] = _domain1[code] + " > " + item.Value;
                        }
                }
            }

            // A miss is not cached, so the same code is looked up again on the next call.
            return _domain.ContainsKey(domain) ? _domain[domain] : "未知";
        }

        //获取一级领域
        public Dictionary<string, string> GetDomain1()
        {
            // The cache is reused only when it is non-empty, so an empty or failed load is retried
            // on the next call.
            if (_domain1.Count > 0)
                return _domain1;

            // "zs" and "en" are the keys read from each domain's Name object; every culture other
            // than zh-CN gets English.
            string culture = CultureInfo.CurrentCulture.Name.Equals("zh-CN") ? "zs" : "en";
            JObject obj = new JObject();
            obj.Add("lv", 1);
            JObject param = obj;
            try
            {
                ListDomain listDomain = JsonConvert.DeserializeObject<ListDomain>(string.Empty);
                if (listDomain != null && (Convert.ToInt64(listDomain.ServiceCode) == 0 || listDomain.ServiceCode == null))
                {
                    // _domainList is stored before any item is parsed, so GetDomain2 can still
                    // filter it even if parsing below throws.
                    _domainList = listDomain.DomainList;
                    List<TbDomain> domainList1 = _domainList.Where(o => o.LV == 1).ToList();

                    foreach (TbDomain item in domainList1)
                    {
                        JObject domain = JObject.Parse(item.Domain);
                        // A repeated code overwrites the earlier name.
                        _domain1[item.Code.ToString()] = domain["Name"][culture].ToString();
                    }

                    // The dictionary is rebuilt with its entries added in key order.
                    _domain1=_domain1.OrderBy(o => o.Key).ToDictionary(o => o.Key, o => o.Value);
                }
            }
            catch (Exception)
            {
                // Any exception is swallowed, and whatever names were added before it are
                // returned.
                return _domain1;
            }
            finally { }
            return _domain1;
        }

        //获取二级领域
        public Dictionary<string, string> GetDomain2(string domain1)
        {
            // Results are cached per parent code. The empty key is pre-seeded with a single entry,
            // so it needs no list scan.
            if (_domain2.ContainsKey(domain1))
                return _domain2[domain1];

            string culture = CultureInfo.CurrentCulture.Name.Equals("zh-CN") ? "zs" : "en";
            Dictionary<string, string> domain2 = new Dictionary<string, string>();
            // Second-level entries are matched by the same five-character parent rule that
            // GetDomainString uses.
            List<TbDomain> domainList2 = _domainList.Where(o => o.LV == 2 && o.Code.ToString().Substring(0, 5).PadRight(15, '0').Equals(domain1)).ToList();

            if (domainList2.Count > 0)
            {
                foreach (TbDomain item in domainList2)
                {
                    JObject domain = JObject.Parse(item.Domain);
                    domain2[item.Code.ToString()] = domain["Name"][culture].ToString();
                }

                // Only non-empty results are cached, so a parent with no children rescans
                // _domainList on each call.
                _domain2[domain1] = domain2;
            }

            return domain2;
        }

        /// <summary>
        /// This list is shared by every instance and is searched by No; while it is empty, every
        /// language name lookup yields null.
        /// </summary>
        public static List<TB_LanguageM> _languangList = new List<TB_LanguageM>();

        Drarinia.Client.Service.LocalService.LocalService LocalService = new Drarinia.Client.Service.LocalService.LocalService();

        private void GetLanguage()
        {
            try
            {
                // When true, names come from Name; otherwise they come from ENName.
                var culture = CultureInfo.CurrentCulture.Name.Equals("zh-CN");
                ListLanguage2 model = JsonConvert.DeserializeObject<ListLanguage2>(string.Empty);
                TB_LanguageM tb = new TB_LanguageM();
                foreach (var item in model.ShareList)
                {
                    // The first and last characters are dropped and the rest is split on '|'. For
                    // example, "|zh-CN|zh|" becomes ["zh-CN", "zh"].
                    List<string> cultrueCode = item.CultureCode.Substring(1, item.CultureCode.Length - 1).Substring(0, item.CultureCode.Length - 2).Split('|').ToList();
                    tb = new TB_LanguageM()
                    {
                        Code = item.Code,
                        CultureCode = cultrueCode,
                        ENName = item.ENName,
                        Id = item.Id,
                        IsDefault = item.IsDefault == 1 ? true : false,
                        Name = culture ? item.Name : item.ENName,
                        NativeName = item.NativeName,
                        No = item.No,
                        Sort = item.Sort
                    };
                    // Entries are appended to the existing list, so each run adds a further copy
                    // of the whole set.
                    _languangList.Add(tb);
                }
                // The list is kept sorted by No. An exception skips this sort but keeps the
                // entries already added.
                _languangList = _languangList.OrderBy(o => o.No).ToList();
            }
            catch (Exception)
            {
            }
        }

        string url = ConfigurationManager.AppSettings["newApiUrl"];

        /// <summary>
        /// Holds resolved display text per domain code: first-level names alone, and second-level
        /// ones as "parent &gt; child".
        /// </summary>
        private static Dictionary<string, string> _domain = new Dictionary<string, string>();

        /// <summary>
        /// Maps each first-level code to its localized name; GetDomainString and GetDomain2's
        /// callers depend on it being filled.
        /// </summary>
        public static Dictionary<string, string> _domain1 = new Dictionary<string, string>();

        /// <summary>
        /// Holds every domain entry of every level from the last successful load; GetDomain2
        /// filters it for children.
        /// </summary>
        private static List<TbDomain> _domainList = new List<TbDomain>();
        /// <summary>
        /// Maps each parent code to its children's names. The empty parent key returns one
        /// empty-code entry with a fixed label.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> _domain2 = new Dictionary<string, Dictionary<string, string>>() 
        { { string.Empty, new Dictionary<string, string>() { {string.Empty, "不限"} } } };
    }
}
