using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Wpf.Shell;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UpdateServer;
using Xunit;

namespace Drarinia.Tests.Shell
{
    [Collection("Server")]
    public class UpdateCheckTests : IDisposable
    {
        /// <summary>
        /// Download folder handed to the view model; deleted only if something created it.
        /// </summary>
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
        private readonly Server _server = new Server();

        public UpdateCheckTests()
        {
            EventAggregatorHelper.EventAggregator = new EventAggregator();
            // Every test restarts the server on the same fixed port, which works only because the
            // collection runs serially.
            _server.Start("127.0.0.1", 18900);
        }

        public void Dispose()
        {
            _server.Stop();
            if (Directory.Exists(_temp))
                Directory.Delete(_temp, true);
        }

        /// <summary>
        /// "Financial" must match the key used in _server.Packages.
        /// </summary>
        private UpdateViewModel Check(List<(bool, bool)> actions) =>
            new UpdateViewModel(new Version(1, 0, 0, 0), null, "127.0.0.1", "Financial", _temp) { UpdateAction = (need, error) => actions.Add((need, error)) };

        [Fact]
        public async Task NoNewerVersion_StartsWithoutUpdating()
        {
            var actions = new List<(bool, bool)>();
            var finished = new List<object>();
            // The finished message must arrive exactly once even when no update is needed.
            MessageReceiver.MessageReceive(new ViewModelBase(), "UpdateServerFinished", finished.Add);
            // Same version as the client, so no update is needed.
            _server.Packages["Financial"] = new Package { Version = new Version(1, 0, 0, 0) };

            Assert.Equal((false, false), await Check(actions).CheckUpdate());
            Assert.Equal(new[] { (false, false) }, actions);
            Assert.Single(finished);
        }

        [Fact]
        public async Task NewerVersion_IsDownloadedWithProgress()
        {
            var actions = new List<(bool, bool)>();
            string updater = Path.Combine("Update", "Update For TELBEZO.exe");
            // Files are keyed by relative path; the updater lives under the Update folder.
            _server.Packages["Financial"] = new Package { Version = new Version(1, 1, 0, 0), Files = { [updater] = new byte[] { 1, 2, 3 }, ["readme.txt"] = new byte[0] } };

            Assert.Equal((true, false), await Check(actions).CheckUpdate());
            var percents = new List<int>();
            // Downloads what the preceding CheckUpdate found. Two files give progress 1/2 = 50 and
            // then 2/2 = 100.
            string folder = await Lib.Update.Client.ClientManager.DownloadAsync(percents.Add);

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(folder, updater)));
            Assert.Equal(new[] { 50, 100 }, percents);
        }

        [Fact]
        public async Task NoUpdateServer_IsAnErrorAndStartsAnyway()
        {
            var actions = new List<(bool, bool)>();
            // With no server listening the check reports an error but no update, so the
            // application still starts.
            _server.Stop();

            Assert.Equal((false, true), await Check(actions).CheckUpdate());
            Assert.Equal(new[] { (false, true) }, actions);
        }
    }
}
