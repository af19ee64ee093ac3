using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    /// <summary>
    /// KRLogo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class KRLogo : Grid
    {
        public KRLogo()
        {
            // Loads the markup layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
