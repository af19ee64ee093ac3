using System.Windows.Controls;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    public class ModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Reads the handler once, so no subscribers or a concurrent unsubscribe means nothing is
        /// raised.
        /// </summary>
        public void RaisePropertyChanged(string PropertyName) => this.PropertyChanged?.Invoke((object)this, new System.ComponentModel.PropertyChangedEventArgs(PropertyName));
    }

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
