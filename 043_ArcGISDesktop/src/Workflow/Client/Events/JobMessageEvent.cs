using ArcGIS.Core.Events;

using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Workflow.Client.Events
{
  /// <summary>
  /// Data specific to a <see cref="JobMessageEvent"/>.
  /// </summary>
  public class JobMessageEventArgs<T> : System.EventArgs where T : JobMessage
  {
    /// <summary>
    /// The type of message
    /// </summary>
    public MessageType MessageType { get; internal set; }

    /// <summary>
    /// The message
    /// </summary>
    public T Message { get; internal set; }

    /// <summary>
    /// When the message was sent from Workflow Manager
    /// </summary>
    public long Timestamp { get; internal set; }
  }

  /// <summary>
  /// This non-generic helper exists so callers can write Create(msg, ts) and let the compiler infer
  /// T.
  /// </summary>
  internal class JobMessageEventArgs
  {
    internal static JobMessageEventArgs<T> Create<T>(T t, long timestamp) where T : JobMessage
    {
      // A null message still produces arguments, with MessageType set to Unknown and Message left
      // null.
      return new JobMessageEventArgs<T>()
      {
        Message = t,
        MessageType = t?.MessageType ?? MessageType.Unknown,
        Timestamp = timestamp
      };
    }
  }

  /// <summary>
  /// An event that occurs when the <see cref="WorkflowClientModule"/> receives a websocket message.
  /// </summary>
  public sealed class JobMessageEvent : CompositePresentationEvent<JobMessageEventArgs<JobMessage>>
  {
    /// <summary>
    /// Outside code cannot create instances; the instance comes from the event aggregator.
    /// </summary>
    private JobMessageEvent() { }

    /// <summary>
    /// Subscribe to the event.
    /// </summary>
    /// <param name="action">method to call to respond to the event</param>
    /// <param name="keepSubscriberAlive"><c>true</c> if the subscriber should be held while waiting for event</param>
    /// <returns>token used to manually unsubscribe from the event.</returns>
    /// <remarks>
    /// It should be called with same instance on the subscriber class, normally called from <see cref="Module.Initialize"/> method.
    /// 
    /// A reference for the subscriber is held. The subscriber must periodically call Unregister to ensure it can be garbage-collected.
    /// </remarks>
    /// <seealso cref="SubscriptionToken.Dispose"/>
    /// <seealso cref="WorkflowClientModule.RegisterForWorkflowMessages(System.Action{JobMessageEventArgs{JobMessage}}, bool)"/>
    public static SubscriptionToken Subscribe(System.Action<JobMessageEventArgs<JobMessage>> action, bool keepSubscriberAlive = false)
    {
      // The module is notified before registering, so the notice is sent even when there is no
      // aggregator and the token comes back null.
      WorkflowClientModule.MessageSubscribed();

      // Returns null when there is no event aggregator.
      return FrameworkApplication.EventAggregator?
        .GetEvent<JobMessageEvent>()?
        .Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribe a subscriber from this event.
    /// </summary>
    /// <param name="action">a method reference to unsubscribe.</param>
    /// <remarks>Unsubscribing a non-existant subscriber has no effect.</remarks>
    /// <seealso cref="Subscribe"/>
    /// <seealso cref="WorkflowClientModule.DeRegisterFromWorkflowMessages(System.Action{JobMessageEventArgs{JobMessage}})"/>
    public static void Unsubscribe(System.Action<JobMessageEventArgs<JobMessage>> action
            )
    {
      // This pairs with MessageSubscribed in Subscribe. It runs before the aggregator lookup, so
      // it happens even when nothing gets unregistered.
      WorkflowClientModule.MessageUnsubscribed();
      FrameworkApplication.EventAggregator?
        .GetEvent<JobMessageEvent>()?
        .Unregister(action);
    }

    /// <summary>
    /// Unsubscribe a subscriber from this event.
    /// </summary>
    /// <param name="token">token identifying the subscriber to unsubscribe.</param>
    /// <seealso cref="Subscribe"/>
    public static void Unsubscribe(SubscriptionToken token)
    {
      // The module is notified here as well, so both Unsubscribe overloads report the same way.
      WorkflowClientModule.MessageUnsubscribed();

      FrameworkApplication.EventAggregator?
        .GetEvent<JobMessageEvent>()?
        .Unregister(token);
    }

    /// <summary>
    /// Sends a Job Message to all subscribers
    /// </summary>
    /// <param name="eventArgs">The <see cref="JobMessageEventArgs{JobMessage}"/> whose message type has already been set</param>
    internal static void Publish(JobMessageEventArgs<JobMessage> eventArgs)
    {
      // Does nothing when there is no aggregator. The caller must set MessageType first, as Create
      // does.
      FrameworkApplication.EventAggregator?
        .GetEvent<JobMessageEvent>()?
        .Broadcast(eventArgs);
    }
  }
}
