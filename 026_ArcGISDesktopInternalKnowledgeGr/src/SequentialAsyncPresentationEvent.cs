#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Represents a presentation event that dispatches callbacks sequentially allowing the callbacks to block execution
  /// </summary>
  public abstract class SequentialAsyncPresentationEvent<TPayload> : EventBase
  {
    private readonly HashSet<EventSubscription<TPayload>> _subscriptions = new HashSet<EventSubscription<TPayload>>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SequentialAsyncPresentationEvent{TPayload}"/> class.
    /// </summary>
    public SequentialAsyncPresentationEvent() : base()
    {

    }

    /// <summary>
    /// Registers an awaitable  with the event.
    /// </summary>
    /// <param name="action">The the awaitable</param>
    /// <param name="keepSubscriberAlive">Indicates if event publisher should hold a strong reference to the subscriber</param>
    public SubscriptionToken Register(Func<TPayload, Task> action, bool keepSubscriberAlive = false)
    {
      if (action == null)
      {
        throw new ArgumentNullException(nameof(action));
      }

      EventSubscription<TPayload> eventSubscription = new EventSubscription<TPayload>(action, keepSubscriberAlive);
      // The hook is called after the lock is released so it can call back into this event; two
      // racing first registrations can only see an empty set once.
      bool hasFirstRegister = false;
      lock (_subscriptions)
      {
        if (_subscriptions.Count == 0)
          hasFirstRegister = true;
        _subscriptions.Add(eventSubscription);
      }
      if (hasFirstRegister)
        OnFirstRegister();
      return new StrongSubscriptionToken<TPayload>(eventSubscription);
    }

    public bool Contains(SubscriptionToken token)
    {
      // Tokens from other event types are never contained.
      if (token is not StrongSubscriptionToken<TPayload> strongSubscriptionToken)
        return false;

      lock (_subscriptions)
      {
        return _subscriptions.Contains(strongSubscriptionToken.EventSubscription);
      }
    }

    public bool Contains(Func<TPayload, Task> subscriber)
    {
      lock (_subscriptions)
      {
        // Matches by delegate equality, and weak entries are rebuilt on every comparison, so an
        // expired entry never matches.
        return _subscriptions.FirstOrDefault(evt => evt.Function == subscriber) != null;
      }
    }

    /// <summary>
    /// Determines if there is at least one subscription for this event.
    /// </summary>
    /// <returns>
    /// <see langword="true" /> if there is at least one subscription for this event, <see langword="false" /> if there are no subscriptions.
    /// </returns>
    protected internal bool ContainsAny()
    {
      lock (_subscriptions)
      {
        return _subscriptions.Count > 0;
      }
    }

    /// <summary>
    /// Allows for the case where they event was just registered.
    /// </summary>
    protected virtual void OnFirstRegister() { }

    /// <summary>
    /// Allows for the case where they event was just unregistered.
    /// </summary>
    protected virtual void OnLastUnregister() { }

    /// <summary>
    /// Removes a subscriber registration.
    /// </summary>
    /// <param name="token">The token returned by <see cref="Register(Func{TPayload, Task}, Boolean)"/> which identifies the subscription.</param>
    public void Unregister(SubscriptionToken token)
    {
      if (token is not StrongSubscriptionToken<TPayload> strongSubscriptionToken)
        return;

      bool hasLastUnregister = false;
      lock (_subscriptions)
      {
        // Removing a token that is already gone leaves the count unchanged and never fires
        // OnLastUnregister twice.
        if (_subscriptions.Remove(strongSubscriptionToken.EventSubscription))
        {
          if (_subscriptions.Count == 0)
            hasLastUnregister = true;
        }
      }
      strongSubscriptionToken.Clear();

      if (hasLastUnregister)
        OnLastUnregister();
    }

    /// <summary>
    /// Removes a subscription to the event.
    /// </summary>
    /// <param name="subscriber">The handler that should be removed from the event.</param>
    public void Unregister(Func<TPayload, Task> subscriber)
    {
      bool hasLastUnregister = false;
      lock (_subscriptions)
      {
        // Delegates compare by target and method, so any equal delegate finds the subscription;
        // only the first match is removed if the same handler was registered more than once.
        EventSubscription<TPayload> item = _subscriptions.FirstOrDefault(evt => evt.Function == subscriber);
        if (item != null && _subscriptions.Remove(item))
        {
          if (_subscriptions.Count == 0)
            hasLastUnregister = true;
        }
      }
      if (hasLastUnregister)
        OnLastUnregister();
    }
    /// <summary>
    /// Publishes sequentially an event that can be awaited by its subscribers.
    /// </summary>
    public async Task BroadcastSequentialAsync(TPayload payload)
    {
      // Use a separate list to construct the list of event handlers to avoid 
      // issues with handlers unsubscribing as part of their execution.
      List<Func<TPayload, Task>> executionStrategies = null;
      // The snapshot is taken under the lock but the handlers run outside it, so a handler may
      // register or unregister without deadlocking; changes take effect on the next broadcast.
      // Expired subscriptions are removed here, yet OnLastUnregister is not raised for them.
      lock (_subscriptions)
      {
        executionStrategies = new List<Func<TPayload, Task>>(_subscriptions.Count);
        List<EventSubscription<TPayload>> subscriptionsToRemove = new List<EventSubscription<TPayload>>();
        foreach (EventSubscription<TPayload> subscriber in _subscriptions)
        {
          Func<TPayload, Task> function = subscriber.Function;
          if (function == null)
          {
            // All references are gone no need to track this anymore.
            subscriptionsToRemove.Add(subscriber);
            continue;
          }
          executionStrategies.Add(function);
        }

        // Remove all subscriptions that are no longer valid.
        foreach (EventSubscription<TPayload> invalidSubscription in subscriptionsToRemove)
        {
          _subscriptions.Remove(invalidSubscription);
        }
      }

      // Each handler is awaited before the next starts, so handlers run one at a time in HashSet
      // order, which is not registration order. An exception from one handler stops the rest and
      // surfaces from this task.
      foreach (Func<TPayload, Task> strategy in executionStrategies)
      {
        await strategy(payload);
      }
    }

  }

  internal class EventSubscription<TPayload>
  {
    private readonly object _strongReference;

    private readonly WeakReference _weakReference;

    private readonly MethodInfo _method;

    private readonly Type _delegateType;

    internal EventSubscription(Action<TPayload> action, bool keepSubscriberAlive)
    {
      if (keepSubscriberAlive)
      {
        _strongReference = action;
        return;
      }

      // Only the target is held weakly and the delegate is rebuilt on each read, so a handler
      // whose owner is collected yields null and is dropped on the next broadcast instead of
      // leaking the owner.
      _weakReference = new WeakReference(action.Target);
      _method = action.Method;
      _delegateType = action.GetType();
    }

    internal EventSubscription(Func<TPayload, Task> func, bool keepSubscriberAlive)
    {
      if (keepSubscriberAlive)
      {
        _strongReference = func;
        return;
      }

      _weakReference = new WeakReference(func.Target);
      _method = func.Method;
      _delegateType = func.GetType();
    }

    internal object StrongReference
    {
      get
      {
        // Returns the weak target only while alive; strong subscriptions return null because the
        // event already keeps them alive.
        if (_weakReference == null || !_weakReference.IsAlive)
          return null;

        return _weakReference.Target;
      }
    }

    internal Action<TPayload> Action
    {
      get
      {
        if (_strongReference != null)
          return _strongReference as Action<TPayload>;

        // Static methods have no target to collect, so a weak static subscription never expires
        // and is rebuilt with a null target each time.
        if (_method.IsStatic)
        {
          return Delegate.CreateDelegate(_delegateType, null, _method) as Action<TPayload>;
        }

        object target = _weakReference.Target;
        if (target != null)
          return Delegate.CreateDelegate(_delegateType, target, _method) as Action<TPayload>;

        return null;
      }
    }

    internal Func<TPayload, Task> Function
    {
      get
      {
        if (_strongReference != null)
          return _strongReference as Func<TPayload, Task>;

        if (_method.IsStatic)
        {
          return Delegate.CreateDelegate(_delegateType, null, _method) as Func<TPayload, Task>;
        }

        object target = _weakReference.Target;
        if (target != null)
          return Delegate.CreateDelegate(_delegateType, target, _method) as Func<TPayload, Task>;

        return null;
      }
    }

  }

  internal class StrongSubscriptionToken<TPayload> : SubscriptionToken
  {
    private object _strongReference;
    private readonly EventSubscription<TPayload> _eventSubscription;

    public override bool Equals(SubscriptionToken other)
    {
      if (other is not StrongSubscriptionToken<TPayload> otherToken)
      {
        return false;
      }
      return this._eventSubscription == otherToken._eventSubscription;
    }

    internal StrongSubscriptionToken(EventSubscription<TPayload> eventSubscription)
    {
      _eventSubscription = eventSubscription;
      // The token holds the subscriber's target strongly, so a weak subscription stays alive while
      // the returned token is held; Clear releases it on unregister.
      _strongReference = eventSubscription.StrongReference;
    }

    internal EventSubscription<TPayload> EventSubscription => _eventSubscription;

    internal void Clear()
    {
      _strongReference = null;
    }
  }
}
