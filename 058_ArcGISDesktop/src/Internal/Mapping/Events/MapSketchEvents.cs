/*
 * Holds three argument types that carry a map view with either a sketch id or a sketch operation
 * and its stack change, and three events that carry them through the framework's event aggregator.
 * Each event class looks up its own instance with GetEvent on every call, so subscribers and the
 * internal Publish all reach the same aggregator-held event. Subscribe hands back the token from
 * Register, and either Unsubscribe overload withdraws the subscription. A finished sketch and a
 * cancelled sketch both report an int SketchId beside the map view, so a listener to both can pair
 * each outcome with its sketch.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A sketch of a map view is finished.</summary>
  public class MapSketchFinishedEventArgs : EventArgs
  {
    /// <summary>
    /// Stores every argument as given, with no checks, so geometry and attributes may arrive null.
    /// </summary>
    public MapSketchFinishedEventArgs(MapViewInternal mapView, int sketchId, Geometry geometry, IReadOnlyDictionary<string, object> attributes)
    {
      MapView = mapView;
      SketchId = sketchId;
      GeometryString = geometry;
      Attributes = attributes;
    }

    public MapViewInternal MapView { get; }

    /// <summary>
    /// The same kind of id is carried by MapSketchCancelledEventArgs, which lets a subscriber to
    /// both events tell which sketch ended.
    /// </summary>
    public int SketchId { get; }

    /// <summary>The sketch's geometry (null for a sketch that ended empty).</summary>
    public Geometry GeometryString { get; }

    /// <summary>What the sketch holds beside its geometry, by name (null when nothing).</summary>
    public IReadOnlyDictionary<string, object> Attributes { get; }
  }

  /// <summary>A sketch of a map view is cancelled.</summary>
  public class MapSketchCancelledEventArgs : EventArgs
  {
    /// <summary>
    /// Unlike the finished arguments, this carries no geometry or attributes, only the view and the
    /// sketch id.
    /// </summary>
    public MapSketchCancelledEventArgs(MapViewInternal mapView, int sketchId)
    {
      MapView = mapView;
      SketchId = sketchId;
    }

    public MapViewInternal MapView { get; }

    public int SketchId { get; }
  }

  /// <summary>An operation of a sketch of a map view is done, undone or redone.</summary>
  public class MapSketchUpdatedEventArgs : EventArgs
  {
    /// <summary>
    /// Carries no sketch id, so an update is tied only to its map view, not to a particular sketch.
    /// </summary>
    public MapSketchUpdatedEventArgs(MapViewInternal mapView, SketchOperationType sketchOperationType, SketchOperationStackChangeType sketchOperationStackChangeType)
    {
      MapView = mapView;
      SketchOperationType = sketchOperationType;
      SketchOperationStackChangeType = sketchOperationStackChangeType;
    }

    public MapViewInternal MapView { get; }

    public SketchOperationType SketchOperationType { get; }

    public SketchOperationStackChangeType SketchOperationStackChangeType { get; }
  }

  /// <summary>
  /// Carries MapSketchFinishedEventArgs, so its subscribers receive the geometry and attributes of
  /// the finished sketch.
  /// </summary>
  public sealed class MapSketchComplete : CompositePresentationEvent<MapSketchFinishedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive goes unchanged to Register, and the returned token is what
    /// Unsubscribe(SubscriptionToken) takes back.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapSketchFinishedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapSketchComplete>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// One of two ways to leave: by the delegate passed to Subscribe, or by its token.
    /// </summary>
    public static void Unsubscribe(Action<MapSketchFinishedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchComplete>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchComplete>().Unregister(token);
    }

    /// <summary>
    /// Internal, so only this assembly raises the event, while the public Subscribe lets other code
    /// listen.
    /// </summary>
    internal static void Publish(MapSketchFinishedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchComplete>().Broadcast(args);
    }
  }

  /// <summary>
  /// Built the same way as MapSketchComplete, but with the cancelled-sketch arguments.
  /// </summary>
  public sealed class MapSketchCancelled : CompositePresentationEvent<MapSketchCancelledEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapSketchCancelledEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapSketchCancelled>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapSketchCancelledEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchCancelled>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchCancelled>().Unregister(token);
    }

    internal static void Publish(MapSketchCancelledEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchCancelled>().Broadcast(args);
    }
  }

  /// <summary>
  /// Built the same way as the other two events, but with the operation and stack-change arguments.
  /// </summary>
  public sealed class MapSketchUpdated : CompositePresentationEvent<MapSketchUpdatedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapSketchUpdatedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapSketchUpdated>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapSketchUpdatedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchUpdated>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchUpdated>().Unregister(token);
    }

    internal static void Publish(MapSketchUpdatedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSketchUpdated>().Broadcast(args);
    }
  }
}
