// Stand-in for the maker's Lib.Base library (not available from any registry): the file,
// folder and progress helpers that the project calls, written from those callers.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lib.Base
{
    public static class FileHelper
    {
        /// <summary>
        /// Deletes the file if it exists. A failure goes to onError, and is thrown unless
        /// throwOnError is false.
        /// </summary>
        public static Task DeleteFileAsync(string path, Action<string, Exception> onError = null, bool throwOnError = true)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (File.Exists(path))
                        File.Delete(path);
                }
                catch (Exception e)
                {
                    onError?.Invoke(e.Message, e);
                    if (throwOnError)
                        throw;
                }
            });
        }
    }

    public static class DirectoryHelper
    {
        /// <summary>
        /// Copies the folder's files and subfolders into the target folder, replacing files of the
        /// same name.
        /// </summary>
        public static void CopyFolder(string src, string dst)
        {
            Directory.CreateDirectory(dst);
            foreach (var file in Directory.GetFiles(src))
                File.Copy(file, Path.Combine(dst, Path.GetFileName(file)), true);
            foreach (var dir in Directory.GetDirectories(src))
                CopyFolder(dir, Path.Combine(dst, Path.GetFileName(dir)));
        }
    }

    public static class OtherExtensions
    {
        public static string GetTimeStampString()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// curr as a whole percent of total; 0 when the total is unknown or zero.
        /// </summary>
        public static int GetProgressPercent(this long? curr, long? total)
        {
            return total > 0 ? (int)((curr ?? 0) * 100 / total.Value) : 0;
        }

        /// <summary>
        /// The path itself when no file is there, else the first free "name (n).ext".
        /// </summary>
        public static string GetNotExistFilePath(this string path)
        {
            return FreePath(path, p => File.Exists(p) || Directory.Exists(p));
        }

        /// <summary>
        /// The path itself when no folder is there, else the first free "name (n)".
        /// </summary>
        public static string GetNotExistDirPath(this string path)
        {
            return FreePath(path, p => Directory.Exists(p) || File.Exists(p));
        }

        private static string FreePath(string path, Func<string, bool> taken)
        {
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            string free = path;
            for (int n = 1; taken(free); n++)
                free = Path.Combine(dir, $"{name} ({n}){ext}");
            return free;
        }
    }

    /// <summary>
    /// Runs only the last action posted in each interval, and the pending one when disposed.
    /// </summary>
    public sealed class RateAction : IDisposable
    {
        private readonly object _lock = new object();
        private readonly Timer _timer;
        private Action _pending;

        public RateAction(int milliseconds)
        {
            _timer = new Timer(_ => Flush(), null, milliseconds, milliseconds);
        }

        public void Post(Action action)
        {
            lock (_lock)
                _pending = action;
        }

        private void Flush()
        {
            Action action;
            lock (_lock)
            {
                action = _pending;
                _pending = null;
            }
            action?.Invoke();
        }

        public void Dispose()
        {
            _timer.Dispose();
            Flush();
        }
    }
}
