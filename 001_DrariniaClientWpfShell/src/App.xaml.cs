/*
 * Starts the WPF client. OnStartup reads app settings and command-line arguments into
 * CacheService.Current (domain type, region, debug and preview flags), sets up logging and allows
 * one running instance per domain type through a named mutex. It then either checks for an update
 * or goes straight to Init, which runs the Prism bootstrapper. A thread-pool task opens the server
 * connection and reports back through ClientServerAction, which exits or sends
 * ClientServerFinished. ClientManager connection events and dispatcher exceptions become user
 * messages and state changes, sharing the static flags AccountLoginedOnOtherPlace and
 * isDisconnected.
 */
using AutoMapper;
using Drarinia.Client.Basic;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Service.StaticService;
using Drarinia.Client.Service.WcfService;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.Model;
using Lib.Log;
using Lib.Update.Client;
using Lierda.WPFHelper;
using Prism.Events;
using Prism.Unity;
using STSdb4.WaterfallTree;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Drarinia.Client.Wpf.Shell
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Assigned by CheckClientServer before the connection task starts, then called by
        /// InitServer with the outcome: true on success, false when Init or Connect throws. It must
        /// be set first, or InitServer would call a null delegate.
        /// </summary>
        public Action<bool> ClientServerAction { get; set; }
        /// <summary>
        /// Holds the command-line arguments when any are given; GetSatrtArg replaces the two-slot
        /// default with e.Args.
        /// </summary>
        private string[] startArg = new string[2];
        /// <summary>
        /// Used as the Documents subfolder name, as the process name counted in CheckTwice and as
        /// the temp folder name handed to ClientManager.Init.
        /// </summary>
        private static string ProjectName => "TELBEZO";
        /// <summary>
        /// Set when the server reports a sign-in elsewhere or a UserNotLoginedException fault
        /// arrives. While it is true, ClientManager_DisConnected skips the NetDisConnected notice;
        /// DisConnected clears it again on the UI thread.
        /// </summary>
        private static bool AccountLoginedOnOtherPlace = false;
        private bool isConfigToVersion = false;
        /// <summary>
        /// InitStartArgS replaces this with the domain type name, so the single-instance mutex is
        /// per domain type and clients of different domain types can run side by side.
        /// </summary>
        private static string MutexName = "Normal";
        /// <summary>
        /// Static so the mutex stays referenced, and owned, for the life of the process; a later
        /// instance that opens the same name sees createNew as false.
        /// </summary>
        private static Mutex mutex;
        private bool noServer;
        private bool noUpdate;
        private bool isDebugShortCut;
        private bool isCheckTwice;
        private bool isInitLog;
        /// <summary>
        /// Set by DisConnected and cleared on reconnection. While it is true, HandleException's
        /// last fallback shows nothing for exception types it does not otherwise handle.
        /// </summary>
        private static bool isDisconnected = false;
        private LierdaCracker cracker;

        /// <summary>
        /// Sets the run-mode switches that Run and InitStartArg read; OnStartup calls it after
        /// InitDefineArg.
        /// </summary>
        private void InitKeyVarsFirst()
        {
            isCheckTwice = true;
            isInitLog = true;
            isDebugShortCut = false;
            isConfigToVersion = false;
            if (isDebugShortCut)
            {
                startArg = new string[] { "pa", "debug" };
            }
            noServer = false;
            // A missing NeedUpdate key reads as false through GetConfig, so noUpdate becomes true
            // and the update check is skipped. A value other than true or false makes bool.Parse
            // throw during startup.
            noUpdate = !GetConfig<bool>("NeedUpdate");
        }

        /// <summary>
        /// The steps must run in this order: domain type and region first, then the switches, then
        /// the arguments (InitStartArgS derives MutexName from the domain type), then logging and
        /// the run itself. base.OnStartup is called later, inside Init.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            InitDefineArg();
            InitKeyVarsFirst();
            InitStartArg(e);
            InitAndRun(e);
        }

        private void InitDefineArg()
        {
            // A missing IsStartWithConfig2 key reads as false, which selects the fixed defaults in
            // InitDefine.
            var isStartWithConfig = GetConfig<bool>("IsStartWithConfig2");
            if (!isStartWithConfig)
            {
                InitDefine();
            }
            else
            {
                InitDefineWithConfig();
            }
        }

        private void InitStartArg(StartupEventArgs e)
        {
            GetSatrtArg(e);
            if (e.Args.Count() == 0 && isDebugShortCut)
            {
                InitStartArgS(startArg);
            }
            else
            {
                InitStartArgS(e.Args);
            }
        }

        /// <summary>
        /// InitBegin sets up logging before Run, so CheckTwice and the startup path can log. The
        /// administrator check only writes a log line after Run returns and does not change the
        /// flow.
        /// </summary>
        private void InitAndRun(StartupEventArgs e)
        {
            InitBegin();
            Run(e);
            if (IsAdministrator())
            {
                Log.Info("IsAdministrator");
            }
            else
            {
                Log.Info("Is Non-Administrator");
            }
        }

        /// <summary>
        /// Both StartCountryArg and StartVersionArg must be non-empty. Otherwise nothing changes,
        /// and the region and domain type keep the values CountryBase and CacheService start with.
        /// Only "KR" changes the region. Codes are compared case-sensitively, so an unknown code
        /// such as "le" falls to DomainType.Normal.
        /// </summary>
        private void InitDefineWithConfig()
        {
            var startCountryArg = GetConfig<string>("StartCountryArg");
            var startVerionArg = GetConfig<string>("StartVersionArg");
            if (!string.IsNullOrEmpty(startCountryArg) && !string.IsNullOrEmpty(startVerionArg))
            {
                if (startCountryArg == "KR")
                {
                    CountryBase.CountryRegion = CountryRegion.KR;
                }
                switch (startVerionArg)
                {
                    case "LE":
                        CacheService.Current.DomainType = DomainType.LandAndEms;
                        break;
                    case "UG":
                        CacheService.Current.DomainType = DomainType.UG;
                        break;
                    case "BO":
                        CacheService.Current.DomainType = DomainType.BO;
                        break;
                    case "FI":
                        CacheService.Current.DomainType = DomainType.Financial;
                        break;
                    case "IN":
                        CacheService.Current.DomainType = DomainType.IN;
                        break;
                    case "PA":
                        CacheService.Current.DomainType = DomainType.Pay;
                        break;
                    case "BI":
                        CacheService.Current.DomainType = DomainType.BuildingInfra;
                        break;
                    default:
                        CacheService.Current.DomainType = DomainType.Normal;
                        break;
                }
            }
        }

        /// <summary>
        /// Fixed defaults used when IsStartWithConfig2 is false or missing: the Normal region with
        /// the Financial domain type.
        /// </summary>
        private void InitDefine()
        {
            CountryBase.CountryRegion = CountryRegion.Normal;
            CacheService.Current.DomainType = DomainType.Financial;
        }

        /// <summary>
        /// Reads one or two arguments, compared case-insensitively. Each may be "debug" or "pre" in
        /// either position; for example, {"PRE","debug"} sets both flags. Other argument counts are
        /// ignored, and the arguments only ever set flags to true. The method also sets MutexName
        /// and the language settings.
        /// </summary>
        private static void InitStartArgS(string[] arg)
        {
            if (arg.Count() == 1)
            {
                if (arg[0].ToLower() == "debug")
                {
                    CacheService.Current.IsDebug = true;
                }
                else if (arg[0].ToLower() == "pre")
                {
                    CacheService.Current.IsPreView = true;
                }
            }
            else if (arg.Count() == 2)
            {
                if (arg[0].ToLower() == "debug")
                {
                    CacheService.Current.IsDebug = true;
                }
                else if (arg[0].ToLower() == "pre")
                {
                    CacheService.Current.IsPreView = true;
                }

                if (arg[1].ToLower() == "pre")
                {
                    CacheService.Current.IsPreView = true;
                }
                else if (arg[1].ToLower() == "debug")
                {
                    CacheService.Current.IsDebug = true;
                }
            }
            // IsPreView ends up equal to the IsPreview setting, which is false when the key is
            // missing, whatever the arguments set above.
            var isPreView = GetConfig<bool>("IsPreview");
            if (isPreView)
            {
                CacheService.Current.IsPreView = true;
            }
            else
            {
                CacheService.Current.IsPreView = false;
            }

            // Must run after InitDefineArg has chosen the domain type. CheckTwice uses this name
            // for the mutex, and HandleTwice shows it in its message as the version.
            MutexName = CacheService.Current.DomainType.ToString();

            // SepicalLang is read only when EnableSepicalLang is true; a missing EnableSepicalLang
            // key reads as false.
            var sepicalLang = GetConfig<bool>("EnableSepicalLang");
            CacheService.Current.IsSepicalLang = sepicalLang;
            if (CacheService.Current.IsSepicalLang)
            {
                CacheService.Current.SepicalLang = GetConfig<string>("SepicalLang");
            }
        }

        /// <summary>
        /// CheckTwice runs first, so a second instance exits before it connects, updates or opens a
        /// window. With noUpdate set, the client starts directly; otherwise the update check's
        /// callback decides what follows.
        /// </summary>
        private void Run(StartupEventArgs e)
        {
            if (isCheckTwice)
            {
                CheckTwice();
            }
            if (noServer)
            {
                RunWithNoServer(e);
            }
            else
            {
                if (!noUpdate)
                {
                    RunWithUpdate(e);
                }
                else
                {
                    RunWithoutUpdate(e);
                }
            }
        }

        /// <summary>
        /// True when the current Windows identity is in the built-in Administrators role. Under
        /// UAC, a non-elevated process of an admin user reports false.
        /// </summary>
        public static bool IsAdministrator()
        {
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(current);
            return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Keeps non-empty arguments in startArg so they replace the two-slot default.
        /// </summary>
        private void GetSatrtArg(StartupEventArgs e)
        {
            if (e.Args.Count() != 0)
            {
                startArg = e.Args;
            }
            else if (isDebugShortCut)
            {
                MessageBox.Show("Debug！");
            }
        }

        /// <summary>
        /// Starts the client, fires the server connection in the background and sends
        /// UpdateServerFinished at once. The update path sends the same notice when its update
        /// check fails.
        /// </summary>
        private void RunWithoutUpdate(StartupEventArgs e)
        {
            Init(e);
            CheckClientServer();
            MessageBase.Notify("UpdateServerFinished");
        }

        private string GetVersion()
        {
            string version = null;
            if (isConfigToVersion)
            {
                version = GetConfig<string>("Version");
            }
            else
            {
                version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            CacheService.Current.Version = version;
            return version;
        }

        private void RunWithNoServer(StartupEventArgs e)
        {
            var version = GetVersion();
            CacheService.Current.ViewProcess = CurrentViewProcess.WaitingForLogin;
            STSHelper.SetString(version, CacheService.Current.DomainType, CacheService.Current.DomainPathUnique);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            InitLanguage();
            InitAutoMapper();
            base.OnStartup(e);
            CacheService.Current.IsNoServer = true;

            STSHelper.SetString(version, CacheService.Current.DomainType, CacheService.Current.DomainPathUnique);

            if (STSHelper.NeedClearSTSDB())
            {
                STSHelper.ClearSTSDB(CacheService.Current.DomainType.ToString());
                STSHelper.SetVersionInfo();
            }
            Bootstrapper bootstrapper = new Bootstrapper();
            bootstrapper.Run();
        }

        /// <summary>
        /// Init runs, and the bootstrapper starts, before update.CheckUpdate, so the shell already
        /// exists when the result arrives through UpdateAction.
        /// </summary>
        private void RunWithUpdate(StartupEventArgs e)
        {
            var currentDir = Environment.CurrentDirectory;
            // new Version throws if GetVersion returns text that is not a valid version string.
            Version Version = new Version(GetVersion());
            // The update staging folder, %LocalAppData%\<DomainPathUnique>\Update. It is passed to
            // the view model here and again to the updater process in Update.
            var tmpPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), string.Format("{0}\\Update", CacheService.Current.DomainPathUnique));
            UpdateViewModel update = new UpdateViewModel(Version, currentDir, GetConfig<string>("ServerIP"), CacheService.Current.DomainType.ToString(), tmpPath);
            // The callback is marshalled onto the UI thread and has three outcomes. An update with
            // no error starts the download. Any error shows a message and sends
            // UpdateServerFinished. No update and no error does nothing here.
            update.UpdateAction = (needUpdate, hasError) =>
            {
                Application.Current.Dispatcher.Invoke(async () =>
                {
                    if (needUpdate && !hasError)
                    {
                        Log.Info("Update", "Need Update!-> Start!");
                        MessageBase.Notify("Updating");
                        await CheckUpdate(e, Version, tmpPath, update);
                    }
                    else
                    {
                        if (hasError)
                        {
                            Log.Info("Update", "No Need Update!");
                            MessageBase.Info(LanguageManager.Lang.StringError_UpdateError);
                            MessageBase.Notify("UpdateServerFinished");
                        }
                    }
                });
            };

            Init(e);
            update.CheckUpdate();
            CheckClientServer();
        }

        /// <summary>
        /// Shows the CheckUpdate window and downloads the package, writing progress percentages
        /// into the view model. It then awaits HandleUpdate and finally calls CloseAction, which
        /// starts the external updater. Any exception is logged; the window is marked as errored
        /// and closable, a message is shown and the process ends with exit code -1.
        /// </summary>
        private async Task CheckUpdate(StartupEventArgs e, Version Version, string tmpPath, UpdateViewModel dataContext)
        {

            CheckUpdate CheckUpdate = null;
            // WPF windows belong to the thread that creates them, so the window is built on the
            // dispatcher thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CheckUpdate = new CheckUpdate();
                CheckUpdate.DataContext = dataContext;
            });
            try
            {
                string downPath;
                string currentDir = Environment.CurrentDirectory;
                string server = GetConfig<string>("ServerIP");
                string domainType = CacheService.Current.DomainType.ToString();
                string uniquePath = CacheService.Current.DomainPathUnique.ToString();

                CheckUpdate.Show();

                Action<int> processAction = new Action<int>((percent) =>
                {
                    dataContext.DownLoadPercent = percent;
                });

                downPath = await Lib.Update.Client.ClientManager.DownloadAsync(processAction);
                // CloseAction captures downPath, so it is assigned only after the download
                // completes. It is called explicitly once HandleUpdate finishes.
                CheckUpdate.CloseAction = () =>
                {
                    Update(downPath);
                };
                // In order: install directory, downloaded package path, domain type, unique path,
                // staging folder and current version.
                CheckUpdate.args = new string[] { currentDir, downPath, domainType, uniquePath, tmpPath, Version.ToString() };
                await CheckUpdate.HandleUpdate();
                CheckUpdate.CloseAction();
            }
            catch (Exception ex)
            {
                Lib.Log.Log.Error("Update Error", ex);
                CheckUpdate.HasError = true;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CheckUpdate.CanClose = true;
                    MessageBase.Info(LanguageManager.Lang.StringError_UpdateFailed);
                });
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Runs only when isInitLog is set, which InitKeyVarsFirst does. NLogSavePath is assigned
        /// after Log.Init and takes effect through ReConfig. The folder is
        /// %LocalAppData%\&lt;DomainPathUnique&gt;\Log\.
        /// </summary>
        private void InitBegin()
        {
            if (isInitLog)
            {
                // The Documents\TELBEZO folder is created before the log is initialised.
                if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ProjectName)))
                {
                    Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ProjectName));
                }
                Lib.Log.Log.Init();
                Lib.Log.Log.NLogSavePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), string.Format("{0}\\Log\\", CacheService.Current.DomainPathUnique));
                Lib.Log.Log.ReConfig();
                Log.Info("LogSavePath->" + Lib.Log.Log.NLogSavePath);
            }
            // Records the region and domain type that InitDefineArg chose.
            Log.Info("GetDefines : CountryRegion->" + CountryBase.CountryRegion + ",DomainType->" + CacheService.Current.DomainType);
        }

        /// <summary>
        /// Reads an appSettings value by key; a missing key gives default(T), which is false, 0 or
        /// null. bool and int go through Parse and throw FormatException on bad text. CountryRegion
        /// uses case-sensitive Enum.Parse, which accepts names or numbers. Any other T gets the raw
        /// string cast through dynamic, which works for string.
        /// </summary>
        private static T GetConfig<T>(string name)
        {
            var data = ConfigurationManager.AppSettings[name];
            if (data != null)
            {
                if (typeof(T) == typeof(bool))
                {
                    return (T)(dynamic)bool.Parse(data);
                }
                else if (typeof(T) == typeof(int))
                {
                    return (T)(dynamic)int.Parse(data);
                }
                else if (typeof(T) == typeof(CountryRegion))
                {
                    return (T)(dynamic)Enum.Parse(typeof(CountryRegion), data);
                }
                else
                {
                    return (T)(dynamic)data;
                }
            }
            else
            {
                return default(T);
            }
        }
        /// <summary>
        /// Starts the external updater from %TEMP%\&lt;DomainPathUnique&gt;\TmpUpdate and does not
        /// wait for it. It passes eight quoted arguments in this order: install directory,
        /// ServerIP, domain type, unique path, staging folder, assembly version, downloaded package
        /// path and this process's ID. The strings go through EscapeArgument; the ID is an integer
        /// and needs no escaping.
        /// </summary>
        private static void Update(string downPath)
        {
            Process processObj = new Process();
            processObj.StartInfo.FileName = Path.Combine(Path.GetTempPath(), string.Format("{0}\\TmpUpdate\\Update For TELBEZO.exe", CacheService.Current.DomainPathUnique.ToString()));
            var currentDir = Environment.CurrentDirectory;
            var pid = Process.GetCurrentProcess().Id;
            processObj.StartInfo.Arguments = string.Format(" \"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\" \"{5}\" \"{6}\" \"{7}\"", EscapeArgument(currentDir), EscapeArgument(ConfigurationManager.AppSettings["ServerIP"]), EscapeArgument(CacheService.Current.DomainType.ToString()), EscapeArgument(CacheService.Current.DomainPathUnique.ToString()),
           EscapeArgument(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), string.Format("{0}\\Update", CacheService.Current.DomainPathUnique))), EscapeArgument(Assembly.GetExecutingAssembly().GetName().Version.ToString()), EscapeArgument(downPath), pid);
            processObj.Start();
        }

        /// <summary>
        /// Escapes text to sit inside double quotes on a Windows command line parsed by the usual
        /// argv rules. Runs of backslashes are counted and held back. Before a quote they become
        /// 2n+1, so the quote stays literal; before other characters they stay n; at the end they
        /// double, because the caller adds a closing quote. For example, a\"b gives a\\\"b and
        /// C:\dir\ gives C:\dir\\. Null or empty gives "", an empty argument.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var builder = new StringBuilder();
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                builder.Append(c);
                backslashes = 0;
            }
            builder.Append('\\', backslashes * 2);
            return builder.ToString();
        }

        /// <summary>
        /// Records the version and marks the view as waiting for login. Both unhandled-exception
        /// handlers are hooked, the AutoMapper map is built and STSHelper receives the version
        /// before the Prism bootstrapper runs, which comes last.
        /// </summary>
        private void Init(StartupEventArgs e)
        {
            cracker = new LierdaCracker();
            cracker.Cracker(30);
            var version = GetVersion();
            Lib.Log.Log.Info(version);
            CacheService.Current.ViewProcess = CurrentViewProcess.WaitingForLogin;

            base.OnStartup(e);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            InitLanguage();
            InitAutoMapper();
            Log.Info("Has Server Start!");

            STSHelper.SetString(version, CacheService.Current.DomainType, CacheService.Current.DomainPathUnique);

            Bootstrapper bootstrapper = new Bootstrapper();
            bootstrapper.Run();
        }

        /// <summary>
        /// InitServer calls ClientServerAction from the thread pool, so the action is assigned
        /// before the task starts and both branches go through Dispatcher.Invoke. The task is not
        /// awaited, so startup carries on while the client connects. On failure, the main window is
        /// activated, an error box is shown and the process exits with the current
        /// Environment.ExitCode.
        /// </summary>
        private void CheckClientServer()
        {
            ClientServerAction = (obj) =>
            {
                if (!obj)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Application.Current.MainWindow.Activate();
                        MessageBox.Show(LanguageManager.Lang.StringError_ServerConnectedFailed);
                        Environment.Exit(Environment.ExitCode);
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBase.Notify("ClientServerFinished");
                    });
                }
            };
            var result = InitClientServer();
        }

        /// <summary>
        /// Runs InitServer on a thread-pool thread, so a slow connect does not block the UI thread.
        /// </summary>
        private Task<bool> InitClientServer()
        {
            return Task.Run(() =>
            {
                return InitServer();
            });
        }

        /// <summary>
        /// Saves process info, then tries to create the named mutex. createNew is false when
        /// another process already holds that name, meaning the same domain type is running, and
        /// HandleTwice then ends this process. The process counts are only logged.
        /// </summary>
        private static void CheckTwice()
        {
            var service = new LocalClientService();
            service.SaveProcessInfo();

            Lib.Log.Log.Info("******************************************");
            Lib.Log.Log.Info("CheckTwice Start！Current Process ID->" + Process.GetCurrentProcess().Id);

            // With initiallyOwned true, this process owns the mutex only if it creates it. If the
            // name already exists, createNew comes back false and no ownership is granted.
            mutex = new Mutex(true, MutexName, out bool createNew);
            var allProcesses = System.Diagnostics.Process.GetProcesses();
            Lib.Log.Log.Info("CheckTwice Count->！" + allProcesses.Count(T => T.ProcessName == ProjectName));

            if (!createNew)
            {
                Lib.Log.Log.Info("CheckTwice Exists！");
                var processes = System.Diagnostics.Process.GetProcessesByName(ProjectName);
                Lib.Log.Log.Info("CheckTwice Exists！Count->" + processes.Length);
                var ids = string.Join(",", processes.Select(T => T.Id.ToString()));
                Lib.Log.Log.Info("CheckTwice Exists！IDS->" + ids);
                Lib.Log.Log.Info("CheckTwice Exit Current Process ID->" + Process.GetCurrentProcess().Id);
                Lib.Log.Log.Info("******************************************");
                HandleTwice(service);
            }
            Lib.Log.Log.Info("CheckTwice OK!");
            Lib.Log.Log.Info("******************************************");
        }

        /// <summary>
        /// Shows an OK-only box that names MutexName, which is the domain type; clicking OK ends
        /// the process.
        /// </summary>
        private static void HandleTwice(LocalClientService service)
        {
            var result = MessageBox.Show(string.Format("{0} (Version - {1})", LanguageManager.Lang.StringError_TELBEZOHasRun, MutexName), LanguageManager.Lang.StringMsg_Tip, MessageBoxButton.OK);
            switch (result)
            {
                case MessageBoxResult.OK:
                    {
                        Environment.Exit(Environment.ExitCode);
                    }
                    break;
            }
        }

        /// <summary>
        /// A missing ServerIP shows "ConfigError!" and exits with -1; a missing ClientManagerPort
        /// reads as 0. Event handlers are attached before Init and Connect, so a Connected event
        /// raised during Connect is received. The outcome goes to ClientServerAction as well as the
        /// return value.
        /// </summary>
        private bool InitServer()
        {
            var server = GetConfig<string>("ServerIP");
            if (string.IsNullOrEmpty(server))
            {
                MessageBox.Show("ConfigError!");
                Environment.Exit(-1);
            }
            var port = GetConfig<int>("ClientManagerPort");
            Log.Info($"Connect to Server {server},{port},({System.IO.Path.Combine(System.IO.Path.GetTempPath(), ProjectName)}) Start!");
            try
            {
                Drarinia.Core.ClientService.Client.ClientManager.AccountLoginedOnOtherPlace += ClientManager_AccountLoginedOnOtherPlace;
                Drarinia.Core.ClientService.Client.ClientManager.DisConnected += ClientManager_DisConnected;
                Drarinia.Core.ClientService.Client.ClientManager.Connected += ClientManager_Connected;
                Drarinia.Core.ClientService.Client.ClientManager.Init(server, port, Path.Combine(System.IO.Path.GetTempPath(), ProjectName));
                Drarinia.Core.ClientService.Client.ClientManager.Connect();
                Log.Info($"Connect to Server {server} Ok!");
            }
            catch (Exception ex)
            {
                Log.Error($"InitServer Error!->{server}", ex);
                ClientServerAction(false);
                return false;
            }
            ClientServerAction(true);
            return true;
        }

        /// <summary>
        /// The flag is set before DisConnected runs, so a DisConnected event arriving while it is
        /// set sends no NetDisConnected notice. DisConnected resets the flag on the UI thread.
        /// </summary>
        private void ClientManager_AccountLoginedOnOtherPlace(object sender, EventArgs e)
        {
            AccountLoginedOnOtherPlace = true;
            DisConnected();
        }

        /// <summary>
        /// Clears isDisconnected, so HandleException's fallback shows messages again, and tells
        /// listeners that the network is back.
        /// </summary>
        private void ClientManager_Connected(object sender, EventArgs e)
        {
            isDisconnected = false;
            Log.Info("ClientManager_Connected !!!!");
            MessageBase.NotifyObject("NetDisConnected", false);
            // A new connection is a new session: a user who was signed in signs in again.
            if (CacheService.Current.ViewProcess == CurrentViewProcess.OnLine)
                MessageBase.Notify("LoginAction");
        }

        /// <summary>
        /// Unless the drop comes from a sign-in elsewhere, which DisConnected covers with its own
        /// dialog, listeners are told that the network is down.
        /// </summary>
        private void ClientManager_DisConnected(object sender, EventArgs e)
        {
            Log.Info("ClientManager_DisConnected->AccountLoginedOnOtherPlace:" + AccountLoginedOnOtherPlace);
            if (!AccountLoginedOnOtherPlace)
            {
                MessageBase.NotifyObject("NetDisConnected", true);
            }
        }

        /// <summary>
        /// Sets isDisconnected first, which keeps later exceptions of unlisted types silent. On the
        /// UI thread, it asks an online user to restart or log out, or tells a user still at login
        /// that communication failed. In both cases the flag is reset and the view returns to
        /// WaitingForLogin. Invoke blocks the caller until the lambda has run.
        /// </summary>
        private static void DisConnected()
        {
            isDisconnected = true;
            Log.Info("ClientManager_DisConnected");
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (CacheService.Current.ViewProcess == CurrentViewProcess.OnLine)
                {
                    MessageBase.ConfirmCustom(
                        string.Format($"{LanguageManager.Lang.StringError_AccountLoginedOnOtherPlace}"),
                        () => { MessageBase.Notify("Restart"); },
                        (true, () => { MessageBase.Notify("DisposeNotify"); }, LanguageManager.Lang.StringMenu_Logout, LanguageManager.Lang.StringMsg_Quit),
                        false, () => { MessageBase.Notify("Restart"); });
                }
                else if (CacheService.Current.ViewProcess == CurrentViewProcess.WaitingForLogin)
                {
                    MessageBase.Info(LanguageManager.Lang.StringError_CommunicationException);
                }
                AccountLoginedOnOtherPlace = false;
                CacheService.Current.ViewProcess = CurrentViewProcess.WaitingForLogin;
            });
        }

        /// <summary>
        /// Uses the static AutoMapper API, so this configures the process-wide mapper; Init calls
        /// it once.
        /// </summary>
        private void InitAutoMapper()
        {
            Mapper.Initialize(ctx =>
            {
                ctx.CreateMap<MapperModel1, MapperModel2>();
            });
        }

        private static void InitLanguage()
        {
        }

        /// <summary>
        /// Setting Handled stops the dispatcher exception from ending the application.
        /// HandleException is async void, so Handled is set as soon as it returns, which can be at
        /// its first await rather than when it finishes.
        /// </summary>
        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleException(e);
            //捕获异常以后不再往外抛
            e.Handled = true;
        }

        /// <summary>
        /// Logs the exception first, then chooses a response by type. Each specific
        /// FaultException&lt;T&gt; case comes before the general FaultException case, which would
        /// otherwise match first. CommunicationException and TimeoutException are reached only in
        /// the fallback. A LanguageException is only logged.
        /// </summary>
        private async static void HandleException(DispatcherUnhandledExceptionEventArgs e)
        {
            bool isfromDis = false;
            LogError(e);
            switch (e.Exception)
            {
                case Drarinia.Client.Basic.Basic.LanguageException expObj:
                    break;
                case STSDBMessageException expObj:
                    {
                        ShowMessage((e.Exception as STSDBMessageException).Message);
                    }
                    break;
                case STSDBException expObj:
                    {
                        // Clears the local store keyed by DomainPathUnique; the user sees no
                        // message.
                        STSHelper.ClearSTSDB(CacheService.Current.DomainPathUnique);
                    }
                    break;
                // All four dongle exception types show the language string named after their type,
                // or the raw message when there is none.
                case Drarinia.Core.ClientService.Client.DongleIsNotFoundException expObj:
                case Drarinia.Core.ClientService.Client.DonglePasswordIsWrongException expObj1:
                case Drarinia.Core.ClientService.Client.DongleEncryptException expObj2:
                case Drarinia.Core.Model.DongleValidateException expObj3:
                    {
                        HandleExceptionString(e);
                    }
                    break;
                // Handled like a sign-in elsewhere: the flag suppresses the NetDisConnected
                // notice, and DisConnected resets the session.
                case System.ServiceModel.FaultException<Drarinia.Core.Model.UserNotLoginedException> expObj:
                    {
                        MessageBase.Info(LanguageManager.Lang.StringError_UserNotLoginedException);
                        AccountLoginedOnOtherPlace = true;
                        DisConnected();
                    }
                    break;
                case System.ServiceModel.FaultException<Drarinia.Core.Model.WordsIsNotEnoughException> expObj:
                    {
                        Log.Info("CheckWords->" + expObj.Detail.CheckWords);
                        Log.Info("RemainWords->" + expObj.Detail.RemainWords);
                        // Shows the shortfall, CheckWords minus RemainWords, after the check-words
                        // label. For example, CheckWords 500 and RemainWords 120 show 380.
                        ShowMessage(string.Format("{0}({1}{2})", LanguageManager.Lang.StringError_WordsIsNotEnoughException, LanguageManager.Lang.StringLabel_CheckWords, expObj.Detail.CheckWords - expObj.Detail.RemainWords));
                    }
                    break;
                case System.ServiceModel.EndpointNotFoundException expObj:
                    {
                        ShowMessage(string.Format("{0}\r\n \r\n {1}", LanguageManager.Lang.StringError_ServerConnectedFailed, e.Exception.Message));
                    }
                    break;
                case System.ServiceModel.FaultException<Drarinia.Core.Model.DueDateIsExpiredException> expObj:
                    {
                        // The date appears as yyyy-MM-dd between the two language strings; without
                        // a date, the message is followed by empty parentheses.
                        if (expObj.Detail.DueDate.HasValue)
                        {
                            ShowMessage(string.Format("{0}{1}{2}。", LanguageManager.Lang.StringError_DueDateIsExpiredException, expObj.Detail.DueDate.Value.ToString("yyyy-MM-dd"), LanguageManager.Lang.StringLabel_Due));
                        }
                        else
                        {
                            ShowMessage(string.Format("{0}()", LanguageManager.Lang.StringError_DueDateIsExpiredException));
                        }
                    }
                    break;
                // Both types share the fault dialog and a follow-up step that depends on the
                // current view state.
                case System.ObjectDisposedException expObj:
                case System.ServiceModel.ProtocolException expObj1:
                    {
                        await HandleSepicalException();
                    }
                    break;
                case System.ServiceModel.CommunicationObjectFaultedException expObj:
                    {
                        // The first callback logs and exits with -1; the second logs and sends
                        // ToFailedLogin.
                        Drarinia.Client.Common.Base.MessageBase.Confirm(Drarinia.Client.Basic.LanguageManager.Lang.StringMsg_ConfirmExitTELBEZO, () =>
                        {
                            Lib.Log.Log.Error(string.Format("ExceptionType->{0}", e.Exception.GetType().ToString()), e.Exception);
                            Environment.Exit(-1);
                        }, () =>
                        {
                            Lib.Log.Log.Error(string.Format("ExceptionType->{0}", e.Exception.GetType().ToString()), e.Exception);
                            Drarinia.Client.Common.Base.MessageBase.Notify("ToFailedLogin");
                            isfromDis = true;

                        }, true);
                    }
                    break;
                // Reached only by FaultException types not matched above. A generic fault's full
                // type name contains its detail type, so the LangUnit property whose suffix
                // matches the detail type supplies the text, or the exception message if none
                // does. A non-generic fault goes to HandleExceptionString, which matches on the
                // name FaultException itself.
                case System.ServiceModel.FaultException expObj:
                    {
                        if (expObj.GetType().IsGenericType)
                        {
                            if (expObj.GetType().GetGenericTypeDefinition() == typeof(FaultException<>))
                            {
                                PropertyInfo errorMsg = typeof(LangUnit).GetProperties().FirstOrDefault(T =>
                                {
                                    return IsServerException(T, e.Exception.GetType().FullName);
                                });
                                if (errorMsg != null)
                                {
                                    var msg = errorMsg.GetValue(LanguageManager.Lang);
                                    ShowMessage(msg.ToString());
                                }
                                else
                                {
                                    ShowMessage(e.Exception.Message);
                                }
                            }
                            else
                            {
                                ShowMessage(e.Exception.Message);
                            }
                        }
                        else
                        {
                            HandleExceptionString(e);
                        }
                    }
                    break;
                // Communication and timeout errors get fixed messages. Anything else shows its own
                // message unless the client is marked disconnected, which keeps follow-on errors
                // after a disconnect silent.
                default:
                    {
                        switch (e.Exception)
                        {
                            case System.ServiceModel.CommunicationException communicationException:
                                ShowMessage(LanguageManager.Lang.StringError_CommunicationException);
                                break;
                            case System.TimeoutException timeout:
                                ShowMessage(LanguageManager.Lang.StringError_WcfTimeOut);
                                break;
                            default:
                                {
                                    if (!isDisconnected)
                                    {
                                        ShowMessage(e.Exception.Message);
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Looks for a LangUnit property whose name after the first underscore equals the
        /// exception's short type name and shows its value for the current language. For example,
        /// DongleIsNotFoundException would show a property such as
        /// StringError_DongleIsNotFoundException if one exists; otherwise the exception's own
        /// message is shown.
        /// </summary>
        private static void HandleExceptionString(DispatcherUnhandledExceptionEventArgs e)
        {
            PropertyInfo errorMsg = typeof(LangUnit).GetProperties().FirstOrDefault(T =>
            {
                return IsServerException(T, e.Exception.GetType().FullName);
            });
            if (errorMsg != null)
            {
                var msg = errorMsg.GetValue(LanguageManager.Lang);
                MessageBase.Info(msg.ToString());
            }
            else
            {
                MessageBase.Info(e.Exception.Message);
            }
        }
        /// <summary>
        /// Puts the exception type into the log line and also logs when Exception is null.
        /// </summary>
        private static void LogError(DispatcherUnhandledExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                Log.Error("Current_DispatcherUnhandledException-> " + e.Exception.GetType().ToString(), e.Exception);
            }
            else
            {
                Log.Error("Current_DispatcherUnhandledException -> null");
            }
        }
        /// <summary>
        /// Compares a LangUnit property name with an exception type name; any exception during the
        /// comparison is logged and counts as no match.
        /// </summary>
        private static bool IsServerException(PropertyInfo T, string name)
        {
            try
            {
                // Reduces a type's FullName to its short name. For
                // System.ServiceModel.FaultException`1[[Drarinia.Core.Model.X, Asm, ...]], cutting
                // at the first ',' and then taking the last '.' segment gives X. A plain type name
                // gives its last segment.
                name = name.Split(new char[] { ',' })[0].Split(new char[] { '.' }).Last();
                string tempKey = null;
                // Takes the part of the property name after the first underscore, so
                // StringError_WcfTimeOut gives WcfTimeOut. With no underscore, IndexOf returns -1
                // and the whole name is kept.
                tempKey = T.Name.Substring(T.Name.IndexOf("_") + 1, T.Name.Length - T.Name.IndexOf("_") - 1);
                if (tempKey == name)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lib.Log.Log.Error(ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// The message box is modal, so the state check runs after the user closes it. During
        /// login, the view is sent to ToFailedLogin; when online, ClientManager.Check is awaited;
        /// in other states nothing further happens.
        /// </summary>
        private static async Task HandleSepicalException()
        {
            Application.Current.MainWindow.Activate();
            MessageBox.Show(LanguageManager.Lang.StringError_FaultException);

            if (CacheService.Current.ViewProcess == CurrentViewProcess.WaitingForLogin)
            {
                MessageBase.Notify("ToFailedLogin");
            }
            else if (CacheService.Current.ViewProcess == CurrentViewProcess.OnLine)
            {
                await Drarinia.Core.ClientService.Client.ClientManager.Check();
            }
        }

        /// <summary>
        /// Receives exceptions from any thread in the AppDomain, including those the dispatcher
        /// handler never sees; it cannot keep the process alive. ExceptionObject need not be an
        /// Exception, hence the second branch with a generic message.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ee)
            {
                Lib.Log.Log.Error("CurrentDomain_UnhandledException", ee);
                MessageBase.Info(LanguageManager.Lang.StringError_UnHandleError + "\r\n" + ee.Message, () =>
                {
                }, MessageType.Error);
            }
            else
            {
                Lib.Log.Log.Error("CurrentDomain_UnhandledException");
                MessageBase.Info(LanguageManager.Lang.StringError_UnHandleError + "\r\nUnhandled Exception!!", () =>
                {
                }, MessageType.Error);
            }
        }

        /// <summary>
        /// One path for user messages from the exception handlers; internal, so other classes in
        /// the assembly can call it too.
        /// </summary>
        internal static void ShowMessage(string message)
        {
            MessageBase.Info(message);
        }
    }
}
