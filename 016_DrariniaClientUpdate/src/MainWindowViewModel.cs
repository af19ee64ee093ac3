using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Drarinia.Client.Update
{
    /// <summary>
    /// The update: the downloaded version (SrcPath) replaces the client's files (TgtPath), then
    /// the client starts again and the updater ends.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private double _percent;

        public string TgtPath { get; set; }
        public string tmpPath { get; set; }
        public string uniquePath { get; set; }
        public string domainType { get; set; }
        public string VersionString { get; set; }
        public string SrcPath { get; set; }
        public string ParentProcessID { get; set; }
        public int UpdatePort { get; set; }

        public double Percent { get => _percent; set => SetProperty(ref _percent, value); }

        public async void StartUpdate()
        {
            await UpdateFiles();
            Process.Start(Path.Combine(TgtPath, "TELBEZO.exe"));
            // Ends here rather than through the window, whose closing reports a cancelled update.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Copies the download into the client's folder (the updater's own Update folder and files
        /// stay out); Percent reaches 100 once every file is in place.
        /// </summary>
        public Task UpdateFiles()
        {
            return Task.Run(() =>
            {
                FileHelper.CopyDirectory(SrcPath, TgtPath);
                Percent = 100;
            });
        }
    }
}
