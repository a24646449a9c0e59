using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Workflow.Client.Events
{
  /// <summary>
  /// Represents a <see cref="System.EventArgs"/> derived class for the <see cref="WorkflowConnectionChangedEvent"/>.
  /// </summary>
  public class WorkflowConnectionChangedEventArgs : System.EventArgs
  {
    /// <summary>
    /// Only this assembly creates the arguments. IsSignedIn keeps a public setter, so subscribers
    /// can still change the instance they are handed.
    /// </summary>
    internal static WorkflowConnectionChangedEventArgs Create(bool isSignedIn)
    {
      return new WorkflowConnectionChangedEventArgs()
      {
        IsSignedIn = isSignedIn
      };
    }

    /// <summary>
    /// <c>true</c> if the user is currently signed into the Workflow Manager Client.
    /// </summary>
    public bool IsSignedIn { get; set; }
  }

  /// <summary>
  /// An event that is raised when the current workflow connection changes.
  /// </summary>
  public sealed class WorkflowConnectionChangedEvent : AsyncPresentationEvent<WorkflowConnectionChangedEventArgs>
  {
    /// <summary>
    /// Outside code cannot create instances; the event instance is only reached through the event
    /// aggregator.
    /// </summary>
    private WorkflowConnectionChangedEvent() { }

    /// <summary>
    /// Subscribe to the event.
    /// </summary>
    /// <param name="action">method to call to respond to the event</param>
    /// <param name="keepSubscriberAlive"><c>true</c> if the subscriber should be held while waiting for event</param>
    /// <returns>token used to manually unsubscribe from the event.</returns>
    /// <remarks>
    /// A reference for the subscriber is held. The subscriber must periodically call Unregister to ensure it can be garbage-collected.
    /// </remarks>
    /// <seealso cref="SubscriptionToken.Dispose"/>
    /// <seealso cref="Unsubscribe(System.Func{WorkflowConnectionChangedEventArgs,Task})"/>
    /// <seealso cref="Unsubscribe(SubscriptionToken)"/>
    public static SubscriptionToken Subscribe(System.Func<WorkflowConnectionChangedEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      // If there is no event aggregator, this returns a null token instead of throwing. Callers
      // must allow for null before disposing the token.
      return FrameworkApplication.EventAggregator?
        .GetEvent<WorkflowConnectionChangedEvent>()?
        .Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unsubscribe a subscriber from this event.
    /// </summary>
    /// <param name="action">a method reference to unsubscribe.</param>
    /// <remarks>Unsubscribing a non-existant subscriber has no effect.</remarks>
    /// <seealso cref="Subscribe"/>
    public static void Unsubscribe(System.Func<WorkflowConnectionChangedEventArgs, Task> action)
    {
      // Does nothing when there is no aggregator.
      FrameworkApplication.EventAggregator?
        .GetEvent<WorkflowConnectionChangedEvent>()?
        .Unregister(action);
    }

    /// <summary>
    /// Unsubscribe a subscriber from this event.
    /// </summary>
    /// <param name="token">token identifying the subscriber to unsubscribe.</param>
    /// <seealso cref="Subscribe"/>
    public static void Unsubscribe(SubscriptionToken token)
    {
      // Like the action overload, this quietly does nothing when there is no aggregator.
      FrameworkApplication.EventAggregator?
        .GetEvent<WorkflowConnectionChangedEvent>()?
        .Unregister(token);
    }

    /// <summary>
    /// Only this assembly raises the event; subscribers can only listen.
    /// </summary>
    internal static Task PublishAsync(WorkflowConnectionChangedEventArgs eventArgs)
    {
      // The ?? Task.CompletedTask keeps callers that await this from getting a null task when no
      // aggregator exists.
      return FrameworkApplication.EventAggregator?
        .GetEvent<WorkflowConnectionChangedEvent>()?
        .BroadcastAsync(eventArgs) ?? Task.CompletedTask;
    }
  }
}
