// Part of the update-server stand-in: the console program. It reads the data file its first
// argument names (per edition, a version and the folders whose files make its package), listens
// at the address and port of that file or of its next two arguments, and serves until Enter or
// Ctrl+C.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UpdateServer
{
    internal static class Program
    {
        private class DataFile
        {
            public string Ip { get; set; } = "127.0.0.1";
            public int Port { get; set; } = 18002;
            public Dictionary<string, Edition> Editions { get; set; } = new Dictionary<string, Edition>();
        }

        /// <summary>
        /// Folders maps a path in the package ("" for its root, "Update" for the updater's folder)
        /// to a folder, relative to the data file, whose files go there.
        /// </summary>
        private class Edition
        {
            public Version Version { get; set; }
            public Dictionary<string, string> Folders { get; set; } = new Dictionary<string, string>();
        }

        private static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("UpdateServer.exe <data file.json> [ip] [port]");
                return;
            }
            var data = JsonConvert.DeserializeObject<DataFile>(File.ReadAllText(args[0]));
            string ip = args.Length > 1 ? args[1] : data.Ip;
            int port = args.Length > 2 ? int.Parse(args[2]) : data.Port;
            var server = new Server();
            foreach (var edition in data.Editions)
            {
                var package = server.Packages[edition.Key] = new Package { Version = edition.Value.Version };
                foreach (var folder in edition.Value.Folders)
                {
                    var root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), folder.Value));
                    foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                        package.Files[Path.Combine(folder.Key, file.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar))] = File.ReadAllBytes(file);
                }
            }
            server.Start(ip, port);
            Console.WriteLine($"Update server stand-in at {ip}:{port}, serving IUpdateService.");
            foreach (var package in server.Packages)
                Console.WriteLine($"  edition {package.Key}: version {package.Value.Version}, {package.Value.Files.Count} files");
            Console.WriteLine("  Enter or Ctrl+C stops it.");
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            server.Stop();
        }
    }
}
