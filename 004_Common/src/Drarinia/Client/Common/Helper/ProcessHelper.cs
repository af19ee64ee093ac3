using System;
using System.Diagnostics;
using System.Linq;

namespace Drarinia.Client.Common.Helper
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Opens the file or folder with the program the desktop uses for it.
        /// </summary>
        public static void RunInDesktop(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        /// <summary>
        /// Runs a command line through the command interpreter, without a window.
        /// </summary>
        public static void RunCmdCompat(string cmd, string arg)
        {
            Process.Start(new ProcessStartInfo("cmd.exe", $"/c \"{cmd} {arg}\"") { UseShellExecute = false, CreateNoWindow = true });
        }

        /// <summary>
        /// Starts this program again and ends this copy.
        /// </summary>
        public static void Restart()
        {
            Process.Start(Process.GetCurrentProcess().MainModule.FileName);
            Environment.Exit(0);
        }

        /// <summary>
        /// Whether the language is one of the standard ones, not a minority language (Uyghur,
        /// Tibetan, Mongolian, Yi).
        /// </summary>
        public static bool CheckLanguageIsStandard(this string langCode)
        {
            return !new[] { "ug", "bo", "mn", "ii" }.Contains(langCode);
        }
    }
}
