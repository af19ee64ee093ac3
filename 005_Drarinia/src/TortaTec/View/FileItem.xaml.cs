/*
 * Code-behind exposing an ImageSize dependency property. It is registered with a default of 16,
 * but the constructor sets a local value of 24, which takes precedence over style setters.
 */
using System.Windows;
using System.Windows.Controls;


namespace TortaTec.View
{
    /// <summary>
    /// FileItem.xaml 的交互逻辑
    /// </summary>
    public partial class FileItem : UserControl
    {
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(FileItem), new PropertyMetadata(16.0));

        public FileItem()
        {
            InitializeComponent();
            this.ImageSize = 24;
        }


        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

    }
}
