// Stand-in for Prism.Events (not served by NuGet): an event aggregator with typed
// publish/subscribe, delivering on the publisher's thread.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// Without keepSubscriberReferenceAlive the subscriber's target is held weakly, so a
        /// collected subscriber is dropped instead of being kept alive by the event.
        /// </summary>
        public void Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive = false)
        {
            // This Subscribe returns nothing and there is no Unsubscribe, unlike Prism, which
            // returns a SubscriptionToken.
            lock (_subscriptions)
            {
                _subscriptions.Add(new Subscription(action, keepSubscriberReferenceAlive));
            }
        }

        public void Publish(TPayload payload)
        {
            List<Subscription> current;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.GetAction() == null);
                current = new List<Subscription>(_subscriptions);
            }
            foreach (var subscription in current)
            {
                subscription.GetAction()?.Invoke(payload);
            }
        }

        private class Subscription
        {
            private readonly Action<TPayload> _strong;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;

            public Subscription(Action<TPayload> action, bool keepAlive)
            {
                if (keepAlive || action.Target == null)
                {
                    _strong = action;
                }
                else
                {
                    _target = new WeakReference(action.Target);
                    _method = action.Method;
                }
            }

            public Action<TPayload> GetAction()
            {
                if (_strong != null)
                {
                    return _strong;
                }
                var target = _target.Target;
                return target == null ? null : (Action<TPayload>)_method.CreateDelegate(typeof(Action<TPayload>), target);
            }
        }
    }
}
