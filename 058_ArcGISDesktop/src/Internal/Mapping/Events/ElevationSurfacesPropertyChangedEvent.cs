/*
 * Static facade for the surface-level counterpart of the elevation source event. Each method
 * fetches ElevationSurfacesPropertyChangedEvent from FrameworkApplication.EventAggregator, then
 * registers, unregisters or broadcasts ElevationSurfacesPropertyChangedEventArgs, which carry only
 * surface IDs, the map and the property, with no source IDs or XML.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  internal sealed class ElevationSurfacesPropertyChangedEvent : CompositePresentationEvent<ElevationSurfacesPropertyChangedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive defaults to false; unsubscribe later with either the same action or the
    /// returned token.
    /// </summary>
    internal static SubscriptionToken Subscribe(Action<ElevationSurfacesPropertyChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ElevationSurfacesPropertyChangedEvent>().Register(action, keepSubscriberAlive);
    }

    internal static void Unsubscribe(Action<ElevationSurfacesPropertyChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSurfacesPropertyChangedEvent>().Unregister(action);
    }

    internal static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSurfacesPropertyChangedEvent>().Unregister(token);
    }

    internal static void Publish(ElevationSurfacesPropertyChangedEventArgs elevationSurfacesPropertyChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSurfacesPropertyChangedEvent>().Broadcast(elevationSurfacesPropertyChangedEventArgs);
    }
  }
}
