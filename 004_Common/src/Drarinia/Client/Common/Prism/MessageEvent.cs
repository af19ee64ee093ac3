using Prism.Events;
using System;
using System.Collections.Generic;

namespace Drarinia.Client.Common.Prism
{
    /// <summary>
    /// One message of the client's message bus: its tag and what it carries.
    /// </summary>
    public class MessageEventArg
    {
        public string MessageTag { get; set; }

        public object MessageData { get; set; }
    }

    /// <summary>
    /// The client's message bus. Subscribers of a tag run on the UI thread, and the publisher
    /// waits for them.
    /// </summary>
    public class MessageEvent : PubSubEvent<MessageEventArg>
    {
        public SubscriptionToken Subscribe(string tag, Action<MessageEventArg> action, bool keepSubscriberReferenceAlive = false)
        {
            return Subscribe(arg =>
            {
                if (arg.MessageTag == tag)
                    action(arg);
            }, ThreadOption.UIThread, keepSubscriberReferenceAlive);
        }
    }

    public static class MessageEventExtessions
    {
        /// <summary>
        /// Keeps the subscription with the others of its owner, which end together.
        /// </summary>
        public static SubscriptionToken Register(this SubscriptionToken token, ref List<SubscriptionToken> tokens)
        {
            tokens.Add(token);
            return token;
        }
    }
}
