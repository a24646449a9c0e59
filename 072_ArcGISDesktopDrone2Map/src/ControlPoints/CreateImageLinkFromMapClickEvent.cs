/*
 * Defines a map-click event that carries a MapPoint to subscribers through the framework event
 * aggregator. Each static method looks up the event by its type on the aggregator, so publishers
 * and subscribers share it without holding references to each other. Publish wraps the point in
 * the args class and broadcasts it to the registered actions.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Base;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
  /// <summary>
  /// A common event args that will be passed to the subscribers.
  /// </summary>
  internal sealed class CreateImageLinkFromMapClickEventArgs : EventArgs
  {
    /// <summary>
    /// Gets the MapPoint.
    /// </summary>
    public MapPoint MapPoint { get; private set; }

    /// <summary>
    /// Wraps the clicked map point.
    /// </summary>
    /// <param name="mapPoint"></param>
    public CreateImageLinkFromMapClickEventArgs(MapPoint mapPoint)
    {
      MapPoint = mapPoint;
    }
  }

  internal sealed class CreateImageLinkFromMapClickEvent : CompositePresentationEvent<CreateImageLinkFromMapClickEventArgs>
  {

    public static SubscriptionToken Subscribe(Action<CreateImageLinkFromMapClickEventArgs> action, bool keepSubscriberAlive = false)
    {
      // Returns the token that the token overload of Unsubscribe accepts; keepSubscriberAlive is
      // passed straight to Register.
      return FrameworkApplication.EventAggregator.GetEvent<CreateImageLinkFromMapClickEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<CreateImageLinkFromMapClickEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<CreateImageLinkFromMapClickEvent>().Unregister(action);
    }

    /// <summary>
    /// Counterpart to Subscribe for callers that kept the returned token rather than the delegate.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<CreateImageLinkFromMapClickEvent>().Unregister(token);
    }

    //pass in the MapPoint
    public static void Publish(MapPoint mapPoint)
    {
      FrameworkApplication.EventAggregator.GetEvent<CreateImageLinkFromMapClickEvent>().Broadcast(
          new CreateImageLinkFromMapClickEventArgs(mapPoint));
    }
  }
}
