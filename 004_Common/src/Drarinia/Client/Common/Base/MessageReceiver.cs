using Drarinia.Client.Common.Prism;
using Drarinia.Client.Common.ViewModel;
using System;

namespace Drarinia.Client.Common.Base
{
    public static class MessageReceiver
    {
        /// <summary>
        /// Runs handler with what each message of this tag carries, until the owner's
        /// subscriptions end.
        /// </summary>
        public static void MessageReceive(ViewModelBase owner, string tag, Action<object> handler)
        {
            owner.SubscriptionTokens.Add(EventAggregatorHelper.EventAggregator.GetEvent<MessageEvent>().Subscribe(tag, arg => handler(arg.MessageData)));
        }
    }
}
