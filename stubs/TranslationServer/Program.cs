// Part of the translation-server stand-in: the console program. It reads the data file its first
// argument names (accounts, the domain tree, memory libraries with their sentence pairs), listens
// at the address and port of that file or of its next two arguments, and serves until Enter or
// Ctrl+C.
using Drarinia.Core.ClientService.Model;
using Drarinia.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TranslationServer
{
    internal static class Program
    {
        private class DataFile
        {
            public string Ip { get; set; } = "127.0.0.1";
            public int Port { get; set; } = 18001;
            public List<Account> Accounts { get; set; } = new List<Account>();
            public List<Domain> Domains { get; set; } = new List<Domain>();
            public List<Memory> Memories { get; set; } = new List<Memory>();
        }

        /// <summary>
        /// A memory library of an account for one domain, with its pairs in one language pair.
        /// </summary>
        private class Memory
        {
            public string UserName { get; set; }
            public string Domain { get; set; }
            public LanguageType SrcLanguageType { get; set; }
            public LanguageType TgtLanguageType { get; set; }
            public Dictionary<string, string> Pairs { get; set; } = new Dictionary<string, string>();
        }

        private static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("TranslationServer.exe <data file.json> [ip] [port]");
                return;
            }
            var data = JsonConvert.DeserializeObject<DataFile>(System.IO.File.ReadAllText(args[0]));
            string ip = args.Length > 1 ? args[1] : data.Ip;
            int port = args.Length > 2 ? int.Parse(args[2]) : data.Port;
            var server = new Server();
            server.Accounts.AddRange(data.Accounts);
            server.Domains.AddRange(data.Domains);
            foreach (var memory in data.Memories)
            {
                var domain = ClientChannel.Flatten(server.Domains).First(d => d.Content == memory.Domain);
                var lib = new MemoryLibEntry { DomainId = domain.Id, Lib = new MemoryLib { Id = Guid.NewGuid(), Name = domain.Content } };
                server.Accounts.First(a => a.UserName == memory.UserName).MemoryLibs.Add(lib);
                foreach (var pair in memory.Pairs)
                    ClientChannel.AddOrUpdate(lib, memory.SrcLanguageType, memory.TgtLanguageType, pair.Key, pair.Value);
            }
            server.Start(ip, port);
            Console.WriteLine($"Translation server stand-in at {ip}:{port}, serving IClientService and IFileService.");
            foreach (var account in server.Accounts)
                Console.WriteLine($"  account {account.UserName}: {account.EncryptionType}, {account.UserType}, {account.RemainWords} words, due {account.DateDue?.ToString() ?? "never"}, "
                    + $"{account.MemoryLibs.Sum(l => l.Items.Count)} memory pairs");
            Console.WriteLine($"  {ClientChannel.Flatten(server.Domains).Count()} domains. Enter or Ctrl+C stops it.");
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            server.Stop();
        }
    }
}
