/*
 * Shows a license text in a rich text box. On load it picks a per-language resource from the
 * Common assembly, parses it as XAML and sets the resulting FlowDocument as the box's document. A
 * button closes the hosting window. The content scroller is reset to the top when it loads.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Service;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// Linsence.xaml 的交互逻辑
    /// </summary>
    public partial class Linsence
    {
        public Linsence()
        {
            InitializeComponent();
            this.Loaded += Linsence_Loaded;
        }

        private void Linsence_Loaded(object sender, RoutedEventArgs e)
        {
            var uro = string.Empty;
            // The comparison is exact, so any value other than "zh-CN", including null, selects
            // the en-US resource.
            if (StaticService.CacheService.Current.SepicalLang == "zh-CN")
            {
                uro = $"/Drarinia.Client.Common;component/License/zh-CN.dat";
            } else
            {
                uro = $"/Drarinia.Client.Common;component/License/en-US.dat";
            }
            // The pack-style component URI resolves to a resource embedded in the
            // Drarinia.Client.Common assembly.
            var resourceInfo = Application.GetResourceStream(new System.Uri(uro, System.UriKind.RelativeOrAbsolute));
            using (var reader = new StreamReader(resourceInfo.Stream, Encoding.UTF8))
            {
                var content = reader.ReadToEnd();
                // The text is reread through an XmlReader for XamlReader.Load. The root element
                // must be a FlowDocument, or the cast throws.
                var sr = new StringReader(content);
                var xr = System.Xml.XmlReader.Create(sr);
                rich.Document = (FlowDocument)XamlReader.Load(xr);
            }
        }

        /// <summary>
        /// 页面单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // This closes the whole window that hosts this control, not just this view.
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 页面卷滚
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_ContentHost_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.ScrollViewer).ScrollToTop();
        }
    }
}
