using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// used internally to update the chart panel preview if a chart property changes
  /// </summary>
  public class ChartEvent : ArcGIS.Core.Events.CompositePresentationEvent<ChartEventArgs>
  {
    /// <summary>
    /// Register a chart event action
    /// </summary>
    /// <param name="action">Action</param>
    /// <param name="keepSubscriberAlive">true if the subscriber object won't be deleted (a strong reference);
    /// false if the subscriber can be deleted by the garbage collector (a weak reference)</param>
    /// <returns>The subscription token</returns>
    public static ArcGIS.Core.Events.SubscriptionToken Subscribe(
            System.Action<ChartEventArgs> action,
            bool keepSubscriberAlive = false)
    {
      // Resolves the single shared ChartEvent from the application's event aggregator, so
      // publishers and subscribers need no reference to each other.
      return FrameworkApplication.EventAggregator
          .GetEvent<ChartEvent>()
          .Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Unregister a chart event action
    /// </summary>
    /// <param name="action">Action</param>
    public static void Unsubscribe(System.Action<ChartEventArgs> action)
    {
      // Removes a registration made with this same action. Use the token overload when the token
      // from Subscribe was kept.
      FrameworkApplication.EventAggregator
          .GetEvent<ChartEvent>()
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
      FrameworkApplication.EventAggregator
          .GetEvent<ChartEvent>()
          .Unregister(token);
    }

    /// <summary>
    /// Publish a chart event.
    /// </summary>
    /// <param name="elementStyleChangedEventArgs"><see cref="ChartEventArgs"/></param>
    public static void Publish(ChartEventArgs elementStyleChangedEventArgs)
    {
      // The args instance is handed to every subscriber as is. A change one subscriber makes to it
      // is visible to the others.
      FrameworkApplication.EventAggregator
          .GetEvent<ChartEvent>()
          .Broadcast(elementStyleChangedEventArgs);
    }
  }
}
