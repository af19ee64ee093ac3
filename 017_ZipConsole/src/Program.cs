/*
 * Prompts for a folder and an archive name, then zips the folder's contents to that name plus .zip
 * on the user's desktop, replacing any existing archive there. Another round runs after success
 * (unless Enter is pressed) or after any error, each through a recursive call. All colored output
 * goes through WriteLine.
 */
using System;
using System.IO.Compression;
using System.IO;
using System.Text;
using System.Windows;

namespace ZipConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            HandleZip();
        }

        private static void HandleZip()
        {
            WriteLine($"请输入要压缩的文件夹路径：(可直接拖入) -> D:\\Data");
            string srcFolder = Console.ReadLine();
            WriteLine($"请输入压缩文件名(*.zip) ：->1.0.0.0");
            string zipFileName = Console.ReadLine();
            try
            {
                // An existing archive is deleted first because CreateFromDirectory throws when the
                // destination file already exists.
                if (File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{zipFileName}.zip")))
                {
                    File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{zipFileName}.zip"));
                }
                // Passing false leaves the source folder's own name out of entry paths, so entries
                // start at its contents.
                ZipFile.CreateFromDirectory(srcFolder, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"{zipFileName}.zip"), CompressionLevel.Optimal, false, Encoding.UTF8);
                WriteLine("已完成！", ConsoleColor.Green);
                WriteLine($"Enter ：退出 。", ConsoleColor.White);
                if (Console.ReadKey().Key == ConsoleKey.Enter)
                {
                    WriteLine($"退出！", ConsoleColor.Red);
                }
                else
                {
                    HandleZip();
                }
            }
            catch (Exception e)
            {
                WriteLine("发生错误！\r\n" + e.Message, ConsoleColor.Red);
                // Any failure, such as a missing source folder, prints its message and restarts
                // the prompts.
                HandleZip();
            }
        }

        public static void WriteLine(string msg, ConsoleColor forecolor = ConsoleColor.White, ConsoleColor backcolor = ConsoleColor.Black)
        {
            Console.ForegroundColor = forecolor;
            Console.BackgroundColor = backcolor;
            Console.WriteLine(msg);
            // Colors are reset to fixed white on black, not to whatever was set before the call.
            Console.ForegroundColor = ConsoleColor.White;
            Console.BackgroundColor = ConsoleColor.Black;
        }
    }
}
