/*
 * Helpers for clearing, copying and deleting folders and for reading a file's version. DeleteDir,
 * and CopyDirectory without copyAll, share one exclusion rule: an "Update" folder and the files
 * Update.exe and Update.pdb are left alone, so a clear keeps them and a copy does not carry them
 * over. DeleteDirectoryAsync runs on the thread pool and reports errors through a callback. Name
 * checks are case-sensitive, and paths are joined with a backslash.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Drarinia.Client.Common.Base
{
    public class FileHelper
    {
        /// <summary>
        /// Works on the top level only. Each subfolder other than Update is removed with its whole
        /// subtree, and every .pdb file is kept whatever its name. Example: app.exe is deleted,
        /// while app.pdb and Update.exe stay.
        /// </summary>
        public static void DeleteDir(string srcPath)
        {
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
            foreach (FileSystemInfo i in fileinfo)
            {
                if (i is DirectoryInfo)            //判断是否文件夹
                {
                    if (i.Name != "Update")
                    {
                        DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                        subdir.Delete(true);          //删除子目录和文件
                    }
                }
                else
                {
                    if (i.Name != "Update.exe" && i.Name != "Update.pdb")
                    {
                        if (Path.GetExtension(i.Name) != ".pdb")
                        {
                            File.Delete(i.FullName);      //删除指定文件
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the folder if it exists. A failure goes to log, and is thrown when
        /// throwOnError.
        /// </summary>
        public static Task DeleteDirectoryAsync(string path, bool recursive, Action<string, Exception> log, bool throwOnError)
        {
            // An exception rethrown inside the task faults the returned Task rather than the call
            // itself; a missing folder is not an error and does nothing.
            return Task.Run(() =>
            {
                try
                {
                    if (Directory.Exists(path))
                        Directory.Delete(path, recursive);
                }
                catch (Exception e)
                {
                    log?.Invoke(e.Message, e);
                    if (throwOnError)
                        throw;
                }
            });
        }

        /// <summary>
        /// The file version of a program file.
        /// </summary>
        public static string GetVersion(string filePath)
        {
            // Throws FileNotFoundException for a missing file; FileVersion can be null when the
            // file has no version resource.
            return FileVersionInfo.GetVersionInfo(filePath).FileVersion;
        }

        /// <summary>
        /// The destination root must already exist, since only subfolders are created here.
        /// Recursion passes copyAll down, so without it the Update folder and Update.exe/Update.pdb
        /// are skipped at every depth, not just the top.
        /// </summary>
        public static void CopyDirectory(string srcPath, string destPath, bool copyAll = false)
        {
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
            foreach (FileSystemInfo i in fileinfo)
            {
                if (i is DirectoryInfo)     //判断是否文件夹
                {
                    if (!copyAll)
                    {
                        if (i.Name != "Update")
                        {
                            if (!Directory.Exists(destPath + "\\" + i.Name))
                            {
                                Directory.CreateDirectory(destPath + "\\" + i.Name);   //目标目录下不存在此文件夹即创建子文件夹
                            }
                            CopyDirectory(i.FullName, destPath + "\\" + i.Name, copyAll);
                        }
                    }
                    else
                    {
                        if (!Directory.Exists(destPath + "\\" + i.Name))
                        {
                            Directory.CreateDirectory(destPath + "\\" + i.Name);   //目标目录下不存在此文件夹即创建子文件夹
                        }
                        CopyDirectory(i.FullName, destPath + "\\" + i.Name, copyAll);
                    }
                }
                else
                {
                    if (!copyAll)
                    {
                        if (i.Name != "Update.exe" && i.Name != "Update.pdb")
                        {
                            // An existing destination file with the same name is overwritten.
                            File.Copy(i.FullName, destPath + "\\" + i.Name, true);      //复制文件
                        }
                    }
                    else
                    {
                        File.Copy(i.FullName, destPath + "\\" + i.Name, true);      //复制文件
                    }
                }
            }
        }
    }
}
