/*
 * Tests for the login window's language-pair view model and the floating-window view models.
 * LanguagePairTests prepare a per-test local store in a temp folder, as the dialog tests do.
 * FloatingWindowTests start a server through ServerFixture, log in, seed a memory library, and
 * drive TranslateCircleViewModel and FirstMemoryViewModel against it. Results that arrive
 * asynchronously are read by polling or from messages collected through MessageReceiver.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Modules.LoginV2.ViewModels;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.DataContract;
using Domain = Drarinia.Core.ClientService.Model.Domain;
using Drarinia.Core.Model;
using Drarinia.Tests.Core;
using Prism.Events;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TranslationServer;
using Xunit;

namespace Drarinia.Tests.Client
{
    [Collection("Store")]
    public class LanguagePairTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a unique folder, deleted in Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "pair-" + Guid.NewGuid().ToString("N"));

        public LanguagePairTests()
        {
            Directory.CreateDirectory(_folder);
            STSHelper.DataBase = Path.Combine(_folder, "TELBEZO1.0_Financial.TELBEZO");
            CacheService.Current.User = new UserInfoVModel { UserName = "alice" };
            EventAggregatorHelper.EventAggregator = new EventAggregator();
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public async Task ChoosingTheTargetAsSourceSwapsThePairAndStoresIt()
        {
            var service = new LocalClientService();
            // Stores a configuration for "alice" first, so the view model has a record to write
            // the chosen pair into.
            service.SetUserConfiguration("alice", new UserConfiguration { UserName = "alice", RecentLogin = true });
            var vm = new LoginViewModel();
            vm.FlagLists = new ObservableCollection<FlagInfoVModel>
            {
                new FlagInfoVModel { LangCode = "zs", IsSourceLang = true },
                new FlagInfoVModel { LangCode = "en", IsTargetLang = true },
                new FlagInfoVModel { LangCode = "ko" },
            };

            // Choosing the current target "en" as the left language swaps the pair: left becomes
            // "en" and right becomes "zs".
            vm.ChangeLeftLangCommand.Execute(vm.FlagLists[1]);
            // Reads the stored configuration by matching the user name through the predicate.
            UserConfigurationVModel Stored() => service.GetUserConfiguration((name, config) => name == "alice");
            // The pair is saved after the command returns, so this waits up to 5 s for
            // SoureLangCode to appear.
            for (int i = 0; i < 100 && Stored().SoureLangCode == null; i++)
                await Task.Delay(50);

            Assert.Equal(("en", "zs"), (vm.LeftFlag.LangCode, vm.RightFlag.LangCode));
            Assert.Equal(("en", "zs"), (Stored().SoureLangCode, Stored().TargetLangCode));
        }
    }

    [Collection("Server")]
    public class FloatingWindowTests
    {
        /// <summary>
        /// A plain account with 1000 remaining words.
        /// </summary>
        private static Account Plain() => new Account { UserName = "alice", Password = "abc123", RemainWords = 1000 };

        [Fact]
        public async Task TranslateCircle_TranslatesTheDroppedFileAndAnnouncesIt()
        {
            using (var fixture = new ServerFixture(Plain()))
            {
                EventAggregatorHelper.EventAggregator = new EventAggregator();
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client);
                await ClientManager.Proxy.AddMemoryLibAsync(fixture.Server.Domains[0].Id);
                var lib = (await ClientManager.Proxy.GetMemoryLibsAsync())[0];
                // The memory entry lets the server translate "你好" as "Hello".
                await ClientManager.Proxy.AddOrUpdateMemoryItemAsync(lib.Id, LanguageType.zs, LanguageType.en, "你好", "Hello");
                // ServerFixture only names Temp, so the test creates it before writing.
                Directory.CreateDirectory(fixture.Temp);
                string src = Path.Combine(fixture.Temp, "greeting.txt");
                File.WriteAllText(src, "你好", Encoding.UTF8);
                var owner = new ViewModelBase();
                var announced = new ConcurrentQueue<(string, object)>();
                // Each lambda captures its own tag, because C# gives every foreach pass a fresh
                // variable; the queue is concurrent because messages may arrive on other threads.
                foreach (var tag in new[] { "UpdateTranslateStatus", "UpdateTranslateFileName" })
                    MessageReceiver.MessageReceive(owner, tag, o => announced.Enqueue((tag, o)));

                await new TranslateCircleViewModel().HandleTransAction(src, Path.Combine(fixture.Temp, "greeting_zs_en.txt"), LanguageType.zs, LanguageType.en);

                // The output path is taken from the last file-name message rather than from the
                // path passed in, so the test checks where the view model says it wrote.
                var file = (string)announced.Last(a => a.Item1 == "UpdateTranslateFileName").Item2;
                Assert.Equal(new[] { "Hello" }, File.ReadAllLines(file));
                // Exactly two status messages are expected, in this order: true, then false.
                Assert.Equal(new object[] { true, false }, announced.Where(a => a.Item1 == "UpdateTranslateStatus").Select(a => a.Item2));
            }
        }

        [Fact]
        public async Task FirstMemory_OffersTheServersDomainsAndCreatesTheLibrary()
        {
            using (var fixture = new ServerFixture(Plain()))
            {
                EventAggregatorHelper.EventAggregator = new EventAggregator();
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client);
                // Adds a child domain to the fixture's root after login; InitData reads the
                // server's domains later.
                fixture.Server.Domains[0].Domains.Add(new Domain { Id = System.Guid.NewGuid(), Content = "合同" });
                var vm = new FirstMemoryViewModel();

                await vm.InitData();
                // The combo box holds one list (the root) with one item (the child "合同"), and the
                // created library takes that domain's name.
                await vm.CreateMemoryLib(vm.DomainCBModels.Lists.Single().Items.Single());

                Assert.Equal("合同", (await ClientManager.Proxy.GetMemoryLibsAsync()).Single().Name);
            }
        }
    }
}
