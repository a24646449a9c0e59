/*
 * Carries elevation change details through the framework event aggregator. Two argument classes
 * hold the map, the changed ElevationSurfaceProperty and the IDs involved. A static facade fetches
 * ElevationSourcePropertyChangedEvent from FrameworkApplication.EventAggregator on every call to
 * register, unregister or broadcast. Publishers build an ElevationSourcePropertyChangedEventArgs
 * and pass it to Publish, and subscribers receive that args object.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Holds the arrays as given, with no null check or copy, so a publisher that later changes an
  /// array changes what subscribers read.
  /// </summary>
  internal class ElevationSourcePropertyChangedEventArgs : EventArgs
  {
    ArcGIS.Desktop.Mapping.Map _map;
    string[] _mapElevationSurfaceIDs;
    string[] _elevationSourceIDs;
    string[] _elevationSourceXmls;
    ElevationSurfaceProperty _prop;


    /// <summary>
    /// Parameter order differs from field order: map and prop come before elevationSourceXmls,
    /// which is last.
    /// </summary>
    internal ElevationSourcePropertyChangedEventArgs(string[] mapElevationSurfaceIDs, string[] elevationSourceIDs,
                                                    ArcGIS.Desktop.Mapping.Map map, ElevationSurfaceProperty prop, string[] elevationSourceXmls)
    {
      _mapElevationSurfaceIDs = mapElevationSurfaceIDs;
      _elevationSourceIDs = elevationSourceIDs;
      _prop = prop;
      _map = map;
      _elevationSourceXmls = elevationSourceXmls;
    }
    internal string[] ElevationSourceIDs
    {
      get { return _elevationSourceIDs; }
    }
    internal string[] MapElevationSurfaceIDs
    {
      get { return _mapElevationSurfaceIDs; }
    }
    internal Desktop.Mapping.Map Map
    {
      get { return _map; }
    }
    internal ElevationSurfaceProperty ElevationSurfaceProperty
    {
      get { return _prop; }
    }
    internal string[] ElevationSourceXmls
    {
      get { return _elevationSourceXmls; }
    }
  }

  /// <summary>The elevation surfaces (by ID) of the map whose property changed.</summary>
  internal class ElevationSurfacesPropertyChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Read-only auto-properties are set once here; ElevationSurfacesPropertyChangedEvent is the
    /// event that carries these args.
    /// </summary>
    internal ElevationSurfacesPropertyChangedEventArgs(string[] mapElevationSurfaceIDs, ArcGIS.Desktop.Mapping.Map map, ElevationSurfaceProperty prop)
    {
      MapElevationSurfaceIDs = mapElevationSurfaceIDs;
      Map = map;
      ElevationSurfaceProperty = prop;
    }

    internal string[] MapElevationSurfaceIDs { get; }

    internal Desktop.Mapping.Map Map { get; }

    internal ElevationSurfaceProperty ElevationSurfaceProperty { get; }
  }

  internal sealed class ElevationSourcePropertyChangedEvent : CompositePresentationEvent<ElevationSourcePropertyChangedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive defaults to false and goes unchanged to Register; keep the returned
    /// token to unsubscribe without holding on to the delegate.
    /// </summary>
    internal static SubscriptionToken Subscribe(Action<ElevationSourcePropertyChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ElevationSourcePropertyChangedEvent>().Register(action, keepSubscriberAlive);
    }

    internal static void Unsubscribe(Action<ElevationSourcePropertyChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSourcePropertyChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Lets a subscriber that kept the token from Subscribe unsubscribe without the original
    /// action.
    /// </summary>
    internal static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSourcePropertyChangedEvent>().Unregister(token);
    }

    internal static void Publish(ElevationSourcePropertyChangedEventArgs elevationSourcePropertyChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElevationSourcePropertyChangedEvent>().Broadcast(elevationSourcePropertyChangedEventArgs);
    }
  }
}
