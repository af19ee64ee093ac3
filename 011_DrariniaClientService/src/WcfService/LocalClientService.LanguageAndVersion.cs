using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.Helper;
using Lib.Log;
using Drarinia.Client.Common.Service;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Core.ClientService.Client;
using Drarinia.Client.EntityModels;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel.Security;
using System.Threading.Tasks;
using System.Windows;

namespace Drarinia.Client.Service.WcfService
{
    public partial class LocalClientService : ViewModelBase
    {
        #region 语言
        /// <summary>
        /// 初始化语言
        /// </summary>
        public void InitLanguage(Core.Model.LanguageType languageType)
        {
            LanguageManager.ChangeLanguage(languageType);
            CacheService.Current.LoginLanguage = languageType;
        }
        /// <summary>
        /// 是否小语种（根据语言、语言类型判定）
        /// </summary>
        /// <returns></returns>
        public bool GetLanguageType(string sourceLang, string targetLang, Core.Model.DomainType domain)
        {
            if (domain != Core.Model.DomainType.General && domain != Core.Model.DomainType.Medical)
            {
                return false;
            }
            if (sourceLang.CheckLanguageIsStandard() && targetLang.CheckLanguageIsStandard())
            {
                return false;
            }
            return true;
        }
        #endregion
        #region 定制只针对ESON
       
        /// <summary>
        /// 打开翻译好的文件
        /// </summary>
        /// <param name="filePath"></param>
        public void ToBeTranslatedFile_DoubleClick(string filePath)
        {
            ProcessHelper.RunInDesktop(filePath);
        }
        /// <summary>
        /// 查看日志
        /// </summary>
        public void ViewLogFile()
        {
            LogService.ViewLogs();
        }
        /// <summary>
        /// 语言选择窗口标题栏文字
        /// </summary>
        /// <returns></returns>
        public string GetServerLink()
        {
            string serverName = Properties.Settings.Default.ServerAddress;
            return string.Format(LanguageManager.TransLang(Core.Model.LanguageType.EN, Core.Model.LanguageType.inter_EN)("Connect to {0}"), serverName);
        }
#if ESON_FILE_TYPES
        // The ESON variant of the file-type list, over a SQLite table that nothing creates; the list
        // of LocalClientService.Menus.cs is built in its place.
        /// <summary>
        /// 设置文件类型
        /// </summary>
        public void SetFileTypeModels()
        {
            SQLiteHelper.CreateDomainColumn("FileTypeVModel", "Primary", "1", " and domain in ('0','1') ");
            SQLiteHelper.CreateDomainColumn("FileTypeVModel", "Other", "1", " and domain ='2' ");
            SQLiteHelper.CreateDomainColumn("FileTypeVModel", "Medical", "1", " and domain ='4' ");
            SQLiteHelper.CreateDomainColumn("FileTypeVModel", "Patent", "1", " and domain ='6' ");
            SQLiteHelper.CreateDomainColumn("FileTypeVModel", "FATB", "1", " and domain ='11' ");
            SQLiteHelper.CreateDomainColumn("FileTypeVModel", "SACMG", "1", " and domain ='7' ");
            List<FileTypeVModel> fileTypeVModels = new List<FileTypeVModel>(STSHelper.FindAllRecord<string, FileTypeVModel>("FileTypeVModel"));
           
            foreach (var k in fileTypeVModels)
            {
                if (k.TrgFileType != Core.Model.TranslateTemplateType.ImageType && k.TrgFileType != Core.Model.TranslateTemplateType.PdfType)
                {
                    continue;
                }
                TranslatedFileHelper.GetFileTypeForPdfOrImage(k.FileName, out Core.Model.TgtFileTypeForPdfOrImage  fileType);
                k.TgtFileTypeForPdfOrImage = fileType;
            }
            string key = "FileTypeVModels";
            STSHelper.SaveRecord(key, fileTypeVModels);
        }
        public List<FileTypeVModel> GetFileTypeModels()
        {
            string key = "FileTypeVModels";
            var ret = STSHelper.FindRecord<string, List<FileTypeVModel>>(key, (k, v) => k == key);
            if (ret==null)
            {
                SetFileTypeModels();
                ret = STSHelper.FindRecord<string, List<FileTypeVModel>>(key, (k, v) => k == key);
            }
            return ret;
        }
#endif
        /// <summary>
        /// 更新CTC
        /// </summary>
        /// <returns></returns>
        public async Task<(long, string, string)> UpdataVersion()
        {
            try
            {
                Log.Info("UpdataVersion->server version:", null);
                var result = await ClientManager.GetServerVersion(CacheService.Current.User.LanguageType,
                    CacheService.Current.User.UserName, CacheService.Current.User.Password,
                                                                    CacheService.Current.DomainType,
                                                                    CacheService.Current.User);
                Log.Info("UpdataVersion->server version:" + result.Item1, null);
                if (result.Item1 == 0)
                {
                    if (string.IsNullOrEmpty(result.Item3))
                    {
                        return (0, "", "");
                    }
                    Log.Info("UpdataVersion->server version:" + result.Item2, null);
                    string[] yearAndVersion = result.Item2.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    if (yearAndVersion.Length == 2)
                    {
                        var dir = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Drarinia", yearAndVersion[0], "UpdateDownloadFiles");
                        Log.Info("UpdataVersion->server version path:" + dir, null);
                        if (Directory.Exists(dir))
                        {
                            var files = new DirectoryInfo(dir).GetFiles();
                            foreach (var file in files)
                            {
                                var v = FileHelper.GetVersion(file.FullName);
                                if (v == yearAndVersion[1])
                                {
                                    Lib.Log.Log.Info($"UpdataVersion->Find the {v} version, Path:{file.FullName}", null);
                                    if (StaticService.AppUpdateManager.Instance.IsAllEnd())
                                    {
                                        StaticService.AppUpdateManager.Instance.RefreshProcess(100, UpdateFileResultType.Success, true, 6);
                                        ProcessHelper.RunCmdCompat($"{exePath} \"{file.FullName}\" \"{yearAndVersion[1]}\"","");
                                        ProcessHelper.Restart();
                                        return (0, "", "");
                                    }
                                }
                            }
                        }
                    }
                    return (0, "", "");
                }
                else
                {
                    return (result.Item1, result.Item2, result.Item3);
                }
            }
            catch (System.ServiceModel.CommunicationObjectFaultedException e)
            {
                return (2, "", "");
            }
            catch (Exception ex)
            {
                Log.Error("UpdataVersion", ex);
            }
            return (0, "", "");
        }
        /// <summary>
        /// 获取下一个文件的version
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetNextVersion(string sourceFileName)
        {
            try
            {
                var version = await ClientManager.GetNextVersion(Core.Model.DrariniaConstants.DRARINIAModule.TELBEZO, sourceFileName, CacheService.Current.User.UserName, CacheService.Current.User.Password);
                Log.Info("GetNextVersion->sourceFileName:" + sourceFileName + ",Version->" + version, null);
                return version;
            }
            catch (Exception ex)
            {
                Log.Error("GetNextVersion", ex);
            }
            return null;
        }
        public void CreateChatUrl(string chatAddress)
        {
            if (!chatAddress.EndsWith("/"))
            {
                chatAddress += "/";
            }
            
            Task.Run(async () =>
            {
                try
                {
                    Lib.Log.Log.Info($"CreateChatUrl->{chatAddress},{CacheService.Current.User.UserName}",null);
                    var Url = await ClientManager.CreateChatUrl(chatAddress, CacheService.Current.User.UserName, CacheService.Current.User.Password);
                    Lib.Log.Log.Info($"CreateChatUrl->{Url}",null);
                    if (Url != null)
                    {
                        OpenTransletedFile(Url, false);
                    }
                }
                catch (Exception e)
                {
                   Lib.Log.Log.Error("CreateChatUrl Error！",e);
                   MessageBase.Info(Basic.LanguageManager.Lang.StringError_ChatAddressError, null);
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// 注销
        /// </summary>
        /// <returns></returns>
        public async Task<bool> AuthenticationLogout()
        {
            try
            {
                Lib.Log.Log.Info("AuthenticationLogout", null);
                return await ClientManager.IsLogin(CacheService.Current.User.UserName, CacheService.Current.User.Password);
            }
            catch (System.ServiceModel.CommunicationObjectFaultedException e)
            {
                Log.Error("AuthenticationLogout",e);
                Drarinia.Client.Common.Base.MessageBase.CloseEmptyDialog();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("AuthenticationLogout",ex);
                Drarinia.Client.Common.Base.MessageBase.CloseEmptyDialog();
            }
            return false;
        }
        #endregion
    }
}
