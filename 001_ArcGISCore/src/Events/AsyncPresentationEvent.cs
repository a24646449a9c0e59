using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Core.Events
{
  /// <summary>
  /// A pub/sub/event aggregation mechanism that calls its subscribers asynchronously.
  /// 
  /// </summary>
  /// <remarks>
  /// Register the a conduit in a shared library that both sides of the interaction have
  /// access to.  This should likely be placed in something like a shared event file.
  /// </remarks>
  public abstract class AsyncPresentationEvent<TPayload> : EventBase
  {
    /// <summary>
    /// This set is the lock object for every access; any new code that reads or changes it must
    /// take the same lock.
    /// </summary>
    private readonly HashSet<EventSubscription<TPayload>> _subscriptions = new HashSet<EventSubscription<TPayload>>();

    /// <summary>
    /// Initializes a new instance of the AsyncPresentationEvent&lt;TPayload&gt; class.
    /// 
    /// </summary>
    public AsyncPresentationEvent()
    {
    }

    /// <summary>
    /// This method registers a method with the event
    /// </summary>
    /// <param name="action">The delegate.</param>
    /// <param name="keepSubscriberAlive">Flag indicating whether this delegate should stay registered with the event if a receiver is garbage collected</param>
    /// <remarks>This method registers a method with the event</remarks>
    /// <returns>An event subscription object</returns>
    public SubscriptionToken Register(Func<TPayload, Task> action, bool keepSubscriberAlive = false)
    {
            // Rejecting null here means a null Function met later can only come from a
            // subscription whose target is gone.
            if (action == null)
            {
              throw new ArgumentNullException("action");
            }
      EventSubscription<TPayload> eventSubscription = new EventSubscription<TPayload>(action, keepSubscriberAlive);
      // Records whether the set was empty under the lock, so OnFirstRegister runs after the lock
      // is released and can take locks of its own.
      bool wasEmpty = false;
      lock (this._subscriptions)
      {
        if (this._subscriptions.Count == 0)
          wasEmpty = true;
        this._subscriptions.Add(eventSubscription);
      }
      if (wasEmpty)
        OnFirstRegister();
      // Each call creates a new subscription, so registering the same delegate twice gives two
      // entries and two tokens.
      return new StrongSubscriptionToken<TPayload>(eventSubscription);
    }

    /// <summary>
    /// Checks to see if the pub-sub mechanism contains the specified token
    /// </summary>
    /// <param name="token">The token to find</param>
    /// <returns>true if the token's subscription is registered</returns>
    public bool Contains(SubscriptionToken token)
    {
      // A token of another kind or for another payload type is simply not found, with no
      // exception.
      StrongSubscriptionToken<TPayload> strongSubscriptionToken = token as StrongSubscriptionToken<TPayload>;
            if (strongSubscriptionToken == null)
            {
              return false;
            }
      lock (this._subscriptions)
        return this._subscriptions.Contains(strongSubscriptionToken.EventSubscription);
    }

    /// <summary>
    /// Checks to see if the pub-sub mechanism contains the specified delegate
    /// </summary>
    /// <param name="subscriber">The delegate to check for</param>
    /// <returns>true if the delegate is registered</returns>
    public bool Contains(Func<TPayload, Task> subscriber)
    {
      // This matches by delegate equality; if the same delegate is registered twice, this stays
      // true until both entries are removed.
      lock (this._subscriptions)
        return this._subscriptions.FirstOrDefault<EventSubscription<TPayload>>((Func<EventSubscription<TPayload>, bool>) (evt => (Delegate) evt.Function == (Delegate) subscriber)) != null;
    }

    /// <summary>
    /// Checks to see if the pub-sub mechanism has any subscribers at all
    /// </summary>
    /// <returns>true indicates there is at least 1 subscriber</returns>
    protected internal bool ContainsAny()
    {
      lock (this._subscriptions)
        return this._subscriptions.Count > 0;
    }

    /// <summary>
    /// Called when the first subscriber registers.
    /// 
    /// </summary>
    protected virtual void OnFirstRegister()
    {
    }

    /// <summary>
    /// Called when the last subscriber unregisters.
    /// 
    /// </summary>
    protected virtual void OnLastUnregister()
    {
    }

    /// <summary>
    /// This method removes this delegate from the event
    /// </summary>
    /// <param name="token">The subscription token received when registering with the event</param>
    /// <remarks>This method removes this delegate from the event</remarks>
    public void Unregister(SubscriptionToken token)
    {
      // A foreign or null token is ignored quietly.
      StrongSubscriptionToken<TPayload> strongSubscriptionToken = token as StrongSubscriptionToken<TPayload>;
            if (strongSubscriptionToken == null)
            {
              return;
            }
      bool becameEmpty = false;
      lock (this._subscriptions)
      {
        // OnLastUnregister fires only when this call is the one that removed the final entry,
        // never for a token already removed.
        if (this._subscriptions.Remove(strongSubscriptionToken.EventSubscription) && this._subscriptions.Count == 0)
          becameEmpty = true;
      }
      // Clearing the token runs even when nothing was removed, so a second Unregister with it is
      // harmless.
      strongSubscriptionToken.Clear();
      if (!becameEmpty)
        return;
      OnLastUnregister();
    }

    /// <summary>
    /// This method removes this delegate from the event
    /// </summary>
    /// <param name="subscriber">The delegate to unregister</param>
    /// <remarks>This method removes this delegate from the event</remarks>
    public void Unregister(Func<TPayload, Task> subscriber)
    {
      bool becameEmpty = false;
      lock (this._subscriptions)
      {
        // Only the first matching entry is removed; a delegate registered twice needs two calls.
        EventSubscription<TPayload> eventSubscription = this._subscriptions.FirstOrDefault<EventSubscription<TPayload>>((Func<EventSubscription<TPayload>, bool>) (evt => (Delegate) evt.Function == (Delegate) subscriber));
        if (eventSubscription != null && this._subscriptions.Remove(eventSubscription) && this._subscriptions.Count == 0)
          becameEmpty = true;
      }
      if (!becameEmpty)
        return;
      OnLastUnregister();
    }

    /// <summary>
    /// This method broadcasts through all currently registered actions
    /// </summary>
    /// <param name="payload">Data to be passed to the actions</param>
    public Task BroadcastAsync(TPayload payload)
    {
      // The delegates are copied under the lock and called outside it, so a subscriber may
      // register or unregister during the broadcast without deadlock.
      List<Func<TPayload, Task>> liveFunctions;
      bool becameEmpty = false;
      lock (this._subscriptions)
      {
        liveFunctions = new List<Func<TPayload, Task>>(this._subscriptions.Count);
        List<EventSubscription<TPayload>> eventSubscriptionList = new List<EventSubscription<TPayload>>();
        foreach (EventSubscription<TPayload> subscription in this._subscriptions)
        {
          // A null Function marks a subscription whose target is gone; it is dropped here instead
          // of being called.
          Func<TPayload, Task> function = subscription.Function;
          if (function == null)
            eventSubscriptionList.Add(subscription);
          else
            liveFunctions.Add(function);
        }
        // Dead entries are removed after the loop because the set cannot change while it is being
        // enumerated.
        foreach (EventSubscription<TPayload> subscription in eventSubscriptionList)
          this._subscriptions.Remove(subscription);
        if (eventSubscriptionList.Count > 0 && this._subscriptions.Count == 0)
          becameEmpty = true;
      }
      if (becameEmpty)
        OnLastUnregister();
      // All subscribers start at once and the task completes when every one does; with no
      // subscribers it completes at once. A subscriber that throws before returning a task throws
      // out of this call.
      return Task.WhenAll(((IEnumerable<Func<TPayload, Task>>) liveFunctions).Select<Func<TPayload, Task>, Task>((Func<Func<TPayload, Task>, Task>) (f =>
      {
        // A subscriber that returns a null task is left out, since Task.WhenAll does not accept a
        // null task.
        if (f == null)
          return (Task) null;
        return f(payload);
      })).Where<Task>((Func<Task, bool>) (t => t != null)));
    }
  }
}
