/*
 * Holds two unrelated notifications: field descriptions of a layer changing, and a map member
 * reconnecting to its data. Each is an args class holding one object plus an event class reached
 * through the aggregator of the internal FrameworkApplication, aliased Model. Neither event class
 * offers a token overload of Unsubscribe, so a subscriber keeps the delegate it registered and
 * later passes that same delegate back.
 */
using System;
using ArcGIS.Core.Events;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The layer whose field descriptions changed (as the map authoring service reports it).</summary>
  public sealed class LayerFieldDescriptionChangedEventsArgs : EventArgs
  {
    public LayerFieldDescriptionChangedEventsArgs(Layer parentLayer)
    {
      ParentLayer = parentLayer;
    }

    /// <summary>
    /// Stored as given when the args are built; nothing here checks it for null.
    /// </summary>
    public Layer ParentLayer { get; }
  }

  /// <summary>Raised when the field descriptions (aliases, visibility, formats) of a layer change.</summary>
  public sealed class LayerFieldDescriptionChangedEvents : CompositePresentationEvent<LayerFieldDescriptionChangedEventsArgs>
  {
    /// <summary>
    /// The flag is forwarded to Register unchanged; the token comes back, but this class removes
    /// registrations only by delegate.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerFieldDescriptionChangedEventsArgs> action, bool keepSubscriberAlive = false) =>
      Model.EventAggregator.GetEvent<LayerFieldDescriptionChangedEvents>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LayerFieldDescriptionChangedEventsArgs> action) =>
      Model.EventAggregator.GetEvent<LayerFieldDescriptionChangedEvents>().Unregister(action);

    /// <summary>
    /// Internal, so only this assembly broadcasts field-description changes.
    /// </summary>
    internal static void Publish(LayerFieldDescriptionChangedEventsArgs args) =>
      Model.EventAggregator.GetEvent<LayerFieldDescriptionChangedEvents>().Broadcast(args);
  }

  /// <summary>The map member whose data source was found again.</summary>
  public sealed class MapMemberConnectionStatusReconnectedEventArgs : EventArgs
  {
    public MapMemberConnectionStatusReconnectedEventArgs(MapMember mapMember)
    {
      MapMember = mapMember;
    }

    public MapMember MapMember { get; }
  }

  /// <summary>Raised when a map member's connection status turns from broken to connected.</summary>
  public sealed class MapMemberConnectionStatusReconnectedEvent : CompositePresentationEvent<MapMemberConnectionStatusReconnectedEventArgs>
  {
    /// <summary>
    /// Same registration pattern as the field-description event, under its own event type, so the
    /// two sets of handlers never receive each other's broadcasts.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapMemberConnectionStatusReconnectedEventArgs> action, bool keepSubscriberAlive = false) =>
      Model.EventAggregator.GetEvent<MapMemberConnectionStatusReconnectedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<MapMemberConnectionStatusReconnectedEventArgs> action) =>
      Model.EventAggregator.GetEvent<MapMemberConnectionStatusReconnectedEvent>().Unregister(action);

    /// <summary>
    /// Internal; the reconnection notice is raised only from within this assembly.
    /// </summary>
    internal static void Publish(MapMemberConnectionStatusReconnectedEventArgs args) =>
      Model.EventAggregator.GetEvent<MapMemberConnectionStatusReconnectedEvent>().Broadcast(args);
  }
}
