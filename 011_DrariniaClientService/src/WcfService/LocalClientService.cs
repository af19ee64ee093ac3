/*
 * Provides local client services through one view model: update hooks, an alarm sound, a registry
 * of running TELBEZO processes and colour-palette management. Update checks go through static
 * delegates that the host registers with SetCheckUpdate and SetExcuteUpdateAction before calling
 * CheckUpdate or ExcuteUpdate. Process bookkeeping and custom palettes are stored through
 * STSHelper tables. SaveProcessInfo writes a per-process record that HandleCloseCTCS later reads
 * back to find and kill other instances. Palettes come either from compiled XAML resource
 * dictionaries or from the "CustomThemeColor" table, keyed by "{userName}_{themeName}". Most
 * methods read the current user, theme and domain from the shared CacheService.Current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Resources;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;
using Drarinia.Client.Service.StaticService;
using Drarinia.Core.Model;

namespace Drarinia.Client.Service.WcfService
{
    public partial class LocalClientService : ViewModelBase
    {
        /// <summary>
        /// Per-theme name lists built once by InitFirstThemeColors during construction, under the
        /// keys "Normal", "Sketch" and "Common".
        /// </summary>
        Dictionary<string, List<string>> ThemeColors = new Dictionary<string, List<string>>();

        public LocalClientService()
        {
            InitFirstThemeColors();
        }

        /// <summary>
        /// Static, so one delegate is shared by every instance and serves the whole application.
        /// </summary>
        static Func<Task<bool>> CheckUpdateAction
        {
            get;
            set;
        }
        static Action ExcuteUpdateAction
        {
            get;
            set;
        }

        public static void SetCheckUpdate(Func<Task<bool>> _CheckUpdateAction)
        {
            CheckUpdateAction = _CheckUpdateAction;
        }
        public static void SetExcuteUpdateAction(Action _ExcuteUpdateAction)
        {
            ExcuteUpdateAction = _ExcuteUpdateAction;
        }
        /// <summary>
        /// Requires SetCheckUpdate to have been called first, because the stored delegate is
        /// invoked and awaited directly.
        /// </summary>
        public async static Task<bool> CheckUpdate()
        {
            bool needUpdate = await CheckUpdateAction();
            return needUpdate;
        }

        /// <summary>
        /// Does nothing when no update action has been registered.
        /// </summary>
        public static void ExcuteUpdate()
        {
            if (ExcuteUpdateAction != null)
            {
                ExcuteUpdateAction();
            }
        }

        /// <summary>
        /// Returns an anonymous object whose property names and default values describe the shape
        /// of the user's extended info: an empty UePassword and MultiLevelGrp set to false.
        /// </summary>
        public object GetUserExtendInfoDefine()
        {
            return new { UePassword = "", MultiLevelGrp = false };
        }

        /// <summary>
        /// 播放报警声音
        /// </summary>
        public void PlaySound()
        {
            try
            {
                // Loads the wave file embedded in the Drarinia.Client.Common assembly.
                // SoundPlayer.Play plays it without blocking the caller. If the resource cannot be
                // found or played, the failure lands in the catch and is only logged.
                Uri uri = new Uri(@"/Drarinia.Client.Common;component/Files/sound.wav", UriKind.RelativeOrAbsolute);
                StreamResourceInfo streamInfo = System.Windows.Application.GetResourceStream(uri);
                System.Media.SoundPlayer sp = new System.Media.SoundPlayer(streamInfo.Stream);
                sp.Play();
            }
            catch (Exception e)
            {
                Lib.Log.Log.Error(e.Message, e);
            }
        }
        #region 颜色相关

        /// <summary>
        /// Each derived list starts with the eight Default names and appends its own colours.
        /// "Normal" therefore gets 8 + 6 = 14 names, "Sketch" gets 8 + 1 = 9, and "Common" gets the
        /// eight Default names alone.
        /// </summary>
        private void InitFirstThemeColors()
        {
            List<string> Default = new List<string>
            {
                "Normal",
                "BiologicalMedicine",
                "Financial",
                "InternationalProject",
                "LegalContract",
                "Patent",
                "Ug",
                "Bo",
            };
            List<string> Normal = new List<string>
            {
                "Purple",
                "Black",
                "Blue",
                "Green",
                "Red",
                "Orange",
            };
            List<string> Sketch = new List<string> { "SteelBlue" };

            List<string> NormalTemp = new List<string>();
            List<string> SketchTemp = new List<string>();

            NormalTemp.AddRange(Default);
            NormalTemp.AddRange(Normal);
            SketchTemp.AddRange(Default);
            SketchTemp.AddRange(Sketch);

            AddToThemeColors("Normal", NormalTemp, ThemeColors);
            AddToThemeColors("Sketch", SketchTemp, ThemeColors);
            AddToThemeColors("Common", Default, ThemeColors);
        }

        /// <summary>
        /// 关闭CTCS
        /// </summary>
        public string HandleCloseCTCS()
        {
            // Each tuple's Item1 is the path of a per-process database created by SaveProcessInfo
            // for this domain path.
            var dbnames = STSHelper.GetProcessDBNames(CacheService.Current.DomainPathUnique);
            Lib.Log.Log.Info("-------------- ------------------------------");
            var currentID = System.Diagnostics.Process.GetCurrentProcess().Id;
            Lib.Log.Log.Info("DisposeNotify->Will Exit! Process ID->" + currentID);
            Lib.Log.Log.Info("DisposeNotify->notifyIcon Disposed! Process ID->" + currentID + "," + CacheService.Current.DomainType.ToString());
            // This process list and its IDs are only logged, for diagnostics. The decision about
            // what to kill comes from the stored database records below.
            var processes = System.Diagnostics.Process.GetProcessesByName("TELBEZO");
            Lib.Log.Log.Info("DisposeNotify CheckTwice Exists！Count->" + processes.Length);
            string ss = string.Join(",", processes.Select(T => T.Id.ToString()));
            Lib.Log.Log.Info("DisposeNotify CheckTwice Exists！IDS->" + ss);
            var currentdbpath = "";
            if (dbnames.Count() != 0)
            {
                // For each database, the first stored ProcessInfo identifies its owner process.
                // Another live TELBEZO process is killed and its database deleted, while a match
                // on this process's own ID records the path to return. A process with that ID
                // under another name is left alone, and its database is kept.
                dbnames.ToList().ForEach(t =>
                {
                    try
                    {
                        // Throws IndexOutOfRangeException if the table is empty, and
                        // GetProcessById throws ArgumentException if that ID is no longer running.
                        // In both cases the catch treats the database as stale and deletes it.
                        var ID = GetAllTELBEZOProcessInfos(t.Item1)[0].ID;
                        var process = System.Diagnostics.Process.GetProcessById(ID);
                        if (process.ProcessName == "TELBEZO" && process.Id != currentID)
                        {
                            Lib.Log.Log.Info("Killed Other TELBEZO! Process ID->" + process.Id + "," + CacheService.Current.DomainType.ToString());
                            process.Kill();
                            STSHelper.DeleteDomainDB(t.Item1);
                        }
                        if (process.Id == currentID)
                        {
                            currentdbpath = t.Item1;
                        }
                    }
                    catch (Exception ee)
                    {
                        STSHelper.DeleteDomainDB(t.Item1);
                    }
                });
            }
            Lib.Log.Log.Info("--------------------------------------------");
            // Returns the current process's own database path, or "" when none of the records
            // carries this process's ID.
            return currentdbpath;
        }

        public void SaveProcessInfo()
        {
            // The name combines the domain type and this process ID; for example, domain type X
            // with process 4120 gives "X_4120". SetNewString turns it into the database path. The
            // row is keyed by the process ID, and that record is the one HandleCloseCTCS reads
            // back as element [0].
            var dbPath = STSHelper.SetNewString(string.Format("{0}_{1}", CacheService.Current.DomainType.ToString(), System.Diagnostics.Process.GetCurrentProcess().Id), CacheService.Current.DomainType, CacheService.Current.DomainPathUnique);
            STSHelper.SetRowByNewDB(dbPath, "TELBEZOProcessInfos",
                System.Diagnostics.Process.GetCurrentProcess().Id,
                new Drarinia.Client.EntityModels.Login.ProcessInfo()
                {
                    DominType = CacheService.Current.DomainType.ToString(),
                    ExtendInfo = null,
                    ID = System.Diagnostics.Process.GetCurrentProcess().Id
                });
        }

        /// <summary>
        /// Returns every ProcessInfo row from the "TELBEZOProcessInfos" table of the given
        /// database.
        /// </summary>
        public Drarinia.Client.EntityModels.Login.ProcessInfo[] GetAllTELBEZOProcessInfos(string DBPath)
        {
            Drarinia.Client.EntityModels.Login.ProcessInfo[] processInfos = STSHelper.FindAllRecordsByNewDB<int, Drarinia.Client.EntityModels.Login.ProcessInfo>(DBPath, "TELBEZOProcessInfos").ToArray();
            return processInfos;
        }

        /// <summary>
        /// Builds the plain "{DomainType}_{processId}" name and passes it straight to the delete
        /// call, without routing it through SetNewString as SaveProcessInfo does.
        /// </summary>
        public void DeleteProcessInfo(int id)
        {
            var dbPath = string.Format("{0}_{1}", CacheService.Current.DomainType.ToString(), System.Diagnostics.Process.GetCurrentProcess().Id);
            STSHelper.DeleteRowByNewDB<int, Drarinia.Client.EntityModels.Login.ProcessInfo>(dbPath, "TELBEZOProcessInfos", id);
        }

        /// <summary>
        /// Removes the rows of "TELBEZOProcessInfos" that satisfy the predicate, using the default
        /// store rather than a named database.
        /// </summary>
        public void DeleteProcessInfo(Func<int, Drarinia.Client.EntityModels.Login.ProcessInfo, bool> pred)
        {
            STSHelper.DeleteRows("TELBEZOProcessInfos", pred);
        }

        /// <summary>
        /// Serialises the brushes to JSON and overwrites any existing file, since append is false.
        /// Any I/O or serialisation error is logged and reported as false.
        /// </summary>
        public bool BuildTelbezoColorFile(string fileName, List<BrushModel> brushes)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(fileName, false))
                {
                    string jsonStr = JsonHelper.SerializeObject(brushes);
                    writer.Write(jsonStr);
                }
            }
            catch (Exception e)
            {
                Lib.Log.Log.Error(e.Message, e);
                return false;
            }
            return true;
        }

        public List<BrushModel> LoadTelbezoColorFile(string fileName)
        {
            string strFile = fileName;
            // The read happens outside the try, so a missing or unreadable file throws to the
            // caller. Only a JSON parse failure is logged and turned into null.
            string jsonStr = File.ReadAllText(strFile);
            try
            {
                List<BrushModel> brush = JsonHelper.DeserializeJsonToList<BrushModel>(jsonStr);
                return brush;
            }
            catch (Exception e)
            {
                Lib.Log.Log.Error(e.Message, e);
                return null;
            }
        }

        public List<BrushModel> GetCurrentXamlBrushes(string themeName, string colorName)
        {
            // For example, themeName "Normal" with colorName "Blue" loads
            // .../PallettedColors/Normal/Blue.xaml from the Controls assembly. Every key is cast
            // to string, and each Value is the resource's ToString text.
            ResourceDictionary currenColorDict = Application.LoadComponent(new Uri($@"/Drarinia.Client.Controls;component/Themes/PallettedColors/{themeName}/{colorName}.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            List<BrushModel> brushes = currenColorDict.Keys.Cast<string>().Select(T => new BrushModel { Name = T, Value = currenColorDict[T].ToString() }).ToList();
            return brushes;
        }

        public void SaveTmpBrushes(List<BrushModel> brushes)
        {
            // Keeps the list on the shared cache, where other code can read the unsaved brushes.
            CacheService.Current.TmpBrushes = brushes;
        }

        /// <summary>
        /// 获取自定义颜色集合
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="themeName"></param>
        /// <param name="colorName"></param>
        /// <returns></returns>
        public List<BrushModel> GetCustomBrushes(string userName, string themeName, string colorName)
        {
            // Matches only the record whose key is "{userName}_{themeName}", for example
            // "admin_Normal", and which already contains colorName. The indexer below therefore
            // cannot miss. When nothing matches, the method returns null.
            Dictionary<string, List<BrushModel>> palette = STSHelper.FindRecord<string, Dictionary<string, List<BrushModel>>>("CustomThemeColor",
                (key, record) => ((record.Keys.Any(re => re == $"{ colorName}")) && key == $"{ userName}_{themeName}"));
            if (palette == null)
            {
                palette = STSHelper.FindRecord<string, Dictionary<string, List<BrushModel>>>("CustomThemeColor",
                    (key, record) => (true));
                return null;
            }
            return palette[$"{ colorName}"];
        }

        public List<BrushModel> GetCustomBrushesByNewDB(string dataBase, string userName, string themeName, string colorName)
        {
            // Works the same way as GetCustomBrushes but searches the named database given by
            // dataBase instead of the default store.
            Dictionary<string, List<BrushModel>> palette = STSHelper.FindRecordByNewDB<string, Dictionary<string, List<BrushModel>>>(dataBase, "CustomThemeColor",
                (key, record) => ((record.Keys.Any(re => re == $"{ colorName}")) && key == $"{ userName}_{themeName}"));
            if (palette == null)
            {
                palette = STSHelper.FindRecordByNewDB<string, Dictionary<string, List<BrushModel>>>(dataBase, "CustomThemeColor",
                    (key, record) => (true));
                return null;
            }
            return palette[$"{ colorName}"];
        }

        /// <summary>
        /// 获取自定义颜色名称集合
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="themeName"></param>
        /// <returns></returns>
        public List<string> GetCustomColorNamesToString(string userName, string themeName)
        {
            IEnumerable<Dictionary<string, List<BrushModel>>> pallette1 = STSHelper.FindAllRecords<string, Dictionary<string, List<BrushModel>>>("CustomThemeColor",
                (key, record) => (true));
            // Selects the records stored under "{userName}_{themeName}" and flattens their
            // dictionary keys into the returned list of custom colour names.
            IEnumerable<Dictionary<string, List<BrushModel>>> pallette = STSHelper.FindAllRecords<string, Dictionary<string, List<BrushModel>>>("CustomThemeColor",
                (key, record) =>
                {
                    var currentColorName = CacheService.Current.ColorName == null ? "" : CacheService.Current.ColorName;
                    return key == $"{ userName}_{themeName }";
                });

            if (pallette == null)
            {
                return null;
            }
            List<string> lists = pallette1.SelectMany(T => (T.Keys)).ToList();
            var removes = pallette.SelectMany(T => (T.Keys));
            var resLists = removes.Select(T => T);
            return resLists.ToList();
        }

        /// <summary>
        /// 显示窗体打开颜色文件
        /// </summary>
        /// <returns></returns>
        public (bool?, string) ShowOpenColorFileDirectory()
        {
            // ShowDialog returns true only when the user confirms a file. The tuple passes that
            // result on with the chosen path so the caller can tell a cancel from a selection.
            Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog();
            openDialog.Filter = "(ctc文件) | *.telbezo;";
            var res = openDialog.ShowDialog();
            return (res, openDialog.FileName);
        }

        /// <summary>
        /// 当前用户添加色彩文件
        /// </summary>
        /// <param name="fileName"></param>
        public bool AddColorFileToCurrentUser(string fileName)
        {
            try
            {
                // The colour name is the file name without its extension. If that name already
                // exists for the current user and theme, "(1)" is appended once: "Ocean" becomes
                // "Ocean(1)". An existing "Ocean(1)" would then be replaced, because
                // SetCustomColors overwrites an entry with the same name.
                string colorName = Path.GetFileNameWithoutExtension(fileName);
                if (GetCustomColorNamesToString(CacheService.Current.User.UserName, CacheService.Current.ThemeName).Any(T => T == colorName))
                {
                    colorName += "(1)";
                }
                // Expects one "name,value" pair per line, not the JSON that BuildTelbezoColorFile
                // writes. A line without a comma throws IndexOutOfRangeException, and the catch
                // then returns false.
                List<string> baseStrs = File.ReadLines(fileName).ToList();
                var brushes = baseStrs.Select(T =>
                {
                    BrushModel bm = new BrushModel();
                    bm.Name = T.Split(',')[0];
                    bm.Value = T.Split(',')[1];
                    return bm;
                }).ToList();
                // The returned task is not awaited. The method returns true once the save has
                // started, and failures inside that task do not reach this catch.
                SetCustomColors(CacheService.Current.User.UserName, CacheService.Current.ThemeName, colorName, brushes);
            }
            catch (Exception e)
            {
                Lib.Log.Log.Error(e.Message, e);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 导出颜色文件
        /// </summary>
        public void ExportColorFile()
        {
            using (StreamWriter writer = new StreamWriter(@"F:\YK250.telbezo", false))
            {
                writer.Write($@"" +
                    $@"{Environment.NewLine}");
            }
        }

        /// <summary>
        /// 删除颜色方案
        /// </summary>
        public bool DeleteColorBrushes(string userName, string themeName, string colorName)
        {
            // Looks up the user's custom palettes for the theme and picks one of three paths. An
            // empty or missing record, or one that lacks colorName, goes straight to
            // DeleteThemeColor. A record that holds colorName has that entry removed and is
            // written back, then DeleteThemeColor runs with isdelete false. The result is always
            // true, whatever those calls return.
            var palette = STSHelper.FindRecord<string, Dictionary<string, List<BrushModel>>>("CustomThemeColor",
                (key, record) => ((key == $"{ userName}_{themeName}")));
            if (palette != null)
            {
                if (palette.Count == 0)
                {
                    bool res = DeleteThemeColor(userName, colorName);
                }
                else if (palette.Keys.Any(T => T == colorName))
                {
                    palette.Remove(colorName);
                    STSHelper.AddRow("CustomThemeColor", new KeyValuePair<string, Dictionary<string, List<BrushModel>>>($@"{userName}_{themeName}", palette));
                    // With isdelete false, the theme selection is not pruned; only the first
                    // remaining palette of the style is re-marked as checked.
                    DeleteThemeColor(userName, colorName, false);
                }
                else
                {
                    bool res = DeleteThemeColor(userName, colorName);
                }
            }
            else
            {
                bool res = DeleteThemeColor(userName, colorName);
            }

            return true;
        }

        /// <summary>
        /// 删除客户端配色
        /// </summary>
        /// <param name="colorName"></param>
        public bool DeleteThemeColor(string userName, string colorName, bool isdelete = true)
        {
            // Persists the rebuilt selection under the user's name in "ThemeColors" and returns
            // true. It returns false when HandleDelThemeColor found nothing to change.
            var dict = HandleDelThemeColor(userName, colorName, isdelete);
            if (dict != null)
            {
                STSHelper.AddRow("ThemeColors", new KeyValuePair<string, Dictionary<DomainType, List<StyleToColor>>>(userName, dict));
                return true;
            }
            return false;
        }

        private Dictionary<DomainType, List<StyleToColor>> HandleDelThemeColor(string userName, string colorName, bool isdelete = true)
        {
            // Gets the user's current theme name and style-to-colour list for the current domain.
            // The list is mapped to entities so it can be edited and saved.
            string themeName = GetCurrentThemeName(userName, CacheService.Current.DomainType);
            List<StyleToColor> List = GetCurrentThemeColors(userName, CacheService.Current.DomainType).Select(T => ExtendStyleToColorMapper.MapVmodelToEntity(T)).ToList();
            if (List.Any(T => T.StyleName == themeName))
            {
                // The first style whose StyleName equals the current theme name owns the palette
                // list that is edited below.
                List<PaletteModel> colorNames = List.First(T => T.StyleName == themeName).ColorNames;
                if (isdelete)
                {
                    //不是初始化界面
                    if (colorNames.Any(T => T.Name == colorName))
                    {
                        // Removes the first palette with that name, then marks the first remaining
                        // palette as checked. If the removed palette was the only one, First
                        // throws InvalidOperationException.
                        colorNames.Remove(colorNames.First(T => T.Name == colorName));
                        colorNames.First().IsChecked = true;

                        // The returned dictionary holds only the current domain type's list.
                        Dictionary<DomainType, List<StyleToColor>> str = new Dictionary<DomainType, List<StyleToColor>>();
                        str.Add(CacheService.Current.DomainType, List);
                        return str;
                    }
                }
                else
                {
                    //是初始化界面
                    colorNames.First().IsChecked = true;

                    Dictionary<DomainType, List<StyleToColor>> str = new Dictionary<DomainType, List<StyleToColor>>();
                    str.Add(CacheService.Current.DomainType, List);

                    return str;
                }
            }
            // Reached when no style matches the theme, or, with isdelete true, when colorName is
            // not in its palettes.
            return null;
        }

        /// <summary>
        /// 设置自定义颜色
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="themeName"></param>
        /// <param name="colorName"></param>
        /// <param name="brushes"></param>
        /// <returns></returns>
        public Task<bool> SetCustomColors(string userName, string themeName, string colorName, List<BrushModel> brushes)
        {
            // Runs on a thread-pool thread. The record for "{userName}_{themeName}" is loaded, and
            // colorName's brushes are replaced or added, or a new one-entry dictionary is created.
            // The whole dictionary is then written back under that key. For example, a record
            // "admin_Normal" holding {"Blue"} becomes {"Blue", "Ocean"} after saving "Ocean".
            return Task.Run(() =>
            {
                Dictionary<string, List<BrushModel>> palette = new Dictionary<string, List<BrushModel>>();
                var recordPalette = STSHelper.FindRecord<string, Dictionary<string, List<BrushModel>>>("CustomThemeColor",
                    (key, record) => (key == $"{ userName}_{themeName}"));
                if (recordPalette != null)
                {
                    //判断是否存在名称相同的颜色
                    if (recordPalette.Keys.Any(T => T == colorName))
                    {
                        recordPalette[colorName] = brushes;
                    }
                    else
                    {
                        recordPalette.Add($"{ colorName}", brushes);
                    }
                    palette = recordPalette;
                }
                else
                {
                    palette.Add($"{ colorName}", brushes);
                }
                STSHelper.AddRow("CustomThemeColor", new KeyValuePair<string, Dictionary<string, List<BrushModel>>>($@"{userName}_{themeName}", palette));
                return true;
            });
        }

        /// <summary>
        /// 获取当前颜色的笔刷键值和颜色值
        /// </summary>
        /// <param name="colorName"></param>
        /// <returns></returns>
        public List<(string key, string value)> GetColorBrushes(string themeName, string colorName)
        {
            // Each resource is cast to SolidColorBrush, so a non-solid brush yields null and
            // throws here. Color.ToString gives "#AARRGGBB" text; opaque red, for example, becomes
            // "#FFFF0000".
            string path = $@"Drarinia.Client.Controls;component/Themes/PallettedColors/{themeName}/{colorName}.xaml";
            var langRd = Application.LoadComponent(new Uri(path, UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            var brushes = langRd.Keys.Cast<string>().Select(key => (key, (langRd[key] as SolidColorBrush).Color.ToString())).ToList(); //取得单个笔刷名称和颜色
            return brushes;
        }
        #endregion
    }
}
