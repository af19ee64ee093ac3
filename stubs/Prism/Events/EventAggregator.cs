// Stand-in for Prism (not served by any registry): the event aggregator, one event object per
// event type, whose subscribers get every payload published.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        /// <summary>
        /// The context of the thread that made the aggregator, where UIThread subscribers run.
        /// </summary>
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                    _events[typeof(TEventType)] = existing = new TEventType { SynchronizationContext = _uiContext };
                return (TEventType)existing;
            }
        }
    }

    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }

    /// <summary>
    /// Disposing it ends the subscription.
    /// </summary>
    public class SubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;

        public SubscriptionToken(Action unsubscribe)
        {
            _unsubscribe = unsubscribe;
        }

        public void Dispose() => _unsubscribe();
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<(SubscriptionToken token, Action<TPayload> action, ThreadOption option)> _subscriptions = new List<(SubscriptionToken, Action<TPayload>, ThreadOption)>();

        /// <summary>
        /// Subscribers are held until their token is disposed, whatever keepSubscriberReferenceAlive
        /// says.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread, bool keepSubscriberReferenceAlive = false)
        {
            SubscriptionToken token = null;
            token = new SubscriptionToken(() => { lock (_subscriptions) _subscriptions.RemoveAll(s => s.token == token); });
            lock (_subscriptions)
                _subscriptions.Add((token, action, threadOption));
            return token;
        }

        public virtual void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.action == action);
        }

        /// <summary>
        /// UIThread subscribers run on the aggregator's context and the publisher waits for them.
        /// </summary>
        public virtual void Publish(TPayload payload)
        {
            List<(SubscriptionToken token, Action<TPayload> action, ThreadOption option)> subscriptions;
            lock (_subscriptions)
                subscriptions = new List<(SubscriptionToken, Action<TPayload>, ThreadOption)>(_subscriptions);
            foreach (var subscription in subscriptions)
            {
                var action = subscription.action;
                if (subscription.option == ThreadOption.BackgroundThread)
                    ThreadPool.QueueUserWorkItem(_ => action(payload));
                else if (subscription.option == ThreadOption.UIThread && SynchronizationContext != null && SynchronizationContext.Current != SynchronizationContext)
                    SynchronizationContext.Send(_ => action(payload), null);
                else
                    action(payload);
            }
        }
    }
}
