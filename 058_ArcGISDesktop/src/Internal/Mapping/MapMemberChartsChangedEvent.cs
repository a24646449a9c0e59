using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// used internally to inform the chart pane that charts have been updated
  /// </summary>
  public class MapMemberChartsChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<MapMemberChartsChangedEventArgs>
  {
    /// <summary>
    /// Register a map member charts changed action
    /// </summary>
    /// <param name="action">Action</param>
    /// <param name="keepSubscriberAlive">true if the subscriber object won't be deleted (a strong reference);
    /// false if the subscriber can be deleted by the garbage collector (a weak reference)</param>
    /// <returns>The subscription token</returns>
    public static ArcGIS.Core.Events.SubscriptionToken Subscribe(
            System.Action<MapMemberChartsChangedEventArgs> action,
            bool keepSubscriberAlive = false)
    {
      // Resolves the one shared MapMemberChartsChangedEvent from the event aggregator. With the
      // default weak reference, keep the subscriber alive elsewhere or it may stop receiving
      // notices.
      return FrameworkApplication.EventAggregator
          .GetEvent<MapMemberChartsChangedEvent>()
          .Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unregister a map member charts changed action
    /// </summary>
    /// <param name="action">Action</param>
    public static void Unsubscribe(System.Action<MapMemberChartsChangedEventArgs> action)
    {
      // Only removes a registration made with this same action.
      FrameworkApplication.EventAggregator
          .GetEvent<MapMemberChartsChangedEvent>()
          .Unregister(action);
    }

    /// <summary>
    /// Unsubscribe using a Subscription token
    /// </summary>
    /// <param name="token">Subscription token</param>
    /// <remarks>This is the preferred way to unsubscribe if you used the subscribe
    /// method that returned a subscription token</remarks>
    public static void Unsubscribe(ArcGIS.Core.Events.SubscriptionToken token)
    {
      // Prefer this overload when the token returned by Subscribe was kept.
      FrameworkApplication.EventAggregator
          .GetEvent<MapMemberChartsChangedEvent>()
          .Unregister(token);
    }

    /// <summary>
    /// Publish a map member charts changed event.
    /// </summary>
    /// <param name="elementStyleChangedEventArgs"><see cref="MapMemberChartsChangedEventArgs"/></param>
    public static void Publish(MapMemberChartsChangedEventArgs elementStyleChangedEventArgs)
    {
      // Every current subscriber gets the same args instance, so subscribers must not modify it
      // for each other.
      FrameworkApplication.EventAggregator
          .GetEvent<MapMemberChartsChangedEvent>()
          .Broadcast(elementStyleChangedEventArgs);
    }
  }
}
