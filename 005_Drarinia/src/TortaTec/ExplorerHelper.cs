/*
 * Static helpers over FileInfo, DirectoryInfo, Directory and File. IsDir classifies a path by its
 * Directory attribute. GetDirectoryChildrenItems and DeleteItem use that answer to decide whether
 * to enumerate, delete a whole tree or delete a single file. IsDir, IsOfficeFile, CreateDirectory
 * and DeleteItem wrap any failure in a new Exception whose message names the path, while
 * GetDirectoryChildrenItems returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TortaTec
{
    class ExplorerHelper
    {

        /// <summary>
        /// 判断选中的文件是否为文件夹
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static bool? IsDir(string filepath)
        {

            try
            {
                FileInfo file = new FileInfo(filepath);
                if (file == null)
                    return null;

                // A FileInfo over a folder path reads that folder's attributes, so the Directory
                // bit tells the two kinds of path apart.
                if ((file.Attributes & FileAttributes.Directory) != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The original exception survives only as message text, not as InnerException.
                throw new Exception("获取" + filepath + "的信息失败:" + ex.Message);
            }


        }

        /// <summary>
        /// 判断选中的文件是doc/xls文件
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static FolderBrowserModelType IsOfficeFile(string filepath)
        {

            try
            {
                FileInfo file = new FileInfo(filepath);
                if (file == null)
                    return FolderBrowserModelType.Other;

                if ((file.Attributes & FileAttributes.Directory) != 0)
                {
                    return FolderBrowserModelType.Directory;
                }
                else
                {
                    // Extensions are compared upper-cased, so "Report.Docx" maps to DOCX. Any
                    // other extension maps to File.
                    if (file.Extension.ToUpper() == ".DOC")
                    {
                        return FolderBrowserModelType.DOC;
                    }
                    else if (file.Extension.ToUpper() == ".DOCX")
                    {
                        return FolderBrowserModelType.DOCX;
                    }
                    else if (file.Extension.ToUpper() == ".XLS")
                    {
                        return FolderBrowserModelType.XLS;
                    }
                    else if (file.Extension.ToUpper() == ".XLSX")
                    {
                        return FolderBrowserModelType.XLSX;
                    }
                    else {
                        return FolderBrowserModelType.File;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获取" + filepath + "的信息失败:" + ex.Message);
            }


        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="directoryPath">文件夹地址</param>
        /// <param name="writeable">true代表是否如果文件夹已存在则删除并新建如果不存在，false如果不存在创建，如果存在忽略</param>
        /// <returns></returns>
        public static void CreateDirectory(string directoryPath, bool writeable)
        {

            try
            {
                // A missing folder is created. An existing folder with writeable true is deleted
                // recursively, contents included, and recreated empty. An existing folder with
                // writeable false is left alone.
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);

                }
                else
                {
                    if (writeable)
                    {
                        Directory.Delete(directoryPath, true);
                        Directory.CreateDirectory(directoryPath);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("创建文件夹" + directoryPath + "失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 获取文件夹下文件信息
        /// </summary>
        /// <param name="directoryPath">文件夹地址</param>
        /// <param name="isGetDirectoryItems">是否获取文件路径</param>
        /// <param name="isGetFileItems">是否获取文件信息</param>
        /// <param name="isGetHiddenItems">是否获取隐藏文件与文件夹</param>
        /// <returns></returns>
        public static List<FileSystemInfo> GetDirectoryChildrenItems(string directoryPath, bool isGetDirectoryItems, bool isGetFileItems, bool isGetHiddenItems)
        {
            try
            {
                List<FileSystemInfo> listInfo = new List<FileSystemInfo>();
                // Only a path that IsDir reports as a folder is enumerated; otherwise the list
                // stays empty. An exception from IsDir is caught below and becomes null.
                var value = IsDir(directoryPath);
                if (value == true)
                {
                    DirectoryInfo dir = new DirectoryInfo(directoryPath);
                    // Folders are added before files. Example: a folder holding subfolder a,
                    // hidden folder h and file x.txt gives a and x.txt for (true, true, false),
                    // and all three for (true, true, true).
                    if (isGetDirectoryItems)
                    {
                        if (isGetHiddenItems)
                        {
                            listInfo.AddRange(dir.GetDirectories());

                        }
                        else
                        {
                            foreach (DirectoryInfo item in dir.GetDirectories())
                            {
                                if ((item.Attributes & FileAttributes.Hidden) != 0)
                                {
                                    continue;
                                }
                                listInfo.Add(item);
                            }
                        }
                    }
                    if (isGetFileItems)
                    {
                        if (isGetHiddenItems)
                        {
                            listInfo.AddRange(dir.GetFiles());

                        }
                        else
                        {
                            foreach (FileInfo item in dir.GetFiles())
                            {
                                if ((item.Attributes & FileAttributes.Hidden) != 0)
                                {
                                    continue;
                                }
                                listInfo.Add(item);
                            }
                        }
                    }
                }

                return listInfo;
            }
            catch (Exception)
            {
                // The method returns null rather than throwing, so callers see null on failure and
                // an empty list for a non-folder path.
                return null;
            }
        }


        /// <summary>
        /// 删除文件或文件夹
        /// </summary>
        /// <param name="itemPath">文件路径</param>
        /// <returns></returns>
        public static void DeleteItem(string itemPath)
        {
            try
            {
                // A folder is deleted recursively with its contents, and a file with File.Delete.
                var value = IsDir(itemPath);
                if (value == true)
                {
                    Directory.Delete(itemPath, true);
                }
                else if (value == false)
                {
                    File.Delete(itemPath);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("删除" + itemPath + "失败:" + ex.Message);
            }
        }


    }
}
