using Prism.Interactivity.InteractionRequest;
using System.Collections.Generic;

namespace Drarinia.Client.Common.ViewModel
{
    public interface IMessageNotification : IConfirmation
    {
    }

    /// <summary>
    /// A confirmation that carries the items a dialog offers and the one chosen back.
    /// </summary>
    public interface ICallBackNotification<T> : IConfirmation
    {
        IEnumerable<T> CallBackItems { get; set; }
        T CallBackItem { get; set; }
    }

    public interface ICallBackNotification : ICallBackNotification<object>
    {
    }

    /// <summary>
    /// The request to open one of the client's dialogs: MessageTag names the dialog, Para is what
    /// it is opened with.
    /// </summary>
    public class CallBackNotification : CallBackNotification<object>, ICallBackNotification
    {
        public string MessageTag { get; set; }

        public object Para { get; set; }
    }
}
