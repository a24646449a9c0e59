/*
 * Defines an event that carries no data and signals that a password should be cleared. It is
 * routed through the application's event aggregator. Each static helper fetches the aggregator's
 * instance of this event and then registers, unregisters or broadcasts on it.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.ServerConnections.Events
{
  /// <summary>
  /// Has no members, so subscribers receive only the notification itself.
  /// </summary>
  internal class PasswordToBeClearedEventArgs
  {
    public PasswordToBeClearedEventArgs()
    {
    }
  }

  internal class PasswordToBeClearedEvent : CompositePresentationEvent<PasswordToBeClearedEventArgs>
  {
    /// <summary>
    /// The returned token can be passed to Unsubscribe(SubscriptionToken) later.
    /// </summary>
    public static SubscriptionToken Subscribe(
      System.Action<PasswordToBeClearedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<PasswordToBeClearedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(System.Action<PasswordToBeClearedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<PasswordToBeClearedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<PasswordToBeClearedEvent>().Unregister(token);
    }

    public static void Publish(PasswordToBeClearedEventArgs metadataEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<PasswordToBeClearedEvent>().Broadcast(metadataEventArgs);
    }
  }
}
