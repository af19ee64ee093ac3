/*
 * Collects LocalAppData log folders whose paths mention TELBEZO, copies them into a working folder
 * under Documents, and zips that folder to a dated archive on the Desktop. Main runs these steps
 * in order, using CopyEntireDir for each folder. WriteLine colors each console message.
 */
using System;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Diagnostics;

namespace ZipLogs
{
  class Program
  {
    static void Main(string[] args)
    {
      WriteLine("Get Log Paths...");
      // Only top-level folders under LocalAppData count, matched on their full path containing
      // "TELBEZO" in any case.
      var list = (from T in Directory.EnumerateDirectories(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).ToList() where T.ToUpper().Contains("TELBEZO") select T).ToList();
      // The name is today's eight-digit year-month-day, so every run on the same day targets the
      // same archive.
      string targetpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{DateTime.Today.ToString("yyyyMMdd")}.zip");
      // Working copy lives under Documents\TELBEZO and is never emptied, so folders left there by
      // earlier runs get packed as well.
      string copytmp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TELBEZO");
      if (!Directory.Exists(copytmp))
        Directory.CreateDirectory(copytmp);
      // When no folder matches, nothing is copied or zipped and the program waits for a key before
      // exiting.
      if (list.Count == 0)
      {
        WriteLine("未找到日志文件！", ConsoleColor.Red);
        WriteLine("按 任意键 退出！", ConsoleColor.Red);
        Console.ReadKey();
      }
      else
      {
        list.ForEach(path =>
        {
          string tmp = Path.Combine(copytmp, Path.GetFileName(path));
          if (!Directory.Exists(tmp))
            Directory.CreateDirectory(tmp);
          CopyEntireDir(path, tmp);
          WriteLine("Copy Log Paths..." + Path.GetFileName(path));
        });
        // Spins until every listed folder has a counterpart in the working folder.
        while (true)
        {
          if (list.All(path => Directory.Exists(Path.Combine(copytmp, Path.GetFileName(path)))))
            break;
        }
        if (Directory.Exists(targetpath))
          File.Delete(targetpath);
        try
        {
          // CreateFromDirectory throws if the archive already exists, so an earlier same-day
          // archive is removed first.
          if (File.Exists(targetpath))
          {
            File.Delete(targetpath);
            WriteLine("Delete Exists Logs On DeskTop...");
          }
          // Passing false keeps the working folder's name out of entry paths, so each log folder
          // sits at the archive root.
          ZipFile.CreateFromDirectory(copytmp, targetpath, CompressionLevel.Optimal, false, System.Text.Encoding.UTF8);
          WriteLine("Successed!->" + targetpath, ConsoleColor.DarkGreen);
          WriteLine("按 任意键 打开文件位置！", ConsoleColor.Red);
          Console.ReadKey();
          Process.Start("Explorer", "/select," + targetpath);
        }
        catch (Exception error)
        {
          WriteLine("Failed! 请关闭杀毒软件或者提升操作系统权限再试！" + error.Message, ConsoleColor.Red);
          Console.ReadKey();
        }
      }
    }

    /// <summary>
    /// Rewrites sourcePath to destPath in each path, so source\a\b.log becomes dest\a\b.log.
    /// Folders are created first so every file has its parent, and existing files are overwritten.
    /// </summary>
    public static void CopyEntireDir(string sourcePath, string destPath)
    {
      foreach (var dir in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
        Directory.CreateDirectory(dir.Replace(sourcePath, destPath));
      foreach (var file in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
        File.Copy(file, file.Replace(sourcePath, destPath), true);
    }
    public static void WriteLine(string msg, ConsoleColor forecolor = ConsoleColor.White, ConsoleColor backcolor = ConsoleColor.Black)
    {
      Console.ForegroundColor = forecolor;
      Console.BackgroundColor = backcolor;
      Console.WriteLine(msg);
      // Resets to white on black, not to the colors in effect before the call.
      Console.ForegroundColor = ConsoleColor.White;
      Console.BackgroundColor = ConsoleColor.Black;
    }
  }
}
