using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Core.Model;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Drarinia.Tests.Client
{
    /// <summary>
    /// STSHelper keeps its store in a static path, so these tests do not run in parallel with
    /// others that use it.
    /// </summary>
    [Collection("Store")]
    public class StoreTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance, so no store written by one test is seen by another;
        /// Dispose deletes it with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sts-" + Guid.NewGuid().ToString("N"));

        public StoreTests()
        {
            Directory.CreateDirectory(_folder);
            // DataBase is static, so every test in the "Store" collection must point it at its own
            // folder before calling STSHelper.
            STSHelper.DataBase = Path.Combine(_folder, "TELBEZO1.0_Financial.TELBEZO");
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void Records_SurviveReopeningAndAreFoundPagedAndDeleted()
        {
            STSHelper.SetRow("UserInfos", "bob", new UserInfo { UserName = "bob", IsRememberPw = true });
            // 25 rows keyed 1 to 25, so page 3 of size 10 holds only the last five.
            STSHelper.AddRows("Numbers", Enumerable.Range(1, 25).Select(i => new KeyValuePair<int, string>(i, "n" + i)));
            STSHelper.SetRow("UserInfos", "amy", new UserInfo { UserName = "amy" });

            Assert.True(STSHelper.FindRecord<string, UserInfo>("UserInfos", (k, v) => k == "bob").IsRememberPw);
            // Rows come back in key order: "amy" comes before "bob" although "bob" was written
            // first.
            Assert.Equal(new[] { "amy", "bob" }, STSHelper.FindAllRecord<string, UserInfo>("UserInfos").Select(u => u.UserName));
            // Pages count from 1: page 3 of size 10 skips 20 rows and leaves keys 21 to 25.
            Assert.Equal(new[] { "n21", "n22", "n23", "n24", "n25" }, STSHelper.FindRecordsPage<int, string>("Numbers", 3, 10));
            Assert.Equal(25, STSHelper.GetCount<int, string>("Numbers"));

            STSHelper.DeleteRows<int, string>("Numbers", (k, v) => k % 2 == 0);
            // After the even keys go, 13 odd keys remain; the range 1 to 5 removes 1, 3 and 5, so
            // 7 is the first key left.
            STSHelper.DeleteRowsRange<int, string>("Numbers", 1, 5);
            STSHelper.DeleteRow<string, UserInfo>("UserInfos", "amy");

            Assert.Equal(new[] { 7, 9, 11 }, STSHelper.FindAll<int, string>("Numbers").Select(r => r.Key).Take(3));
            Assert.Null(STSHelper.FindRecord<string, UserInfo>("UserInfos", (k, v) => k == "amy"));
        }

        [Fact]
        public void FindRecords_TakesTheMatchingKeyRangeOrEveryRowWithoutAPredicate()
        {
            STSHelper.AddRows("Numbers", Enumerable.Range(1, 9).Select(i => new KeyValuePair<int, string>(i, "n" + i)));

            Assert.Equal(new[] { "n4", "n5", "n6" }, STSHelper.FindRecords<int, string>("Numbers", (k, v) => k >= 4 && k <= 6));
            Assert.Equal(9, STSHelper.FindRecords<int, string>("Numbers").Count());
            Assert.Equal(9, STSHelper.FindAllRecords<int, string>("Numbers").Count());
            Assert.Equal(new[] { "n2", "n4" }, STSHelper.FindRecordsPage<int, string>("Numbers", 1, 2, (k, v) => k % 2 == 0));
        }

        [Fact]
        public void SaveRecord_IsReadBackUnderItsKey()
        {
            STSHelper.SaveRecord("FileTypeVModels", new List<string> { "docx", "pdf" });
            Assert.Equal(new[] { "docx", "pdf" }, STSHelper.FindRecord<string, List<string>>("FileTypeVModels", (k, v) => k == "FileTypeVModels"));
        }

        [Fact]
        public void NeedClearSTSDB_OnlyWhenTheStoreWasWrittenByAnotherVersion()
        {
            STSHelper.VersionString = "TELBEZO1.0_Financial.TELBEZO";
            Assert.False(STSHelper.NeedClearSTSDB());
            // Asking twice with an unchanged version never reports a need to clear.
            Assert.False(STSHelper.NeedClearSTSDB());

            STSHelper.VersionString = "TELBEZO1.1_Financial.TELBEZO";
            // A different version is reported once; the second call returns false, so the first
            // check records the version it saw.
            Assert.True(STSHelper.NeedClearSTSDB());
            Assert.False(STSHelper.NeedClearSTSDB());
        }

        [Fact]
        public void A_CorruptStore_IsReportedAsSuch()
        {
            // A file that is not a store makes the read throw the store's own exception instead of
            // returning null.
            File.WriteAllText(STSHelper.DataBase, "not a store");
            Assert.Throws<STSdb4.WaterfallTree.STSDBException>(() => STSHelper.FindRecord<string, UserInfo>("UserInfos"));
        }
    }

    /// <summary>
    /// This collection runs on its own, because the store path and the cache are process-wide
    /// statics.
    /// </summary>
    [CollectionDefinition("Store", DisableParallelization = true)]
    public class StoreCollection
    {
    }

    [Collection("Bus")]
    public class MessageBusTests
    {
        public MessageBusTests()
        {
            // A new aggregator per test, so subscriptions left by an earlier test cannot receive
            // these messages.
            EventAggregatorHelper.EventAggregator = new EventAggregator();
        }

        [Fact]
        public void MessageBase_ReachesTheReceiversOfItsTagUntilTheyUnload()
        {
            var owner = new ViewModelBase();
            var received = new List<object>();
            MessageReceiver.MessageReceive(owner, "UpdateFlags", received.Add);
            // This receiver listens on a different tag; its entry in received would show delivery
            // across tags.
            MessageReceiver.MessageReceive(owner, "Other", o => received.Add("wrong tag"));

            MessageBase.Notify("UpdateFlags", "zs");
            // Unloading the owner drops its subscriptions, so the later "en" notice must not
            // arrive.
            owner.UnLoadedAction();
            MessageBase.Notify("UpdateFlags", "en");

            Assert.Equal(new object[] { "zs" }, received);
        }

        [Fact]
        public void Confirm_CarriesItsActionsToTheDialog()
        {
            var owner = new ViewModelBase();
            MessageInfo shown = null;
            MessageReceiver.MessageReceive(owner, "ConfirmMessageInfo", o => shown = (MessageInfo)o);
            bool ok = false;

            // No second action is given; the final true is read back as FalseActionWhenClose.
            MessageBase.Confirm("Quit?", () => ok = true, null, true);
            // Delivery is synchronous here: shown is already set when Confirm returns.
            shown.Action();

            Assert.Equal("Quit?", shown.Message);
            Assert.True(shown.FalseActionWhenClose);
            Assert.True(ok);
        }
    }

    [CollectionDefinition("Bus", DisableParallelization = true)]
    public class BusCollection
    {
    }
}
