using System.Diagnostics;

namespace Drarinia.Client.Common.Service
{
    public static class LogService
    {
        /// <summary>
        /// Opens the folder of the log files.
        /// </summary>
        public static void ViewLogs()
        {
            Process.Start(new ProcessStartInfo(Lib.Log.Log.NLogSavePath) { UseShellExecute = true });
        }
    }
}
