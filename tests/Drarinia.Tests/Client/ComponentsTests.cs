/*
 * Tests for the client dialog view models: picking languages, find-and-replace, and listing a
 * memory library. LanguageDialogTests rebuild shared static state in the constructor before each
 * test: STSHelper.DataBase pointing into a fresh temp folder, the CacheService.Current user and
 * domain, and the global EventAggregator. MemoryDialogTests instead log in to a server that
 * ServerFixture starts. Several view models finish their work after the command returns, so tests
 * poll a flag or collection for up to 5 seconds before asserting.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.MapModels;
using Drarinia.Client.Modules.Components.ViewModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.Model;
using Drarinia.Tests.Core;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TranslationServer;
using Xunit;

namespace Drarinia.Tests.Client
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, which these need because they all write
    /// the same static CacheService and STSHelper.
    /// </summary>
    [Collection("Store")]
    public class LanguageDialogTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "comp-" + Guid.NewGuid().ToString("N"));

        public LanguageDialogTests()
        {
            Directory.CreateDirectory(_folder);
            // Redirects STSHelper.DataBase into this test's folder, so anything stored there is
            // removed by Dispose.
            STSHelper.DataBase = Path.Combine(_folder, "TELBEZO1.0_Financial.TELBEZO");
            // CacheService.Current is shared across tests, so the user and domain are set again
            // before each one.
            CacheService.Current.User = new UserInfoVModel { UserName = "alice" };
            CacheService.Current.DomainType = DomainType.Financial;
            // Replacing the shared aggregator leaves subscriptions made on the old one behind.
            EventAggregatorHelper.EventAggregator = new EventAggregator();
        }

        /// <summary>
        /// Deletes recursively, so the store file written during the test goes too.
        /// </summary>
        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Flags are selected unless stated otherwise; the code doubles as the display name.
        /// </summary>
        private static FlagInfoVModel Flag(string code, bool selected = true, bool source = false, bool target = false) =>
            new FlagInfoVModel { LangCode = code, Name = code, IsSelected = selected, IsSourceLang = source, IsTargetLang = target };

        [Fact]
        public async Task SetLang_OkSavesTheChosenLanguagesAndCloses()
        {
            var notification = new CallBackNotification();
            bool closed = false;
            var vm = new SetLangViewModel { Notification = notification, FinishInteraction = () => closed = true };
            vm.FlagLists = new ObservableCollection<FlagInfoVModel> { Flag("zs", source: true), Flag("en", target: true), Flag("ko"), Flag("ug", selected: false) };

            // The command finishes later, so the loop waits up to 100 × 50 ms = 5 s for
            // FinishInteraction to run.
            vm.OKCommand.Execute(null);
            for (int i = 0; i < 100 && !closed; i++)
                await Task.Delay(50);
            // Clears the cached flags before the read-back, so the assertion does not rest on the
            // in-memory copy.
            CacheService.Current.Flags = null;

            Assert.True(closed && notification.Confirmed);
            // Only the three selected flags come back, in list order; "ug" was unselected and is
            // absent.
            Assert.Equal(new[] { "zs", "en", "ko" }, (await new LocalClientService().GetUserFlags()).Select(f => f.LangCode));
        }

        [Fact]
        public void SetLang_ATwelfthChoiceDropsTheLastOtherOneButKeepsThePair()
        {
            // Thirteen codes, all selected by default; index 0 is the source and index 1 the
            // target.
            var codes = new[] { "zs", "en", "ko", "ug", "bo", "mn", "ii", "EN", "inter_EN", "a", "b", "c", "d" };
            var vm = new SetLangViewModel
            {
                FlagLists = new ObservableCollection<FlagInfoVModel>(codes.Select((c, i) => Flag(c, source: i == 0, target: i == 1)))
            };
            var clicked = vm.FlagLists[2];

            // Clicking "ko" with 13 selected leaves 12: the last entry "d" is unselected, while
            // the clicked flag and the source/target pair stay selected.
            vm.CheckedCommand.Execute(clicked);

            Assert.Equal(12, vm.FlagLists.Count(f => f.IsSelected));
            Assert.False(vm.FlagLists.Last().IsSelected);
            Assert.True(clicked.IsSelected && vm.FlagLists[0].IsSelected && vm.FlagLists[1].IsSelected);
        }

        [Fact]
        public void FindAndReplace_ReplaceAndReplaceAllHandBothTextsToTheEditor()
        {
            var owner = new ViewModelBase();
            (string, string) seen = default;
            // Both handlers read the texts from CacheService instead of the message payload, so
            // they prove the view model copied both texts into the cache before sending.
            MessageReceiver.MessageReceive(owner, "ReplaceAllVirtual", o => seen = (CacheService.Current.FindText, CacheService.Current.ReplaceText));
            MessageReceiver.MessageReceive(owner, "ReplaceVirtual", o => seen = (CacheService.Current.FindText, CacheService.Current.ReplaceText));
            var vm = new FindAndReplaceViewModel { FindText = "cat", ReplaceText = "dog" };

            vm.ReplaceAllCommand.Execute(null);
            Assert.Equal(("cat", "dog"), seen);

            // Only ReplaceText changes, which shows Replace reads the current value rather than
            // one captured earlier.
            vm.ReplaceText = "cow";
            vm.ReplaceCommand.Execute(null);
            Assert.Equal(("cat", "cow"), seen);
        }
    }

    /// <summary>
    /// Shares the "Server" collection because ClientManager is static and a fixture reconnects it.
    /// </summary>
    [Collection("Server")]
    public class MemoryDialogTests
    {
        [Fact]
        public async Task MemoriesAndFiles_ListsTheSentencePairsOfTheMemoryLibrary()
        {
            using (var server = new ServerFixture(new Account { UserName = "alice", Password = "abc123" }))
            {
                EventAggregatorHelper.EventAggregator = new EventAggregator();
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client, DomainType.Financial, "zh");
                // Domains[0] is the single root domain that ServerFixture adds.
                await ClientManager.Proxy.AddMemoryLibAsync(server.Server.Domains[0].Id);
                var lib = (await ClientManager.Proxy.GetMemoryLibsAsync())[0];
                await ClientManager.Proxy.AddOrUpdateMemoryItemAsync(lib.Id, LanguageType.zs, LanguageType.en, "你好", "hello");
                // With MemoryLib null the view model must choose the library itself; the assertion
                // below expects the one just created.
                CacheService.Current.IsShowWithMemory = true;
                CacheService.Current.MemoryLib = null;

                // The list fills after construction, so the loop waits up to 5 s for the first
                // pair.
                var vm = new MemoriesAndFilesViewModel();
                for (int i = 0; i < 100 && vm.MainListsMemory.Count == 0; i++)
                    await Task.Delay(50);

                Assert.Equal(lib.Id, CacheService.Current.MemoryLib.Tag);
                Assert.Equal(("你好", "hello"), (vm.MainListsMemory[0].Source, vm.MainListsMemory[0].Target));
            }
        }
    }
}
