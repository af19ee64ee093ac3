// Stand-in for Lib.Update.DataContract (not served by any registry): what the client and the
// update server say to each other.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lib.Update.DataContract
{
    public class CheckVersionResult
    {
        public bool NeedUpdate { get; set; }
    }

    public interface IUpdateService
    {
        /// <summary>
        /// Whether the edition has a version newer than the one given.
        /// </summary>
        Task<CheckVersionResult> CheckVersionAsync(Version version, string domainType);

        /// <summary>
        /// The files of the edition's newest package, each under its path in the package.
        /// </summary>
        Task<Dictionary<string, byte[]>> DownloadAsync(string domainType);
    }
}
