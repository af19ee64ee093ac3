/*
 * Prism interaction-request payloads. MessageNotification adds only the IMessageNotification
 * interface to Confirmation, and EnsureNotification is a bare Notification subclass.
 * CallBackNotification<T> carries a list of items plus one chosen item and notifies bindings
 * whenever either reference is replaced.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Interactivity.InteractionRequest;

namespace Drarinia.Client.Common.ViewModel
{
    public class MessageNotification : Confirmation, IMessageNotification
    {
    }

    public class EnsureNotification : Notification
    {
    }

   public class CallBackNotification<T> : Confirmation, ICallBackNotification<T>, INotifyPropertyChanged
    {
        private System.Collections.Generic.IEnumerable<T> _callbackitems;
        private T _callbackItem;

        public System.Collections.Generic.IEnumerable<T> CallBackItems
        {
            get
            {
                return _callbackitems;
            }
            set
            {
                this._callbackitems = value;
                Raise("CallBackItems");
            }
        }

        public T CallBackItem
        {
            get
            {
                return _callbackItem;
            }
            set
            {
                this._callbackItem = value;
                Raise("CallBackItem");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters pass the property name explicitly, so CallerMemberName's default is never
        /// used. Replacing the collection raises the event, but changes made inside the collection
        /// do not.
        /// </summary>
        private void Raise([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
