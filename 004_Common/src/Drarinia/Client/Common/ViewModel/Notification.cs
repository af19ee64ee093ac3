/*
 * Prism interaction-request payloads. MessageNotification and EnsureNotification add no members to
 * Prism's Confirmation and Notification. CallBackNotification<T> carries a sequence of items and a
 * single item, and raises PropertyChanged whenever either is set so that bindings refresh.
 */
using Prism.Interactivity.InteractionRequest;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Drarinia.Client.Common.ViewModel
{
    public class MessageNotification : Confirmation, IMessageNotification
    {
        public MessageNotification()
        {
        }
    }

    public class EnsureNotification : Notification
    {
        public EnsureNotification()
        {
        }
    }


    public class CallBackNotification<T> : Confirmation, ICallBackNotification<T>, INotifyPropertyChanged
    {
        private System.Collections.Generic.IEnumerable<T> _callbackitems;

        private T _callbackItem;
        public CallBackNotification()
        {
        }

        public System.Collections.Generic.IEnumerable<T> CallBackItems
        {
            get
            {
                return this._callbackitems;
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
                return this._callbackItem;
            }
            set
            {
                this._callbackItem = value;
                Raise("CallBackItem");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters pass the property name explicitly. The event fires on every set, even when
        /// the new value equals the old one.
        /// </summary>
        private void Raise([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
