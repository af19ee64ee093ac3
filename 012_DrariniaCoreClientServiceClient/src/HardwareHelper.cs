using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Drarinia.Core.ClientService.Client
{
    /// <summary>
    /// 机器码: identifies this computer to the server for accounts bound to their machines.
    /// </summary>
    public static class HardwareHelper
    {
        /// <summary>
        /// The machine code (a hash of the computer's name, processors, system and MAC), the MAC
        /// of the first network adapter that has one, and the computer name.
        /// </summary>
        public static (string code, string mac, string name) GetHardwareInformation()
        {
            string name = Environment.MachineName;
            string mac = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault(a => a.Length > 0 && a.Any(c => c != '0')) ?? string.Empty;
            string source = string.Join("|", name, Environment.ProcessorCount, Environment.OSVersion.VersionString, Environment.Is64BitOperatingSystem, mac);
            using (var sha = SHA256.Create())
            {
                string code = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", "").Substring(0, 32);
                return (code, mac, name);
            }
        }
    }
}
