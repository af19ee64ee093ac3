using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.ClientService.Model;
using File = System.IO.File;
using Drarinia.Core.Model;
using Lib.Wcf.Client;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TranslationServer;
using Xunit;

namespace Drarinia.Tests.Core
{
    /// <summary>
    /// Starts the translation-server stand-in on 127.0.0.1 and points the client at it as the
    /// program does: ClientManager.Init with the address and port, then Connect.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        /// <summary>
        /// Interlocked.Increment returns the new value, so the first fixture uses 18101 and each
        /// later one a different port.
        /// </summary>
        private static int _nextPort = 18100;

        public Server Server { get; } = new Server();
        public int Port { get; } = Interlocked.Increment(ref _nextPort);
        /// <summary>
        /// Passed to ClientManager.Init but not created here; tests that write files create it, and
        /// Dispose deletes it only if it exists.
        /// </summary>
        public string Temp { get; } = Path.Combine(Path.GetTempPath(), "drarinia-" + Guid.NewGuid().ToString("N"));

        public ServerFixture(params Account[] accounts)
        {
            Server.Accounts.AddRange(accounts);
            // One root domain with an empty, non-null child list, which FirstMemory tests append
            // to.
            Server.Domains.Add(new Domain { Id = Guid.NewGuid(), Content = "通用", Domains = new List<Domain>() });
            // The server must be listening before Connect, otherwise Connect throws
            // EndpointNotFoundException, as Connect_FailsWhenNoServerListens shows.
            Server.Start("127.0.0.1", Port);
            ClientManager.Init("127.0.0.1", Port, Temp);
            ClientManager.Connect();
        }

        public void Dispose()
        {
            // Closes the client before stopping the server.
            ClientManager.Close();
            Server.Stop();
            if (Directory.Exists(Temp))
                Directory.Delete(Temp, true);
        }
    }

    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other collection,
    /// not just among its own tests.
    /// </summary>
    [CollectionDefinition("Server", DisableParallelization = true)]
    public class ServerCollection
    {
    }

    [Collection("Server")]
    public class ClientManagerTests
    {
        private static Account Plain() => new Account { UserName = "alice", Password = "abc123", RemainWords = 1000 };

        [Fact]
        public async Task SignIn_OfAPlainAccount()
        {
            using (new ServerFixture(Plain()))
            {
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client, DomainType.Financial, "zh");

                Assert.True(await ClientManager.IsLogin("alice", "abc123"));
                // The 1000 words given to Plain come back unchanged after sign-in.
                Assert.Equal(1000, (await ClientManager.Proxy.GetRemainWordsAsync()).RemainWords);
            }
        }

        [Fact]
        public async Task SignIn_RefusesAWrongPasswordAndAnUnknownName()
        {
            using (new ServerFixture(Plain()))
            {
                // A wrong password and an unknown name produce distinct faults. Afterwards, calls
                // that need a session fail with UserNotLoginedException.
                await Assert.ThrowsAsync<FaultException<UserNameOrPasswordIsWrongException>>(() => ClientManager.LoginAsync("alice", "wrong1", LoginApp.Client));
                await Assert.ThrowsAsync<FaultException<UserNameDoNotExistException>>(() => ClientManager.LoginAsync("bob", "abc123", LoginApp.Client));
                await Assert.ThrowsAsync<FaultException<UserNotLoginedException>>(() => ClientManager.Proxy.GetMemoryLibsAsync());
            }
        }

        [Fact]
        public async Task SignIn_SendsThisMachinesCodeWhenTheAccountIsBoundToIt()
        {
            var account = new Account { UserName = "carol", Password = "abc123", EncryptionType = UserEncryptionType.机器码 };
            using (new ServerFixture(account))
            {
                await ClientManager.LoginAsync("carol", "abc123", LoginApp.Client);

                // Server.Accounts holds the Account passed in, so the test inspects the code the
                // server recorded. It must be the single entry, matching HardwareHelper's code and
                // Environment.MachineName.
                var code = Assert.Single(account.MachineCodes);
                Assert.Equal(HardwareHelper.GetHardwareInformation().code, code.Code);
                Assert.Equal(Environment.MachineName, code.ComputerName);
            }
        }

        [Fact]
        public async Task SignIn_OfADongleAccountFailsWithoutTheDongle()
        {
            var account = new Account { UserName = "dave", Password = "abc123", EncryptionType = UserEncryptionType.加密狗 };
            using (new ServerFixture(account))
            {
                // This exception is expected as is, not wrapped in FaultException, and the account
                // remains signed out.
                await Assert.ThrowsAsync<DongleIsNotFoundException>(() => ClientManager.LoginAsync("dave", "abc123", LoginApp.Client));
                Assert.False(await ClientManager.IsLogin("dave", "abc123"));
            }
        }

        [Fact]
        public async Task TranslateFile_WritesTheTranslationIntoTheTargetFolder()
        {
            using (var fixture = new ServerFixture(Plain()))
            {
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client);
                await ClientManager.Proxy.AddMemoryLibAsync(fixture.Server.Domains[0].Id);
                var lib = Assert.Single(await ClientManager.Proxy.GetMemoryLibsAsync());
                await ClientManager.Proxy.AddOrUpdateMemoryItemAsync(lib.Id, LanguageType.zs, LanguageType.en, "你好", "Hello");
                string src = Path.Combine(fixture.Temp, "greeting.txt");
                string tgtDir = Path.Combine(fixture.Temp, "out");
                Directory.CreateDirectory(tgtDir);
                // Only the first line has a memory entry, so the output is "Hello" followed by the
                // untranslated "世界".
                File.WriteAllText(src, "你好\r\n世界", Encoding.UTF8);
                var percents = new ConcurrentQueue<int>();

                string tgt = await ClientManager.TranslateFileAsync(Guid.NewGuid(), false, src, tgtDir, TgtFileTypeForPdfOrImage.None,
                    LanguageType.zs, LanguageType.en, prog: p => percents.Enqueue(p.TotalPercent));

                Assert.Equal(tgtDir, Path.GetDirectoryName(tgt));
                Assert.Equal(new[] { "Hello", "世界" }, File.ReadAllLines(tgt));
                Assert.Contains(100, percents);
                // The balance falls from 1000 to 996, a difference of 4 that matches the four
                // characters of the two source lines.
                Assert.Equal(996, (await ClientManager.Proxy.GetRemainWordsAsync()).RemainWords);
            }
        }

        [Fact]
        public async Task TranslateFile_ReportsAWronglyChosenSourceLanguage()
        {
            using (var fixture = new ServerFixture(Plain()))
            {
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client);
                string src = Path.Combine(fixture.Temp, "korean.txt");
                // The file holds Korean while zs is claimed as the source, so the fault's Detail
                // reports ko as the detected language.
                Directory.CreateDirectory(fixture.Temp);
                File.WriteAllText(src, "안녕하세요", Encoding.UTF8);

                var fault = await Assert.ThrowsAsync<FaultException<SourceLanguageIsWrongException>>(() => ClientManager.TranslateFileAsync(Guid.NewGuid(), true, src,
                    fixture.Temp, TgtFileTypeForPdfOrImage.None, LanguageType.zs, LanguageType.en));
                Assert.Equal(LanguageType.ko, fault.Detail.DetectedLanguageType);
            }
        }

        /// <summary>
        /// No-op callback that lets the second proxy open its duplex channel.
        /// </summary>
        private class Callback : IClientServiceCallback
        {
            public Task TranslateProgressAsync(TranslateProgress progress) => Task.CompletedTask;
            public Task ImportMemoryLibProgressAsync(ImportMemoryLibProgress progress) => Task.CompletedTask;
            public Task AccountLoginedOnOtherPlaceAsync() => Task.CompletedTask;
            public Task PdfConvertProgressAsync(PdfConvertProgress progress) => Task.CompletedTask;
        }

        [Fact]
        public async Task SignIn_Elsewhere_TellsTheFirstClient()
        {
            using (var fixture = new ServerFixture(Plain()))
            {
                await ClientManager.LoginAsync("alice", "abc123", LoginApp.Client);
                var told = new TaskCompletionSource<bool>();
                EventHandler handler = (s, e) => told.TrySetResult(true);
                ClientManager.AccountLoginedOnOtherPlace += handler;
                try
                {
                    // A separate proxy on the same port signs in as "alice" again.
                    using (var other = new ClientResetProxy<IClientService>("127.0.0.1", ClientBindingType.NetTcp, new Callback(), fixture.Port))
                    {
                        other.Connect();
                        await other.Proxy.InitAsync();
                        await other.Proxy.LoginAsync("alice", "abc123", LoginApp.Client, DomainType.Normal, null, null, "zh");

                        // Waits up to 5 s for the first client's AccountLoginedOnOtherPlace event.
                        Assert.Same(told.Task, await Task.WhenAny(told.Task, Task.Delay(5000)));
                        // The first client's session has ended, so its heartbeat fails.
                        await Assert.ThrowsAsync<FaultException<UserNotLoginedException>>(() => ClientManager.Proxy.HeartbeatAsync());
                    }
                }
                finally
                {
                    // ClientManager's events are static, so the handler is removed even when an
                    // assertion fails.
                    ClientManager.AccountLoginedOnOtherPlace -= handler;
                }
            }
        }

        /// <summary>
        /// Posts to its thread's queue, as the UI thread's dispatcher does: nothing posted runs
        /// while that thread is blocked.
        /// </summary>
        private class QueueContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            /// <summary>
            /// Nothing in this class dequeues _posted, so a posted callback never runs. Send is not
            /// overridden and keeps the base behaviour.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue((d, state));
        }

        [Fact]
        public async Task ServerGoingDownAndBack_TheHeartbeatSaysSoAndACheckFromTheUIThreadReconnects()
        {
            using (var fixture = new ServerFixture(Plain()))
            {
                int lost = 0, back = 0;
                EventHandler lostHandler = (s, e) => lost++, backHandler = (s, e) => back++;
                ClientManager.DisConnected += lostHandler;
                ClientManager.Connected += backHandler;
                try
                {
                    // After the stop, the next call fails, and Check raises DisConnected exactly
                    // once.
                    fixture.Server.Stop();

                    await Assert.ThrowsAsync<CommunicationException>(() => ClientManager.Proxy.GetRemainWordsAsync());
                    await ClientManager.Check();
                    Assert.Equal(1, lost);

                    // As after a failed call on the UI thread: Check reopens the channel, whose
                    // Connected handler blocks on the session token.
                    fixture.Server.Start("127.0.0.1", fixture.Port);
                    var answered = new TaskCompletionSource<UserEncryptionType>();
                    var ui = new Thread(() =>
                    {
                        // The thread blocks on Check().Wait() and then on .Result while
                        // QueueContext is current. If either waited on a continuation posted to
                        // this context it would never finish, and the 5 s wait below would time
                        // out.
                        SynchronizationContext.SetSynchronizationContext(new QueueContext());
                        ClientManager.Check().Wait();
                        answered.SetResult(ClientManager.Proxy.GetUserType("alice").Result.Item1);
                    }) { IsBackground = true };
                    ui.Start();

                    Assert.Same(answered.Task, await Task.WhenAny(answered.Task, Task.Delay(5000)));
                    Assert.Equal(UserEncryptionType.None, answered.Task.Result);
                    // Connected fires once when Check reopens the channel.
                    Assert.Equal(1, back);
                }
                finally
                {
                    ClientManager.DisConnected -= lostHandler;
                    ClientManager.Connected -= backHandler;
                }
            }
        }

        [Fact]
        public void Connect_FailsWhenNoServerListens()
        {
            // Port 1 on the loopback is assumed to have no listener; Temp is null because no files
            // are used.
            ClientManager.Init("127.0.0.1", 1, null);
            Assert.Throws<EndpointNotFoundException>(() => ClientManager.Connect());
        }
    }
}
