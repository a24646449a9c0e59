/*
 * Publishes job state messages through the application's event aggregator and lets callers
 * register and unregister handlers for them. Subscribe and both Unsubscribe overloads notify
 * WorkflowClientModule before touching the aggregator, while Publish does not. The aggregator call
 * is skipped quietly when the aggregator or the event is null.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Events;

internal sealed class JobStateMessageEvent : CompositePresentationEvent<AppMessageEventArgs<Models.JobStateMessage>>
{
  private JobStateMessageEvent() { }
  /// <summary>
  /// Returns null when no aggregator is available, but the module is notified either way. With
  /// keepSubscriberAlive false, the aggregator holds the handler only weakly.
  /// </summary>
  public static SubscriptionToken Subscribe(Action<AppMessageEventArgs<Models.JobStateMessage>> action, bool keepSubscriberAlive = false)
  {
    WorkflowClientModule.MessageSubscribed();
    return FrameworkApplication.EventAggregator?
      .GetEvent<JobStateMessageEvent>()?
      .Register(action, keepSubscriberAlive);
  }

  public static void Unsubscribe(Action<AppMessageEventArgs<Models.JobStateMessage>> action)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<JobStateMessageEvent>()?
      .Unregister(action);
  }
  /// <summary>
  /// Removes by the token Subscribe returned, which suits handlers written as lambdas that were not
  /// kept in a variable.
  /// </summary>
  public static void Unsubscribe(SubscriptionToken token)
  {
    WorkflowClientModule.MessageUnsubscribed();
    FrameworkApplication.EventAggregator?
      .GetEvent<JobStateMessageEvent>()?
      .Unregister(token);
  }
  internal static void Publish(AppMessageEventArgs<Models.JobStateMessage> eventArgs)
  {
    FrameworkApplication.EventAggregator?.GetEvent<JobStateMessageEvent>()?
      .Broadcast(eventArgs);
  }
}
