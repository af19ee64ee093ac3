/*
 * Code-behind for the AddSentencePair view, which only loads its XAML layout with no further
 * logic.
 */
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
    /// AddSentencePair.xaml 的交互逻辑
    /// </summary>
    public partial class AddSentencePair : UserControl
    {
        public AddSentencePair()
        {
            this.InitializeComponent();
        }
    }
}
