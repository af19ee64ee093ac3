using Drarinia.Client.Common.Base;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.ClientService.Model;
using Drarinia.Core.Model;
using Drarinia.Tests.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Drarinia.Tests.Client
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel. That matters here because each
    /// constructor overwrites STSHelper.DataBase and CacheService.Current, which every test shares.
    /// </summary>
    [Collection("Store")]
    public class LocalClientServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh folder name.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "lcs-" + Guid.NewGuid().ToString("N"));
        private readonly LocalClientService _service = new LocalClientService();

        public LocalClientServiceTests()
        {
            Directory.CreateDirectory(_folder);
            STSHelper.DataBase = Path.Combine(_folder, "TELBEZO1.0_Financial.TELBEZO");
            CacheService.Current.User = new UserInfoVModel { UserName = "alice" };
            CacheService.Current.DomainType = DomainType.Financial;
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void UserConfiguration_SavedBySettingsIsReadBackAtTheNextStart()
        {
            _service.SetUserConfiguration("alice", new UserConfiguration { UserName = "alice", SoureLangCode = "zs", TargetLangCode = "en", DoubleLang = DoubleLangEnum.After });
            _service.SetUserConfiguration("bob", new UserConfiguration { UserName = "bob" });
            // ChangeTheme takes no user name, so the ThemeName asserted for alice depends on the
            // cached user set in the constructor.
            _service.ChangeTheme("Sketch");

            var alice = _service.GetUserConfiguration((name, config) => name == "alice");
            Assert.Equal(("zs", "en", DoubleLangEnum.After, "Sketch"), (alice.SoureLangCode, alice.TargetLangCode, alice.DoubleLang, alice.ThemeName));
            Assert.Equal(new[] { "alice", "bob" }, _service.GetAllUserConfigurations().Select(c => c.UserName));
            Assert.Null(_service.GetUserConfiguration((name, config) => name == "carol"));
        }

        [Fact]
        public async Task DomainVersion_OfAnotherEditionIsTheDefaultStoredForIt()
        {
            Guid financial = Guid.NewGuid(), firstDomain = Guid.NewGuid();
            var extendInfo = new ExtendInfo();
            extendInfo.DVersionToGuids.Add(DomainType.Financial.ToString(), financial);
            // Only the Financial edition gets a stored version Guid.
            await _service.UpdateAppointUserDomainVersions("alice", extendInfo);
            CacheService.Current.AllDomains = new List<Domain> { new Domain { Id = firstDomain } };

            // LegalContract has nothing stored, so the result is the Id of the first domain in
            // AllDomains. That is why AllDomains is set before this call.
            Assert.Equal(firstDomain, await _service.GetUserDomainVersion("alice", DomainType.LegalContract));
            Assert.Equal(financial, await _service.GetUserDomainVersion("alice", DomainType.Financial));
        }

        [Fact]
        public async Task Flags_ChosenAsSourceAndTarget_AreTheTranslatePair()
        {
            await _service.SaveUserFlags(new List<FlagInfo>
            {
                new FlagInfo { LangCode = "en", IsTargetLang = true },
                new FlagInfo { LangCode = "zs", IsSourceLang = true },
                new FlagInfo { LangCode = "ug" },
            });
            // Emptying the cached flags makes GetUserFlags return what SaveUserFlags stored rather
            // than a cached list.
            CacheService.Current.Flags = null;

            var flags = await _service.GetUserFlags();

            // "ug", marked as neither source nor target, is dropped, leaving "en" and "zs" in the
            // order they were saved.
            Assert.Equal(new[] { "en", "zs" }, flags.Select(f => f.LangCode));
            // Without an argument the menu starts with the source language; with true it starts
            // with the target.
            Assert.Equal("zs", _service.GetFlagMenuInfo()[0].Header);
            Assert.Equal("en", _service.GetFlagMenuInfo(true)[0].Header);
        }

        [Fact]
        public void ThemeColors_StartWithTheEditionsColourAndKeepWhatIsSaved()
        {
            var themes = _service.GetCurrentThemeColors("alice", DomainType.Financial);
            Assert.Equal("Normal", _service.GetCurrentThemeName("alice", DomainType.Financial));
            Assert.Equal("Financial", themes.First(t => t.IsChecked).ColorNames.Single(c => c.IsChecked).Name);

            // Mapping back to entities and checking only the Sketch style stores a choice for
            // alice's Financial edition alone. The Patent edition therefore still reads "Normal".
            var saved = themes.Select(t => t.MapVmodelToEntity()).ToList();
            saved.ForEach(t => t.IsChecked = t.StyleName == "Sketch");
            _service.SetThemeColors("alice", DomainType.Financial, saved);

            Assert.Equal("Sketch", _service.GetCurrentThemeName("alice", DomainType.Financial));
            Assert.Equal("Normal", _service.GetCurrentThemeName("alice", DomainType.Patent));
        }

        [Fact]
        public void ContextMenu_OfTheCompanyAppHoldsTheSettings()
        {
            var menu = new Drarinia.Client.Service.LocalService.LocalService().GetMenuInfo("company");

            var set = menu.Single(m => m.Tag.ToString() == "set");
            Assert.Equal(new[] { "translatereport", "changepw" }, set.Items.Select(i => i.Tag.ToString()));
        }

        [Fact]
        public void FlagMenu_OfAUserWithNoSavedFlagsShowsTheDefaultPair()
        {
            // Two languages are cached so a user with no saved flags gets "zs" as source and "en"
            // as target.
            CacheService.Current.AllLanguages = new List<LanguageModelVModel> { new LanguageModelVModel { Code = "zs" }, new LanguageModelVModel { Code = "en" } };
            try
            {
                var service = new Drarinia.Client.Service.LocalService.LocalService();
                Assert.Equal("zs", service.GetFlagMenuInfo()[0].Header);
                Assert.Equal("en", service.GetFlagMenuInfo(true)[0].Header);
            }
            finally
            {
                // Resetting in finally keeps a failed assertion from leaving the languages cached
                // for later tests.
                CacheService.Current.AllLanguages = null;
            }
        }

        [Fact]
        public void ViewProcess_FirstAndSecondAreTheStatesBeforeAndAfterSignIn()
        {
            Assert.Equal(CurrentViewProcess.WaitingForLogin, CurrentViewProcess.First);
            Assert.Equal(CurrentViewProcess.OnLine, CurrentViewProcess.Second);
        }
    }

    [Collection("Server")]
    public class ServiceServerTests
    {
        [Fact]
        public async Task GetAllDomains_ReachesTheServerAndCachesACopy()
        {
            // Disposing the fixture at the end of using stops the server, even when an assertion
            // fails.
            using (var fixture = new ServerFixture(new TranslationServer.Account { UserName = "alice", Password = "abc123" }))
            {
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client);

                var domains = await new LocalClientService().GetAllDomains();

                Assert.Equal("通用", Assert.Single(domains).Content);
                Assert.Equal(domains[0].Id, CacheService.Current.AllDomains[0].Id);
                // The cache holds copies of the returned domains, not the same objects, so editing
                // one does not change the other.
                Assert.NotSame(domains[0], CacheService.Current.AllDomains[0]);
            }
        }
    }
}
