/*
 * Refreshes a per-domain update cache in the system temp folder on a background task, and keeps
 * the window open until CanClose is set to true. When the load handler runs, it awaits
 * HandleUpdate and records any failure in HasError. The closing handler then runs CloseAction only
 * when no failure was recorded, so args and CloseAction must be set before those handlers run.
 */
using Drarinia.Client.Common.Base;
using Lib.Log;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Drarinia.Client.Wpf.Shell
{
    /// <summary>
    /// CheckUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class CheckUpdate : Window
    {
        /// <summary>
        /// 是否有错误
        /// </summary>
        public bool HasError { get; set; }
        private bool _canClose = false;

        /// <summary>
        /// 是否允许被关闭
        /// </summary>
        public bool CanClose
        {
            get
            {
                return _canClose;
            }
            set
            {
                // The flag is stored before calling Close because Close raises Closing, and that
                // handler cancels unless CanClose already reads true.
                _canClose = value;
                if (value)
                {
                    this.Close();
                }
            }
        }
        /// <summary>
        /// 更新缓存文件
        /// </summary>
        public Task HandleUpdate()
        {
            return Task.Run(() =>
            {
                // args needs at least four entries. A shorter array throws inside the task, and
                // the load handler records that as HasError.
                var srcTmpDir = args[0];
                var destTmpDir = args[1];
                //操作文件
                var domainType = args[3];

                // For a domain type of A, this gives the temp path followed by A\TmpUpdate.
                var DestTmp = System.IO.Path.Combine
                (
                    System.IO.Path.GetTempPath(),
                    string.Format("{0}\\TmpUpdate", domainType)
                );

                // Deleting first means the folder ends up holding only the freshly copied Update
                // contents.
                if (Directory.Exists(DestTmp))
                {
                    Directory.Delete(DestTmp, true);
                }
              
                Directory.CreateDirectory(DestTmp);
                FileHelper.CopyDirectory(destTmpDir + "\\Update", DestTmp, true);
            });
        }
      
        public string[] args { get; set; }
        public Action CloseAction { get; set; }

        public CheckUpdate()
        {
            InitializeComponent();
            this.Closing += CheckUpdate_Closing;
           
        }
       
        private async void CheckUpdate_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await HandleUpdate();
            }
            catch (Exception)
            {
                HasError = true;
            }
        }

        private void CheckUpdate_Closing(object sender, CancelEventArgs e)
        {
            if(!CanClose)
            {
                e.Cancel = true;
            }    
            else
            {
                // HasError is only set once HandleUpdate has failed, so closing before it finishes
                // still runs CloseAction.
                if(!HasError) CloseAction?.Invoke();
            }
        }
    }
}
