using Drarinia.Client.Common.Prism;
using System;

namespace Drarinia.Client.Common.Base
{
    public enum MessageType
    {
        Normal,
        Info,
        Error
    }

    /// <summary>
    /// What a message or confirm dialog shows and does.
    /// </summary>
    public class MessageInfo
    {
        public string Message { get; set; }
        public Action Action { get; set; }
        public MessageType MessageType { get; set; }
        public Action FalseAction { get; set; }
        public bool IsSepical { get; set; }
        public bool IsCustom { get; set; }
        public string OkContent { get; set; }
        public string CancelContent { get; set; }
        public bool FalseActionWhenClose { get; set; }
        public Action CloseAction { get; set; }
    }

    /// <summary>
    /// Publishes on the client's message bus: messages and confirms the main view model shows,
    /// and notices that any view model can receive by tag (MessageReceiver).
    /// </summary>
    public static class MessageBase
    {
        public static void Notify(string tag, object data = null)
        {
            EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Publish(new MessageEventArg { MessageTag = tag, MessageData = data });
        }

        public static void NotifyObject(string tag, object data)
        {
            Notify(tag, data);
        }

        /// <summary>
        /// Publishes, then runs the callback.
        /// </summary>
        public static void NotifyCallBack(string tag, Action callBack, object data)
        {
            Notify(tag, data);
            callBack?.Invoke();
        }

        /// <summary>
        /// Shows a message; with an action or a type, action runs when it is closed.
        /// </summary>
        public static void Info(string message, Action action = null, MessageType messageType = MessageType.Normal)
        {
            if (action == null && messageType == MessageType.Normal)
                Notify("ShowMessageInfo", message);
            else
                Notify("ShowEnsureMessageInfo", new MessageInfo { Message = message, Action = action, MessageType = messageType });
        }

        /// <summary>
        /// Asks the user; okAction or cancelAction runs on the answer, cancelAction also on
        /// closing the dialog when falseActionWhenClose.
        /// </summary>
        public static void Confirm(string message, Action okAction, Action cancelAction = null, bool falseActionWhenClose = false)
        {
            Notify("ConfirmMessageInfo", new MessageInfo { Message = message, Action = okAction, FalseAction = cancelAction, FalseActionWhenClose = falseActionWhenClose });
        }

        public static void ConfirmSepical(string message, Action okAction)
        {
            Notify("ConfirmMessageInfo", new MessageInfo { Message = message, Action = okAction, IsSepical = true });
        }

        /// <summary>
        /// A confirm with its own button texts and cancel action; closeAction runs when it is
        /// closed.
        /// </summary>
        public static void ConfirmCustom(string message, Action okAction, (bool isCustom, Action falseAction, string okContent, string cancelContent) custom, bool falseActionWhenClose, Action closeAction)
        {
            Notify("ConfirmMessageInfo", new MessageInfo
            {
                Message = message,
                Action = okAction,
                IsCustom = custom.isCustom,
                FalseAction = custom.falseAction,
                OkContent = custom.okContent,
                CancelContent = custom.cancelContent,
                FalseActionWhenClose = falseActionWhenClose,
                CloseAction = closeAction
            });
        }

        public static void CloseEmptyDialog()
        {
            Notify("CloseEmptyDialog");
        }
    }
}
