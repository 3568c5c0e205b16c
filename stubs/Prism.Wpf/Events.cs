// Stand-in for Prism 6 (Prism.Events), written from the program's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Only two options here: Prism also offers BackgroundThread, which runs the subscriber on a
    /// thread-pool thread.
    /// </summary>
    public enum ThreadOption { PublisherThread, UIThread }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e))
                {
                    e = new TEventType { SynchronizationContext = _context };
                    _events[typeof(TEventType)] = e;
                }
                return (TEventType)e;
            }
        }
    }

    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid _token = Guid.NewGuid();

        public bool Equals(SubscriptionToken other) => other != null && _token == other._token;
        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);
        public override int GetHashCode() => _token.GetHashCode();
    }

    /// <summary>One subscriber: its action (strong or weak), filter and thread.</summary>
    internal sealed class Subscription
    {
        public SubscriptionToken Token;
        public ThreadOption Thread;
        public SynchronizationContext Context;
        public Delegate Strong;
        public WeakReference Target;
        public System.Reflection.MethodInfo Method;
        public Delegate Filter;

        public Delegate GetAction()
        {
            if (Strong != null) return Strong;
            if (Method.IsStatic) return Delegate.CreateDelegate(ActionType, Method);
            var target = Target.Target;
            return target == null ? null : Delegate.CreateDelegate(ActionType, target, Method);
        }

        public Type ActionType;

        public bool Matches(Delegate action)
        {
            if (Strong != null) return Strong.Equals(action);
            return Method == action.Method && Target.Target == action.Target;
        }
    }

    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        internal SubscriptionToken Add(Delegate action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Delegate filter)
        {
            // Context is the subscriber's current context, falling back to the aggregator's, and
            // the filter is always held strongly. Prism uses only the aggregator's context, throws
            // for UIThread when it has none, and holds the filter as weakly as the action.
            var s = new Subscription
            {
                Thread = threadOption,
                Context = SynchronizationContext.Current ?? SynchronizationContext,
                ActionType = action.GetType(),
                Filter = filter
            };
            // Lambdas that capture nothing have a target held only by the delegate: keep them alive too.
            if (keepSubscriberReferenceAlive || action.Target == null
                || action.Target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                s.Strong = action;
            else
            {
                s.Target = new WeakReference(action.Target);
                s.Method = action.Method;
            }
            s.Token = new SubscriptionToken();
            lock (_subscriptions) _subscriptions.Add(s);
            return s.Token;
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            if (token == null) return;
            lock (_subscriptions) _subscriptions.RemoveAll(s => s.Token.Equals(token));
        }

        internal void RemoveAction(Delegate action)
        {
            lock (_subscriptions)
            {
                var s = _subscriptions.FirstOrDefault(x => x.Matches(action));
                if (s != null) _subscriptions.Remove(s);
            }
        }

        internal void InternalPublish(Func<Delegate, bool> filter, Action<Delegate> invoke)
        {
            Subscription[] list;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Strong == null && !s.Method.IsStatic && !s.Target.IsAlive);
                list = _subscriptions.ToArray();
            }
            foreach (var s in list)
            {
                var action = s.GetAction();
                if (action == null) continue;
                if (s.Filter != null && !filter(s.Filter)) continue;
                switch (s.Thread)
                {
                    case ThreadOption.UIThread:
                        // A subscriber already on its context runs inline, and with no context it
                        // runs on the publishing thread, while Prism always posts a UIThread
                        // subscriber asynchronously.
                        if (s.Context != null && s.Context != SynchronizationContext.Current)
                            s.Context.Post(_ => invoke(action), null);
                        else
                            invoke(action);
                        break;
                    default:
                        invoke(action);
                        break;
                }
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread, false);
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption) => Subscribe(action, threadOption, false);
        public virtual SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            => Add(action, threadOption, keepSubscriberReferenceAlive, null);

        public virtual void Publish() => InternalPublish(f => true, a => ((Action)a)());
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread, false, null);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false, null);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
            => Add(action, threadOption, keepSubscriberReferenceAlive, filter);

        public virtual void Publish(TPayload payload)
            => InternalPublish(f => ((Predicate<TPayload>)f)(payload), a => ((Action<TPayload>)a)(payload));

        public virtual void Unsubscribe(Action<TPayload> subscriber) => RemoveAction(subscriber);
    }
}
