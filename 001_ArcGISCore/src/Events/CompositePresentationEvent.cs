/*
 * Keeps a set of subscriptions for one payload type and calls their actions synchronously on
 * Broadcast. Register and the two Unregister overloads change the set and return or consume tokens
 * that wrap the EventSubscription. OnFirstRegister runs when the set goes from empty to one entry.
 * OnLastUnregister runs when a removal empties it, including when Broadcast prunes subscriptions
 * whose Action has become null. Reads and changes of the set happen under a lock on the set
 * itself, while hooks and subscriber actions run after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Events
{
  /// <summary>
  /// This presentation event collects all the delegates to notify and then calls them in the order they
  /// were registered.
  /// 
  /// </summary>
  /// <remarks>
  /// This event is intended for use in the View or ViewModel to allow subviews and viewmodels to communicate.
  /// These events are not intended for cross plugin communication.
  /// </remarks>
  public abstract class CompositePresentationEvent<TPayload> : EventBase
  {
    /// <summary>
    /// The set is also the lock object that the members take before they read or change it.
    /// </summary>
    private readonly HashSet<EventSubscription<TPayload>> _subscriptions = new HashSet<EventSubscription<TPayload>>();

    public CompositePresentationEvent()
    {
    }

    /// <summary>
    /// The empty-to-nonempty check and the Add happen inside the same lock, so only the Register
    /// that finds the set empty fires OnFirstRegister. The hook is called after the lock is
    /// released.
    /// </summary>
    protected internal SubscriptionToken Register(Action<TPayload> action, bool keepSubscriberAlive = false)
    {
            if (action == null)
            {
              throw new ArgumentNullException("action");
            }
      EventSubscription<TPayload> eventSubscription = new EventSubscription<TPayload>(action, keepSubscriberAlive);
      bool wasEmpty = false;
      lock (this._subscriptions)
      {
        if (this._subscriptions.Count == 0)
          wasEmpty = true;
        this._subscriptions.Add(eventSubscription);
      }
      if (wasEmpty)
        OnFirstRegister();
      return new StrongSubscriptionToken<TPayload>(eventSubscription);
    }

    /// <summary>
    /// Returns false for a null token and for any token that is not a StrongSubscriptionToken of
    /// this payload type, so a token from an event with a different payload never matches.
    /// </summary>
    protected internal bool Contains(SubscriptionToken token)
    {
            if (token == null)
            {
              return false;
            }
      // A token whose EventSubscription is null is treated as not registered.
      EventSubscription<TPayload> eventSubscription = (token as StrongSubscriptionToken<TPayload>)?.EventSubscription;
            if (eventSubscription == null)
            {
              return false;
            }
      lock (this._subscriptions)
        return this._subscriptions.Contains(eventSubscription);
    }

    /// <summary>
    /// Compares each subscription's Action with the given delegate using delegate equality, which
    /// checks both the target and the method, and stops at the first match.
    /// </summary>
    protected internal bool Contains(Action<TPayload> subscriber)
    {
      lock (this._subscriptions)
        return this._subscriptions.FirstOrDefault<EventSubscription<TPayload>>((Func<EventSubscription<TPayload>, bool>) (evt => (Delegate) evt.Action == (Delegate) subscriber)) != null;
    }

    protected internal bool ContainsAny()
    {
      lock (this._subscriptions)
        return this._subscriptions.Count > 0;
    }

    protected virtual void OnFirstRegister()
    {
    }

    protected virtual void OnLastUnregister()
    {
    }

    /// <summary>
    /// OnLastUnregister fires only when this call actually removed an entry and left the set empty.
    /// An unknown or already removed token changes nothing in the set, but the token is still
    /// cleared.
    /// </summary>
    protected internal void Unregister(SubscriptionToken token)
    {
      StrongSubscriptionToken<TPayload> strongSubscriptionToken = token as StrongSubscriptionToken<TPayload>;
            if (strongSubscriptionToken == null)
            {
              return;
            }
      bool becameEmpty = false;
      lock (this._subscriptions)
      {
        if (this._subscriptions.Remove(strongSubscriptionToken.EventSubscription) && this._subscriptions.Count == 0)
          becameEmpty = true;
      }
      strongSubscriptionToken.Clear();
      if (!becameEmpty)
        return;
      OnLastUnregister();
    }

    /// <summary>
    /// Finds and removes only the first subscription whose Action equals the delegate. A delegate
    /// registered twice needs two calls to be fully removed.
    /// </summary>
    protected internal void Unregister(Action<TPayload> subscriber)
    {
      bool becameEmpty = false;
      lock (this._subscriptions)
      {
        EventSubscription<TPayload> eventSubscription = this._subscriptions.FirstOrDefault<EventSubscription<TPayload>>((Func<EventSubscription<TPayload>, bool>) (evt => (Delegate) evt.Action == (Delegate) subscriber));
        if (eventSubscription != null && this._subscriptions.Remove(eventSubscription) && this._subscriptions.Count == 0)
          becameEmpty = true;
      }
      if (!becameEmpty)
        return;
      OnLastUnregister();
    }

    /// <summary>
    /// Copies the live actions under the lock and calls them only after the lock is released.
    /// Handlers therefore run without the lock held, and any Register or Unregister they make does
    /// not affect this round. An exception thrown by a handler stops the remaining actions, and
    /// OnLastUnregister is not reached.
    /// </summary>
    protected internal void Broadcast(TPayload payload)
    {
      List<Action<TPayload>> actionList = new List<Action<TPayload>>(this._subscriptions.Count);
      bool becameEmpty = false;
      lock (this._subscriptions)
      {
        // The list of dead entries is created only when the first subscription with a null Action
        // is found, so a broadcast with no dead entries allocates nothing for it.
        List<EventSubscription<TPayload>> eventSubscriptionList = (List<EventSubscription<TPayload>>) null;
        foreach (EventSubscription<TPayload> subscription in this._subscriptions)
        {
          Action<TPayload> action = subscription.Action;
          if (action == null)
          {
            if (eventSubscriptionList == null)
              eventSubscriptionList = new List<EventSubscription<TPayload>>();
            eventSubscriptionList.Add(subscription);
          }
          else
            actionList.Add(action);
        }
        // Removal waits until the enumeration has finished, because a HashSet cannot be changed
        // while it is being enumerated.
        if (eventSubscriptionList != null)
        {
          foreach (EventSubscription<TPayload> subscription in eventSubscriptionList)
          {
            // Example: with three entries, one of them dead, the two live actions are called and
            // the count drops to two, so becameEmpty stays false. If the dead entry was the only
            // one, the count drops to zero and OnLastUnregister runs after the actions.
            if (this._subscriptions.Remove(subscription) && this._subscriptions.Count == 0)
              becameEmpty = true;
          }
        }
      }
      foreach (Action<TPayload> action in actionList)
        action(payload);
      if (!becameEmpty)
        return;
      OnLastUnregister();
    }
  }
}
