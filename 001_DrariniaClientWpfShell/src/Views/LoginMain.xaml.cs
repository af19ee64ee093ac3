/*
 * Backs the login shell window. It loads the login module on demand through the module manager,
 * switches the UI language between Chinese and English by changing a resource dictionary's source,
 * and broadcasts a sample notification.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.ICommand;
using Drarinia.Client.MapModels;
using Prism.Events;
using Prism.Modularity;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using Drarinia.Client.Basic;

namespace Drarinia.Client.Wpf.Shell.Views
{
    /// <summary>
    /// LoginMain.xaml 的交互逻辑
    /// </summary>
    public partial class LoginMain : Window
    {
        private IModuleManager _moduleManager;

 

        /// <summary>
        /// Current culture name; it also forms the language file name, so it must match a file
        /// under Language/.
        /// </summary>
        string lang = "zh-CN";
        public LoginMain(IModuleManager moduleManager)
        {
            InitializeComponent();
            _moduleManager = moduleManager;

        }
        public  void LoadLoginAction()
        {
            _moduleManager.LoadModule("LoginV2Module");
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(LanguageManager.Lang.StringLogin);

            // Flips the culture: "zh-CN" becomes "en-US", and any other value becomes "zh-CN".
            lang = lang == "zh-CN" ? "en-US" : "zh-CN";

            Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    // Reads the LanguageManager entry from the Language.xaml dictionary in the
                    // controls assembly.
                    LanguageManager lm = (Application.LoadComponent(
                        new Uri("/Drarinia.Client.Controls;component/Themes/Language.xaml",
                        UriKind.RelativeOrAbsolute)) as ResourceDictionary)
                     ["LanguageManager"] as LanguageManager;

                    // Setting Source loads the other language file; for example, lang "en-US"
                    // gives .../Language/en-US.xaml.
                    lm.Language.Source = new Uri($"/Drarinia.Client.Controls;component/Language/{lang}.xaml",
     UriKind.RelativeOrAbsolute);
                }));
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
    
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

            // Sends a show request under the "ShowOrHideSmallNotify" key, stamped with the current
            // time to ten-thousandths of a second.
            MessageBase.NotifyObject("ShowOrHideSmallNotify", new NotifyData()
            {
                IsShow = true,
                Info = new TranslatelNotifyUIModel()
                {
                    NotifyType =  NotifyType.OPERATORNORMAL,
                    Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss .ffff"),
                    Message ="ASDASDASD.DOCX"
                },

            });
        }
    }
}
