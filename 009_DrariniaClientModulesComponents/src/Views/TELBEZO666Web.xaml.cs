/*
 * Hosts a frame that the constructor points at a portal page, and that its Loaded handler then
 * points at a different external site.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// TELBEZO666Web.xaml 的交互逻辑
    /// </summary>
    public partial class TELBEZO666Web : UserControl
    {
        public TELBEZO666Web()
        {
            InitializeComponent();

            frame.Source = new Uri("http://www.portal.example/UI/module/home.html");
        }

        private void frame_Loaded(object sender, RoutedEventArgs e)
        {
            frame.Source = new Uri("http://www.baidu.com");
        }
    }
}
