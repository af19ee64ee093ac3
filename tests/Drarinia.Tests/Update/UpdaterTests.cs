/*
 * Checks that the updater view model copies a download folder over a client folder. Existing files
 * must be overwritten, missing subfolders created, the Update folder skipped, and Percent must end
 * at 100. Each instance uses its own temp folder, which Dispose removes recursively.
 */
using Drarinia.Client.Update;
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Drarinia.Tests.Update
{
    public class UpdaterTests : IDisposable
    {
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(_temp, true);

        [Fact]
        public async Task TheDownloadReplacesTheClientsFilesButNotTheUpdater()
        {
            string download = Path.Combine(_temp, "download"), client = Path.Combine(_temp, "client");
            Directory.CreateDirectory(Path.Combine(download, "Update"));
            Directory.CreateDirectory(Path.Combine(download, "Language"));
            Directory.CreateDirectory(client);
            File.WriteAllText(Path.Combine(download, "TELBEZO.exe"), "new");
            File.WriteAllText(Path.Combine(download, "Language", "zh-CN.xaml"), "texts");
            // The updater's own executable sits under Update, which must not reach the client.
            File.WriteAllText(Path.Combine(download, "Update", "Update For TELBEZO.exe"), "updater");
            // An older copy already exists, so the test shows that the file is overwritten, not
            // just created.
            File.WriteAllText(Path.Combine(client, "TELBEZO.exe"), "old");
            var vm = new MainWindowViewModel { SrcPath = download, TgtPath = client };

            await vm.UpdateFiles();

            Assert.Equal("new", File.ReadAllText(Path.Combine(client, "TELBEZO.exe")));
            Assert.Equal("texts", File.ReadAllText(Path.Combine(client, "Language", "zh-CN.xaml")));
            Assert.False(Directory.Exists(Path.Combine(client, "Update")));
            Assert.Equal(100, vm.Percent);
        }
    }
}
