// Stand-in for the update server, not part of the program: it serves IUpdateService over the
// Lib.Wcf.Client stand-in's TCP transport from the packages whoever starts it (a test, or its
// console program with a data file) puts in Packages.
using Lib.Update.DataContract;
using Lib.Wcf.Client;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace UpdateServer
{
    public class Package
    {
        public Version Version { get; set; }

        /// <summary>
        /// Each file's path in the package (the client reads the folder "Update") and its content.
        /// </summary>
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();
    }

    public class Server : IUpdateService
    {
        private string _ip;
        private int _port;

        /// <summary>
        /// The newest package of each edition, by the edition's name.
        /// </summary>
        public Dictionary<string, Package> Packages { get; } = new Dictionary<string, Package>();

        public void Start(string ip, int port)
        {
            _ip = ip;
            _port = port;
            ServiceRegistry.Register(ip, port, (contract, callback) => contract == typeof(IUpdateService) ? this : null);
        }

        public void Stop() => ServiceRegistry.Unregister(_ip, _port);

        public Task<CheckVersionResult> CheckVersionAsync(Version version, string domainType) => Task.Run(() =>
            new CheckVersionResult { NeedUpdate = Packages.TryGetValue(domainType, out var package) && package.Version > version });

        public Task<Dictionary<string, byte[]>> DownloadAsync(string domainType) => Task.Run(() =>
            Packages.TryGetValue(domainType, out var package) ? package.Files : throw new FaultException($"No package for {domainType}."));
    }
}
