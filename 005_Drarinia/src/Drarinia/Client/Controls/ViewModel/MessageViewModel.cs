using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Prism.Interactivity.InteractionRequest;
using System;

namespace Drarinia.Client.Controls.ViewModel
{
    /// <summary>
    /// A confirm dialog: its text, button texts and what each answer does.
    /// </summary>
    public class MessageViewModel : ViewModelBase
    {
        public string Message { get; set; }
        public string OkContent { get; set; }
        public string CancelContent { get; set; }
        public Action Action { get; set; }
        public Action FalseAction { get; set; }
        public Action CloseAction { get; set; }
        public bool FalseActionWhenClose { get; set; }
        public bool IsSepical { get; set; }
        public bool IsCustom { get; set; }
    }

    /// <summary>
    /// A message dialog; FinishInteraction runs when it is closed.
    /// </summary>
    public class EnsureViewModel : ViewModelBase
    {
        public string Message { get; set; }
        public Action FinishInteraction { get; set; }
        public MessageType MessageType { get; set; }
    }

    /// <summary>
    /// The content of a dialog opened by an interaction request, with its OK and cancel.
    /// </summary>
    public class CallBackViewModel : ViewModelBase, IInteractionRequestAware
    {
        public INotification Notification { get; set; }
        public Action FinishInteraction { get; set; }
        public RelayCommand OKCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
    }
}
