/*
 * Defines one event type per step message kind: a generic received message, started, progress,
 * stopped, warning stopped, error, finished, stopping, paused, cancelled and info required. Each
 * is a thin static wrapper over the application's event aggregator. Publish broadcasts to the
 * handlers registered through Subscribe, and a handler is removed by passing either the same
 * delegate or the token that Subscribe returned. Subscribe and Unsubscribe tell
 * WorkflowClientModule first, whatever the aggregator then does, and Publish does not. Several
 * kinds share a payload type but remain separate events, so a handler hears only the kind it
 * subscribed to.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Events;
/// <summary>
/// Carries step messages in the non-generic StepMessageEventArgs form, where the kind is a
/// MessageType field and the payload stays untyped JSON, unlike the typed events below.
/// </summary>
internal sealed class StepMessageReceivedEvent : CompositePresentationEvent<StepMessageEventArgs>
{
  /// <summary>
  /// The private constructor stops other code from creating instances; the instance used comes from
  /// the aggregator's GetEvent.
  /// </summary>
  private StepMessageReceivedEvent() { }

  /// <summary>
  /// Returns the token to pass to Unsubscribe, or null when the aggregator or the event is missing;
  /// WorkflowClientModule is notified before that check.
  /// </summary>
  public static SubscriptionToken Subscribe(Action<StepMessageEventArgs> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
      .GetEvent<StepMessageReceivedEvent>()?
      .Register(action, keepSubscriberAlive);
  }

  /// <summary>
  /// Removes a handler by the delegate it was registered with; the module is told even if that
  /// delegate was never registered.
  /// </summary>
  public static void Unsubscribe(Action<StepMessageEventArgs> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepMessageReceivedEvent>()?
      .Unregister(action);

  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepMessageReceivedEvent>()?
      .Unregister(token);

  }

  /// <summary>
  /// Broadcasts only to handlers registered for this event type; nothing is sent when the
  /// aggregator is null.
  /// </summary>
  internal static void Publish(StepMessageEventArgs eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepMessageReceivedEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Typed event for the start of a step, carrying a StepStartedMessage that AppMessageEventArgs
/// wraps with its timestamp.
/// </summary>
internal sealed class StepStartedMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepStartedMessage>>
{
  private StepStartedMessageEvent() { }

  /// <summary>
  /// With keepSubscriberAlive false, the aggregator keeps only a weak reference to the handler, so
  /// the subscriber must stay referenced elsewhere to keep receiving messages.
  /// </summary>
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepStartedMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepStartedMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepStartedMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepStartedMessageEvent>()?
      .Unregister(action);
  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepStartedMessageEvent>()?
      .Unregister(token);
  }

  /// <summary>
  /// Publishing does not notify WorkflowClientModule; only subscribing and unsubscribing do.
  /// </summary>
  internal static void Publish(AppMessageEventArgs<Models.StepStartedMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepStartedMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Typed event for a step's progress reports, each a StepProgressMessage with its timestamp.
/// </summary>
internal sealed class StepProgressMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepProgressMessage>>
{
  private StepProgressMessageEvent() { }

  /// <summary>
  /// Returns null rather than throwing when the aggregator is unavailable, so callers that store
  /// the token must allow for null.
  /// </summary>
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepProgressMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepProgressMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepProgressMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepProgressMessageEvent>()?
      .Unregister(action);
  }
  /// <summary>
  /// The token is handed to the aggregator unchecked, and the module is still notified.
  /// </summary>
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepProgressMessageEvent>()?
      .Unregister(token);
  }

  internal static void Publish(AppMessageEventArgs<Models.StepProgressMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepProgressMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Shares the StepStoppedInfoMessage payload with the warning-stopped and error events; having a
/// separate type keeps their subscribers apart.
/// </summary>
internal sealed class StepStoppedMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepStoppedInfoMessage>>
{
  private StepStoppedMessageEvent() { }
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepStoppedInfoMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepStoppedMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepStoppedInfoMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepStoppedMessageEvent>()?
      .Unregister(action);
  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepStoppedMessageEvent>()?
      .Unregister(token);
  }

  /// <summary>
  /// Reaches only StepStoppedMessageEvent handlers, not the handlers of the other events that use
  /// the same payload.
  /// </summary>
  internal static void Publish(AppMessageEventArgs<Models.StepStoppedInfoMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepStoppedMessageEvent>()?
      .Broadcast(eventArgs);
  }
}


/// <summary>
/// Event for a step that stopped with a warning, using the same StepStoppedInfoMessage payload as
/// StepStoppedMessageEvent.
/// </summary>
internal sealed class StepWarningStoppedMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepStoppedInfoMessage>>
{
  private StepWarningStoppedMessageEvent() { }
  /// <summary>
  /// Handlers registered here are not registered with StepStoppedMessageEvent, so code that must
  /// react to every kind of stop subscribes to each event it needs.
  /// </summary>
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepStoppedInfoMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepWarningStoppedMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepStoppedInfoMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepWarningStoppedMessageEvent>()?
      .Unregister(action);
  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepWarningStoppedMessageEvent>()?
      .Unregister(token);
  }

  /// <summary>
  /// GetEvent is resolved by this class's type, which routes the shared payload to this event's
  /// handlers alone.
  /// </summary>
  internal static void Publish(AppMessageEventArgs<Models.StepStoppedInfoMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepWarningStoppedMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Event for a step that stopped with an error, again carrying StepStoppedInfoMessage.
/// </summary>
internal sealed class StepErrorMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepStoppedInfoMessage>>
{
  private StepErrorMessageEvent() { }
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepStoppedInfoMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepErrorMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  /// <summary>
  /// Pass the same delegate instance that was subscribed, because a new lambda with the same body
  /// is a different delegate.
  /// </summary>
  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepStoppedInfoMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepErrorMessageEvent>()?
      .Unregister(action);
  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepErrorMessageEvent>()?
      .Unregister(token);
  }

  internal static void Publish(AppMessageEventArgs<Models.StepStoppedInfoMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepErrorMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Typed event for a finished step, with its own StepFinishedMessage payload.
/// </summary>
internal sealed class StepFinishedMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepFinishedMessage>>
{
  private StepFinishedMessageEvent() { }

  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepFinishedMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepFinishedMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepFinishedMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepFinishedMessageEvent>()?
      .Unregister(action);

  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepFinishedMessageEvent>()?
      .Unregister(token);

  }

  /// <summary>
  /// A null aggregator, or a null event from GetEvent, makes this call do nothing rather than
  /// throw.
  /// </summary>
  internal static void Publish(AppMessageEventArgs<Models.StepFinishedMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepFinishedMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Shares StepHaltedInfoMessage with the paused and cancelled events; this one is for a step that
/// is stopping.
/// </summary>
internal sealed class StepStoppingMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepHaltedInfoMessage>>
{
  private StepStoppingMessageEvent() { }
  /// <summary>
  /// Passing keepSubscriberAlive as true keeps the handler's owner reachable until it unsubscribes,
  /// so such handlers need an explicit Unsubscribe.
  /// </summary>
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepHaltedInfoMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepStoppingMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepHaltedInfoMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepStoppingMessageEvent>()?
      .Unregister(action);
  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepStoppingMessageEvent>()?
      .Unregister(token);
  }

  internal static void Publish(AppMessageEventArgs<Models.StepHaltedInfoMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepStoppingMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Event for a paused step, with the StepHaltedInfoMessage payload that the stopping and cancelled
/// events also use.
/// </summary>
internal sealed class StepPausedMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepHaltedInfoMessage>>
{
  private StepPausedMessageEvent() { }

  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepHaltedInfoMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepPausedMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepHaltedInfoMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepPausedMessageEvent>()?
      .Unregister(action);
  }
  /// <summary>
  /// Each Unsubscribe overload notifies the module once per call, so calling both overloads for one
  /// handler notifies it twice.
  /// </summary>
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepPausedMessageEvent>()?
      .Unregister(token);

  }

  internal static void Publish(AppMessageEventArgs<Models.StepHaltedInfoMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepPausedMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Event for a cancelled step, the third event that carries StepHaltedInfoMessage.
/// </summary>
internal sealed class StepCancelledMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepHaltedInfoMessage>>
{
  private StepCancelledMessageEvent() { }

  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepHaltedInfoMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepCancelledMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepHaltedInfoMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepCancelledMessageEvent>()?
      .Unregister(action);
  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepCancelledMessageEvent>()?
      .Unregister(token);

  }

  /// <summary>
  /// The wrapper adds no threading or error handling of its own around Broadcast.
  /// </summary>
  internal static void Publish(AppMessageEventArgs<Models.StepHaltedInfoMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepCancelledMessageEvent>()?
      .Broadcast(eventArgs);
  }
}

/// <summary>
/// Typed event carrying a StepInfoRequiredMessage with its timestamp; no other event here uses this
/// payload type.
/// </summary>
internal sealed class StepInfoRequiredMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.StepInfoRequiredMessage>>
{
  private StepInfoRequiredMessageEvent() { }

  /// <summary>
  /// As with the other events, a subscriber registered here receives only this payload kind.
  /// </summary>
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.StepInfoRequiredMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
     .GetEvent<StepInfoRequiredMessageEvent>()?
     .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.StepInfoRequiredMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepInfoRequiredMessageEvent>()?
      .Unregister(action);
  }
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<StepInfoRequiredMessageEvent>()?
      .Unregister(token);
  }

  internal static void Publish(AppMessageEventArgs<Models.StepInfoRequiredMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<StepInfoRequiredMessageEvent>()?
      .Broadcast(eventArgs);
  }
}
