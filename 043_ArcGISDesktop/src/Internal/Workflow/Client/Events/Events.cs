using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using Newtonsoft.Json.Linq;

using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Events
{
  /// <summary>
  /// Internal event used to publish step messages inside the application.
  /// </summary>
  internal sealed class StepMessageReceivedEvent : CompositePresentationEvent<StepMessageEventArgs>
  {
    /// <summary>
    /// Private constructor, so instances come only from the event aggregator's GetEvent.
    /// </summary>
    private StepMessageReceivedEvent()
    {
    }
    /// <summary>
    /// Subscribes the action to receive events published by the StepMessageReceivedEvent.
    /// </summary>
    /// <param name="action"></param>
    /// <param name="keepSubscriberAlive">specifies if to hold onto a strong reference to the subscriber (slower)</param>
    /// <returns></returns>
    public static SubscriptionToken Subscribe(Action<StepMessageEventArgs> action, bool keepSubscriberAlive = false)
    {
      // The module is notified before registration, including when EventAggregator is null and the
      // call returns null.
      WorkflowClientModule.MessageSubscribed();
      // Returns null when the event aggregator is not available, so callers must handle a null
      // token. With keepSubscriberAlive false the subscriber is held weakly, so an action whose
      // owner is collected stops receiving events.
      return FrameworkApplication.EventAggregator?.GetEvent<StepMessageReceivedEvent>()?.Register(action, keepSubscriberAlive);
    }
    /// <summary>
    /// Unregisters the specified action from the publisher.
    /// </summary>
    public static void Unsubscribe(Action<StepMessageEventArgs> action)
    {
      // Each unsubscribe notifies the module whether or not the action was actually registered.
      // Unbalanced calls shift any count the module keeps.
      WorkflowClientModule.MessageUnsubscribed();
      FrameworkApplication.EventAggregator?.GetEvent<StepMessageReceivedEvent>()?.Unregister(action);
    }
    /// <summary>
    /// Unregisters the specified token from the publisher.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      WorkflowClientModule.MessageUnsubscribed();
      FrameworkApplication.EventAggregator?.GetEvent<StepMessageReceivedEvent>()?.Unregister(token);
    }

    /// <summary>
    /// Publishes the event.
    /// </summary>
    internal static void Publish(StepMessageEventArgs eventArgs)
    {
      // Publishing does nothing when no event aggregator exists, and no error is raised.
      FrameworkApplication.EventAggregator?.GetEvent<StepMessageReceivedEvent>()?.Broadcast(eventArgs);
    }
  }

  /// <summary>
  /// Event args containing a message type and data as JToken.
  /// </summary>
  internal class StepMessageEventArgs : EventArgs
  {
    /// <summary>
    /// The message type published.
    /// </summary>
    public MessageType Type { get; set; }

    /// <summary>
    /// The message as JSON.
    /// </summary>
    public JToken Message { get; set; }

    /// <summary>
    /// The timestamp of the message.
    /// </summary>
    public long Timestamp { get; set; }
    
    /// <summary>
    /// Keeps the JSON token as given, without copying or validating it.
    /// </summary>
    internal static StepMessageEventArgs Create(MessageType type, JToken t, long timestamp)
    {
      return new StepMessageEventArgs() { Type = type, Message = t, Timestamp = timestamp };
    }
  }

#region Standard App events

  /// <summary>
  /// Event args containing a an object - the type of the object to use must be specified in the templated-parameter. The timestamp is also
  /// provided.
  /// </summary>
  public class AppMessageEventArgs
  {
    /// <summary>
    /// Non-generic factory so the type argument is inferred from the message. For example,
    /// Create(jobStateMsg, ts) yields AppMessageEventArgs&lt;JobStateMessage&gt;.
    /// </summary>
    internal static AppMessageEventArgs<T> Create<T>(T t, long timestamp)
    {
      return new AppMessageEventArgs<T>() { Message = t, Timestamp = timestamp };
    }
  }

  /// <summary>
  /// Event args containing a an object - the type of the object to use must be specified in the templated-parameter. The timestamp is also
  /// provided.
  /// </summary>
  public class AppMessageEventArgs<T> : EventArgs
  {
    /// <summary>
    /// The message in .NET form with the type defined by the templated parameter.
    /// </summary>
    public T Message { get; set; }

    /// <summary>
    /// The timestamp of the message.
    /// </summary>
    public long Timestamp { get; set; } 
  }
#endregion
}
