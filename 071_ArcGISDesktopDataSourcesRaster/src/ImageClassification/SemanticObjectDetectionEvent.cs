/*
 * Wraps the framework event aggregator for a single event that passes a property name and value to
 * listeners. Subscribe registers a callback and returns a token, and either that token or the same
 * delegate can later be passed to Unsubscribe. Publish broadcasts the arguments to every
 * registered callback. Each call looks up the event instance again through GetEvent.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal sealed class SemanticObjectDetectionEvent : CompositePresentationEvent<SemanticObjectDetectionEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive is passed straight to Register and defaults to false.
    /// </summary>
    public static SubscriptionToken Subscribe(System.Action<SemanticObjectDetectionEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SemanticObjectDetectionEvent>().Register(action, keepSubscriberAlive);
    }
    public static void Unsubscribe(System.Action<SemanticObjectDetectionEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SemanticObjectDetectionEvent>().Unregister(action);
    }
    /// <summary>
    /// Pass the token returned by Subscribe.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<SemanticObjectDetectionEvent>().Unregister(token);
    }
    /// <summary>
    /// Being internal, only code in this assembly can raise the event.
    /// </summary>
    internal static void Publish(SemanticObjectDetectionEventArgs eventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<SemanticObjectDetectionEvent>().Broadcast(eventArgs);
    }
  }

  /// <summary>
  /// Class that hold the event arguments for the event <see cref="SemanticObjectDetectionEvent"/>.
  /// </summary>
  internal class SemanticObjectDetectionEventArgs : System.EventArgs
  {
    /// <summary>
    /// Both values are stored as given, with no checks, so either may be null, and subscribers must
    /// cast Value according to PropertyName.
    /// </summary>
    public SemanticObjectDetectionEventArgs(string propertyName, object value)
    {
      PropertyName = propertyName;
      Value = value;
    }

    /// <summary>
    /// The name of the property that has changed.
    /// </summary>
    public string PropertyName { get; private set; }

    /// <summary>
    /// The value of the property.
    /// </summary>
    public object Value { get; private set; }
  }
}
