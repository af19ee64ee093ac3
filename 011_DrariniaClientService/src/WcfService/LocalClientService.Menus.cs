/*
 * Builds the client's menu trees and file-type filter list, and opens files through the Windows
 * shell. SetSetMenuCom fills the submenus of an existing top-level list, finding each parent by
 * its Tag, then copies the "sys" submenu into the cache as view models. SetFileTypeModels builds
 * the filter list and stores it through STSHelper on a worker thread, and GetFileTypeModels blocks
 * until that finishes. The two notify-menu methods build tray menus for the logged-in and
 * logged-out states, with fewer items when disconnected. CreateChatUrlAsync wraps the chat URL
 * request, reporting any failure on the UI thread and returning null.
 */
using ChatUrlClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Drarinia.Client.Common.Base;
using Lib.Log;
using System.Linq;
using Drarinia.Core.Model;
using System.Diagnostics;
using Drarinia.Client.EntityModels.Menu;
using Drarinia.Client.Basic;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;

namespace Drarinia.Client.Service.WcfService
{
    public partial class LocalClientService : Common.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Precondition: main must hold items tagged "uilang", "account", "sys" and "doublelang",
        /// and every item scanned before a match needs a non-null Tag. A missing parent makes
        /// FirstOrDefault return null, and setting Items on it throws NullReferenceException.
        /// </summary>
        private void SetSetMenuCom(List<MenuInfo> main)
        {
            MenuInfo logoutMenu = new MenuInfo() { Tag = "logout", Header = LanguageManager.Lang.StringMenu_Logout };
            MenuInfo aboutMenu = new MenuInfo() { Tag = "about", Header = LanguageManager.Lang.StringMenu_About };
            MenuInfo translateReportMenu = new MenuInfo() { Header = LanguageManager.Lang.StringMenu_TranslateReport, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/translatereport.png", Tag = "translatereport" };
            MenuInfo changePasswordMenu = new MenuInfo() { Header = LanguageManager.Lang.StringMenu_ModifyPassword, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/changepw.png", Tag = "changepw" };
            MenuInfo restartMenu = new MenuInfo() { Header = "Restart Client", Tag = "restart" };
            MenuInfo settingsMenu = new MenuInfo() { Header = LanguageManager.Lang.StringMenu_Settings, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/set.png", Tag = "set" };
            MenuInfo closeDoubleLangMenu = new MenuInfo() { Header = LanguageManager.Lang.StringMenu_CloseDoubleLang, Tag = "closedl" };
            MenuInfo sourceBeforeMenu = new MenuInfo() { Header = LanguageManager.Lang.StringMenu_DoubleLangSourceBefore, Tag = "beforedl" };
            MenuInfo targetBeforeMenu = new MenuInfo() { Header = LanguageManager.Lang.StringMenu_DoubleLangTargetBefore, Tag = "afterdl" };
            MenuInfo chineseMenu = new MenuInfo() { Header = string.Format("{0}", LanguageManager.Lang.StringFlags_ZS), Tag = "zh-CN" };
            // When the region is KR, the language headers keep only their localized names. In any
            // other region, the parenthesized literal is added to each header.
            chineseMenu.Header += CountryBase.CountryRegion == CountryRegion.KR ? "" : "(简体中文)";
            MenuInfo koreanMenu = new MenuInfo() { Header = string.Format("{0}", LanguageManager.Lang.StringFlags_KO), Tag = "ko-KR" };
            koreanMenu.Header += CountryBase.CountryRegion == CountryRegion.KR ? "" : "(한국어)";
            MenuInfo englishMenu = new MenuInfo() { Header = string.Format("{0}", LanguageManager.Lang.StringFlags_EN), Tag = "en-US" };
            englishMenu.Header += CountryBase.CountryRegion == CountryRegion.KR ? "" : "(English)";
            // The CN region lists Chinese first. Every other region, KR included, lists Korean,
            // then English, then Chinese.
            if (CountryBase.CountryRegion == CountryRegion.CN)
            {
                main.FirstOrDefault(T => T.Tag.ToString() == "uilang").Items = new List<MenuInfo> { chineseMenu, koreanMenu, englishMenu };
            }
            else
            {
                main.FirstOrDefault(T => T.Tag.ToString() == "uilang").Items = new List<MenuInfo> { koreanMenu, englishMenu, chineseMenu };
            }
            main.FirstOrDefault(T => T.Tag.ToString() == "account").Items = new List<MenuInfo> { logoutMenu, aboutMenu };
            main.FirstOrDefault(T => T.Tag.ToString() == "sys").Items = new List<MenuInfo> { settingsMenu, changePasswordMenu };
            main.FirstOrDefault(T => T.Tag.ToString() == "doublelang").Items = new List<MenuInfo> { closeDoubleLangMenu, sourceBeforeMenu, targetBeforeMenu };
            // This must run after the "sys" submenu is assigned above, because it reads that
            // submenu back. Only the settings and change-password entries reach the cache, each
            // mapped to a view model.
            CacheService.Current.Menus.AddRange(main.FirstOrDefault(T => T.Tag.ToString() == "sys").Items.Select(T => MenuInfoMapper.MapEntityToVModel(T)).ToList());
        }
        /// <summary>
        /// With selectedFile true, Explorer opens the containing folder with the file highlighted
        /// through its "/select," argument. Otherwise the path goes straight to Process.Start,
        /// which launches it with its associated program.
        /// </summary>
        public static void OpenTransletedFile(string fileName, bool selectedFile = false)
        {
            if (selectedFile)
            {
                Process.Start("explorer.exe", "/select," + fileName);
            }
            else
            {
                Process.Start(fileName);
            }
        }
        public Task<List<FileTypeVModel>> SetFileTypeModels()
        {
            // The first entry is "All": it is checked by default and has no FileType. The other
            // seven each pair an icon with one FileType value.
            var models = new List<FileTypeVModel>
            {
               new FileTypeVModel { Name=LanguageManager.Lang.StringCode_All, IsChecked=true},
               new FileTypeVModel { ImgPath="/Drarinia.Client.Common;component/Images/Common/word.png",Name="Word",FileType=FileType.Word},
               new FileTypeVModel { ImgPath="/Drarinia.Client.Common;component/Images/Common/pdf.png",Name="Pdf",FileType=FileType.Pdf },
               new FileTypeVModel { ImgPath="/Drarinia.Client.Common;component/Images/Common/excel.png",Name="Excel",FileType=FileType.Excel },
               new FileTypeVModel { ImgPath="/Drarinia.Client.Common;component/Images/Common/ppt.png",Name="PPT",FileType=FileType.PowerPoint },
               new FileTypeVModel { ImgPath="/Drarinia.Client.Common;component/Images/Common/txt.png",Name="Txt",FileType=FileType.Txt },
               new FileTypeVModel { ImgPath="/Drarinia.Client.Common;component/Images/Common/odt.png",Name="ODT",FileType=FileType.OpenDocument },
               new FileTypeVModel { ImgPath="/Drarinia.Client.Common;component/Images/Common/image.png",Name="Image",FileType=FileType.Image }
            };
            // The list always has eight entries, so neither lookup returns null. The "All" entry
            // gets "Left" and the Image entry gets "Right".
            models.FirstOrDefault().Tag = "Left";
            models.LastOrDefault().Tag = "Right";
            // The list is built on the calling thread, and only the STSHelper.SetRow call moves to
            // the thread pool. The task's result is the same list instance that was stored.
            return Task.Run(() =>
            {
                STSHelper.SetRow("FileTypeVModels", "FileTypeVModels", models);
                return models;
            });
        }
        public List<FileTypeVModel> GetFileTypeModels()
        {
            // This blocks the caller on .Result until SetRow has run. An exception from SetRow
            // comes out wrapped in an AggregateException.
            return SetFileTypeModels().Result;
        }

        /// <summary>
        /// Tags ending in "1" set these items apart from the logged-out "0" items. No ActionCommand
        /// is set on them here. When disconnected, the menu has only the exit item, and set1 and
        /// changepw1 go unused.
        /// </summary>
        public List<MenuInfoVModel> GetLginedNotifyMenus(bool isdiconnected = false)
        {
            var myMenuNotifyCollection = new List<MenuInfoVModel>();
            MenuInfoVModel exit1 = new MenuInfoVModel { Tag = "exit1", Header = LanguageManager.Lang.StringMenu_Exit, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/exit.png" };
            MenuInfoVModel show1 = new MenuInfoVModel { Tag = "show1", Header = LanguageManager.Lang.StringMenu_ShowFloatMenu, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/icon_xs.png" };
            MenuInfoVModel sys1 = new MenuInfoVModel { Tag = "sys1", Header = LanguageManager.Lang.StringMenu_System, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/icon_sys.png" };
            MenuInfoVModel changepw1 = new MenuInfoVModel { Tag = "changepw1", Header = LanguageManager.Lang.StringMenu_ModifyPassword, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/changepw.png" };
            MenuInfoVModel set1 = new MenuInfoVModel { Tag = "set1", Header = LanguageManager.Lang.StringMenu_Settings, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/set.png" };
            if (!isdiconnected)
            {
                // The settings and change-password items appear only as children of the System
                // item, not at the top level.
                sys1.Items = new System.Collections.ObjectModel.ObservableCollection<MenuInfoVModel> { set1, changepw1 };
                myMenuNotifyCollection.Add(show1);
                myMenuNotifyCollection.Add(sys1);
            }
            myMenuNotifyCollection.Add(exit1);
            return myMenuNotifyCollection;
        }
        /// <summary>
        /// When disconnected, the list holds only exit0. Otherwise it is show0 followed by exit0.
        /// </summary>
        public List<MenuInfoVModel> GetUnLoginNotifyMenus(bool disconnected = false)
        {
            var myMenuNotifyCollection = new List<MenuInfoVModel>();
            MenuInfoVModel exit0 = new MenuInfoVModel { Tag = "exit0", Header = LanguageManager.Lang.StringMenu_Exit, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/exit.png" };
            MenuInfoVModel show0 = new MenuInfoVModel { Tag = "show0", Header = LanguageManager.Lang.StringMenu_ShowLogin, ImgUrl = "/Drarinia.Client.Common;component/Images/Menu/icon_xs.png" };
            exit0.ActionCommand = new Common.ViewModel.RelayCommand(obj =>
            {
                // Exiting here only raises the "DisposeNotify" message with an empty payload.
                // Whatever handles that message does the actual teardown.
                MessageBase.Notify("DisposeNotify", "");
            });
            show0.ActionCommand = new Common.ViewModel.RelayCommand(obj =>
            {
                // The window changes only when it is minimized, and then it is maximized rather
                // than restored to its earlier size. A window that is normal or already maximized
                // is left as it is.
                if (System.Windows.Application.Current.MainWindow.WindowState == System.Windows.WindowState.Minimized)
                {
                    System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
                }
            });
            if (!disconnected)
            {
                myMenuNotifyCollection.Add(show0);
            }
            myMenuNotifyCollection.Add(exit0);
            return myMenuNotifyCollection;
        }
        /// <summary>
        /// Any exception is swallowed and null is returned, so callers must check for null before
        /// using the URL.
        /// </summary>
        internal static async Task<string> CreateChatUrlAsync(WebAppClient WebAppClient)
        {
            try
            {
                var ret = await WebAppClient.CreateChatUrlAsync();
                return ret;
            }
            catch (Exception Ex)
            {
                // The continuation after the await may not run on the UI thread, so the message
                // box and the log call are marshalled through the dispatcher. Invoke is
                // synchronous, so null is returned only after that delegate finishes.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBase.Info(LanguageManager.Lang.StringError_ChatAddressError + "\r\n" + Ex.Message);
                    Log.Error(LanguageManager.Lang.StringError_ChatAddressError, Ex);
                }));
                return null;
            }
        }
    }
}
