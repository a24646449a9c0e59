using System;
using System.Reflection;
using System.Threading.Tasks;

namespace ArcGIS.Core.Events
{
  // A subscription holds its handler strongly, or weakly through the handler's target; the token
  // handed to the subscriber points back at it. The same pair stands, internal, in the knowledge
  // graph part for its own sequential event.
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

    public override int GetHashCode()
    {
      return _eventSubscription.GetHashCode();
    }

    internal EventSubscription<TPayload> EventSubscription => _eventSubscription;

    internal void Clear()
    {
      _strongReference = null;
    }
  }
}
