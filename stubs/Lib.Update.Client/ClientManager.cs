// Stand-in for Lib.Update.Client (not served by any registry): the client of the update server,
// reached through the Lib.Wcf.Client stand-in at the address and port given.
using Lib.Update.DataContract;
using Lib.Wcf.Client;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Lib.Update.Client
{
    public static class ClientManager
    {
        private static ClientResetProxy<IUpdateService> _client;
        private static string _tmpPath;
        private static string _domainType;

        public static IUpdateService Proxy => _client.Proxy;

        /// <summary>
        /// Connects to the update server; downloads go below tmpPath.
        /// </summary>
        public static void Init(string ip, int port, string tmpPath, string domainType)
        {
            _client?.Dispose();
            _tmpPath = tmpPath;
            _domainType = domainType;
            _client = new ClientResetProxy<IUpdateService>(ip, ClientBindingType.BasicHttp, null, port);
            _client.Connect();
        }

        /// <summary>
        /// Writes the edition's newest package into a new folder below the download folder,
        /// reporting the percent of files written, and returns that folder.
        /// </summary>
        public static async Task<string> DownloadAsync(Action<int> percent)
        {
            var files = await Proxy.DownloadAsync(_domainType);
            var folder = Path.Combine(_tmpPath, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            int written = 0;
            foreach (var file in files)
            {
                var path = Path.Combine(folder, file.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, file.Value);
                percent(++written * 100 / files.Count);
            }
            return folder;
        }
    }
}
