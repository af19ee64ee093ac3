/*
 * Runs the ZipConsole and ZipLogs executables as child processes, types their input through a
 * pseudo-terminal, and checks which entries end up in the zip on the Desktop. Each test instance
 * creates a fresh HOME with a Desktop in its constructor and deletes it on Dispose, so tests share
 * no files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace Drarinia.Tests.Tools
{
    /// <summary>
    /// Runs the console tools as a user does, under mono in a pseudo-terminal (they read keys),
    /// with HOME pointed at a folder of the test's own that has a Desktop in it.
    /// </summary>
    public class ConsoleToolTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps repeated or parallel runs out of each other's
        /// folders.
        /// </summary>
        private readonly string _home = Path.Combine(Path.GetTempPath(), "ziptools-" + Guid.NewGuid().ToString("N"));
        private string Desktop => Path.Combine(_home, "Desktop");

        public ConsoleToolTests() => Directory.CreateDirectory(Desktop);

        public void Dispose() => Directory.Delete(_home, true);

        private void Run(string exe, string input)
        {
            // script -qc runs the mono command in a pseudo-terminal and sends its transcript to
            // /dev/null, so the tools have a real terminal to read keys from.
            var start = new ProcessStartInfo("script", $"-qc \"mono '{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe)}'\" /dev/null")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["HOME"] = _home;
            start.EnvironmentVariables["TERM"] = "xterm";
            // Without XDG_DATA_HOME, mono puts local application data under HOME/.local/share,
            // which is where the ZipLogs test places its logs.
            start.EnvironmentVariables.Remove("XDG_DATA_HOME");
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Flush();
                // Output is drained without awaiting, so the child does not stall on a full pipe.
                process.StandardOutput.ReadToEndAsync();
                // A tool left waiting for a key fails the test after sixty seconds instead of
                // hanging it.
                Assert.True(process.WaitForExit(60000), exe + " did not finish");
            }
        }

        private static string[] Entries(string zip)
        {
            using (var archive = ZipFile.OpenRead(zip))
                return archive.Entries.Select(e => e.FullName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ZipConsole_ZipsTheFolderToTheDesktop()
        {
            string src = Path.Combine(_home, "data");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "a");
            File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "b");
            // The test succeeds only if the tool replaces this plain-text file with a real
            // archive.
            File.WriteAllText(Path.Combine(Desktop, "1.0.0.1.zip"), "an older archive");

            Run("ZipConsole.exe", src + "\n1.0.0.1\n\r");

            Assert.Equal(new[] { "a.txt", "sub/b.txt" }, Entries(Path.Combine(Desktop, "1.0.0.1.zip")));
        }

        [Fact]
        public void ZipLogs_PacksTheTelbezoLogFoldersIntoTodaysZip()
        {
            string local = Path.Combine(_home, ".local", "share");
            Directory.CreateDirectory(Path.Combine(local, "Financial TELBEZO", "Log"));
            Directory.CreateDirectory(Path.Combine(local, "Other"));
            File.WriteAllText(Path.Combine(local, "Financial TELBEZO", "Log", "1.log"), "log");
            File.WriteAllText(Path.Combine(local, "Other", "x.log"), "not ours");

            Run("ZipLogs.exe", "aa");

            // The log file under Other must be left out, and the TELBEZO path stays relative to
            // the share folder.
            Assert.Equal(new[] { "Financial TELBEZO/Log/1.log" }, Entries(Path.Combine(Desktop, DateTime.Today.ToString("yyyyMMdd") + ".zip")));
        }
    }
}
