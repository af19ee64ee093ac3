using Lib.Log;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Drarinia.Client.Update
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The IsDebug setting must exist and read "true" or "false", or bool.Parse throws
            // before any handler below is attached.
            bool isDebug = bool.Parse(ConfigurationManager.AppSettings["IsDebug"]);
            if (isDebug) { MessageBox.Show("Debug！"); }

            base.OnStartup(e);

            if (e.Args.Count() == 0)
            {
                Environment.Exit(-1);
            }
            string[] args = e.Args;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            // Eight or more arguments are required; only args[3] is read here, and the whole array
            // goes to MainWindow.
            if (args.Count() < 8)
            {
                Environment.Exit(-1);
                return;
            }

            Log.Init();
            // With args[3] "App", logs go to LocalApplicationData\App\Log\ followed by today's
            // date as yyyy-MM-dd.
            Log.NLogSavePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), string.Format("{0}\\Log\\", args[3]) + DateTime.Today.ToString("yyyy-MM-dd"));
            Log.ReConfig();
            Log.Info("Update", "Update Started! 1", null);

            MainWindow mw = new MainWindow(args);
            mw.Show();
        }

        void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Log.Error("Update", e.Exception.Message, e.Exception);
            MessageBox.Show(e.Exception.Message);
            Environment.Exit(-1);
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.Error("Update", "CurrentDomain_UnhandledException Happend in TELBEZO For Update.. Application Will Exit!", null);
            Environment.Exit(-1);
        }
    }
}
