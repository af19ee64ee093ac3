using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// Content of the first-memory / add-memory dialog (CallFirstMemoryRequest).
    /// </summary>
    public partial class FirstMemory : UserControl
    {
        public FirstMemory()
        {
            InitializeComponent();
        }
    }
}
