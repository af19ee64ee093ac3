/*
 * Code-behind that gives keyboard focus to the control's OK button once that button has loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    public partial class SetLang : UserControl
    {
        public SetLang()
        {
            InitializeComponent();
        }

        private void okbtn_Loaded(object sender, RoutedEventArgs e)
        {
            okbtn.Focus();
        }
    }
}
