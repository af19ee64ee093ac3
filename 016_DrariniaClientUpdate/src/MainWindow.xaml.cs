/*
 * Runs the updater's main window. The constructor that takes arguments loads the language
 * dictionary for the current culture, fills a MainWindowViewModel from the command-line arguments
 * and the UpdatePort setting, and passes them to ClientManager.Init. After the window loads, the
 * process whose ID came in the arguments is killed. One button hides this window and opens Window1
 * modally over the same view model, and a storyboard's completion calls StartUpdate.
 */
using Lib;
using Lib.Log;
using Lib.Update.Client;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Drarinia.Client.Update
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private MainWindowViewModel ViewModel;

        public MainWindow(object dataContext)
        {
            InitializeComponent();
            MessageBox.Show(dataContext.ToString());
            this.DataContext = dataContext;
            Closing += MainWindow_Closed;
        }

        public MainWindow(string[] args)
        {
            //设置语言
            {
                InitializeComponent();
                string culName = System.Globalization.CultureInfo.CurrentCulture.Name;
                // Builds the culture's dictionary path, so "zh-CN" gives
                // /Drarinia.Client.Controls;component/Language/zh-CN.xaml; the first merged
                // dictionary must hold a LanguageManager entry, otherwise the as-cast yields null
                // and the next line throws.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    ResourceDictionary dlcRd = Application.Current.Resources.MergedDictionaries[0];
                    Drarinia.Client.Basic.LanguageManager languageManager = dlcRd["LanguageManager"] as Drarinia.Client.Basic.LanguageManager;
                    languageManager.Language.Source = new Uri(string.Format("/Drarinia.Client.Controls;component/Language/{0}.xaml", culName), UriKind.RelativeOrAbsolute);
                }));
            }

            this.DataContext = ViewModel = new MainWindowViewModel();
            Closing += MainWindow_Closed;
            this.Loaded += MainWindow_Loaded;

            // With no arguments the window shows without ClientManager setup; any other call must
            // supply at least eight arguments, or indexing throws IndexOutOfRangeException.
            if (args.Count() == 0) { return; }

            ViewModel.TgtPath = args[0];
            ViewModel.tmpPath = args[4];
            ViewModel.uniquePath = args[3];
            ViewModel.domainType = _domainType = args[2];
            ViewModel.VersionString = args[5];
            ViewModel.SrcPath = args[6];
            ViewModel.ParentProcessID = args[7];
            // int.Parse throws if the UpdatePort setting is missing or not numeric.
            ViewModel.UpdatePort = int.Parse(ConfigurationManager.AppSettings["UpdatePort"]);

            ClientManager.Init(args[1], ViewModel.UpdatePort, ViewModel.tmpPath, _domainType);
        }

        private string _domainType = "";

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            int parentId;
            // A non-numeric ID is skipped silently, and a process that no longer exists raises
            // ArgumentException, which is also swallowed.
            if (!int.TryParse(ViewModel.ParentProcessID, out parentId)) { return; }

            Process p;
            try
            {
                p = Process.GetProcessById(parentId);
            }
            catch (ArgumentException)
            {
                return;
            }
            if (p != null)
            {
                p.Kill();
                Log.Info("Update", "Kill Parent Process！Loaded！2");
            }
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // Runs on every Closing event, since both constructors subscribe it.
            MessageBox.Show("操作已取消！CTC更新程序将退出！");
        }

        private bool toUpdate
        {
            get;
            set;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            toUpdate = true;
            this.Visibility = Visibility.Collapsed;

            var win2 = new Window1();
            win2.DataContext = ViewModel;
            win2.ShowDialog();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Steps by ten up to 100 and then wraps, so 90 goes to 100 and 100 goes back to 10.
            if (PB.Value < 100)
            {
                PB.Value += 10;
            }
            else
            {
                PB.Value = 10;
            }
        }

        private void br2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            ViewModel.StartUpdate();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            ViewModel.Percent += 10;
        }
    }
}
