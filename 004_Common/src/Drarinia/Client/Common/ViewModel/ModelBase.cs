/*
 * Minimal change notification: RaisePropertyChanged fires PropertyChanged with the given name, and
 * does nothing when no handler is attached.
 */
namespace Drarinia.Client.Common.ViewModel
{
    public class ModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string PropertyName) => this.PropertyChanged?.Invoke((object)this, new System.ComponentModel.PropertyChangedEventArgs(PropertyName));
    }
}
