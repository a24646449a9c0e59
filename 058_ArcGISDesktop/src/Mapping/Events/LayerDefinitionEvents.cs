/*
 * Three notifications from map authoring, for time, range and floor definition changes, each made
 * of an args class holding the changed member and an event class. Every event class fetches its
 * event by type from the application's event aggregator for registering, removing and
 * broadcasting. Because each event is its own type, its handlers are kept apart from the other two
 * even where the args look alike. Publishing is internal, so only this assembly raises them, and
 * subscribers elsewhere only listen.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The map member whose time definition changed (as the map authoring service reports it).</summary>
  public sealed class LayerTimeDefinitionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The member is stored as given; nothing here checks it for null or copies anything.
    /// </summary>
    public LayerTimeDefinitionChangedEventArgs(MapMember mapMember)
    {
      MapMember = mapMember;
    }

    public MapMember MapMember { get; }
  }

  /// <summary>The map member whose range definition changed (as the map authoring service reports it).</summary>
  public sealed class LayerRangeDefinitionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Same shape as the time args but a separate type, so a handler typed for one event can't be
    /// registered on the other.
    /// </summary>
    public LayerRangeDefinitionChangedEventArgs(MapMember mapMember)
    {
      MapMember = mapMember;
    }

    public MapMember MapMember { get; }
  }

  /// <summary>The layer whose floor definition changed (as the map authoring service reports it).</summary>
  public sealed class LayerFloorDefinitionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Unlike the other two args, the payload is typed as Layer rather than MapMember.
    /// </summary>
    public LayerFloorDefinitionChangedEventArgs(Layer layer)
    {
      Layer = layer;
    }

    public Layer Layer { get; }
  }

  /// <summary>Raised when the time definition of a layer or table changes.</summary>
  public sealed class LayerTimeDefinitionChangedEvent : CompositePresentationEvent<LayerTimeDefinitionChangedEventArgs>
  {
    /// <summary>
    /// The keepSubscriberAlive flag is passed to Register unchanged; the returned token is what the
    /// token overload of Unsubscribe takes.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerTimeDefinitionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayerTimeDefinitionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Removes the registration made with this delegate, so pass the same delegate that was
    /// subscribed; a closure built anew won't match it.
    /// </summary>
    public static void Unsubscribe(Action<LayerTimeDefinitionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerTimeDefinitionChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Removes the registration the token names, which spares the caller from keeping the delegate.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerTimeDefinitionChangedEvent>().Unregister(token);
    }

    internal static void Publish(LayerTimeDefinitionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerTimeDefinitionChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the range definition of a layer or table changes.</summary>
  public sealed class LayerRangeDefinitionChangedEvent : CompositePresentationEvent<LayerRangeDefinitionChangedEventArgs>
  {
    /// <summary>
    /// Same pattern as the time event, but keyed by its own type, so range and time subscribers
    /// never receive each other's broadcasts.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerRangeDefinitionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayerRangeDefinitionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerRangeDefinitionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerRangeDefinitionChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerRangeDefinitionChangedEvent>().Unregister(token);
    }

    internal static void Publish(LayerRangeDefinitionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerRangeDefinitionChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the floor definition of a layer changes.</summary>
  public sealed class LayerFloorDefinitionChangedEvent : CompositePresentationEvent<LayerFloorDefinitionChangedEventArgs>
  {
    /// <summary>
    /// Same pattern again, keyed by the floor event's type and carrying a Layer.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerFloorDefinitionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayerFloorDefinitionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerFloorDefinitionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerFloorDefinitionChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerFloorDefinitionChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Internal: only code in this assembly can broadcast a floor change.
    /// </summary>
    internal static void Publish(LayerFloorDefinitionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayerFloorDefinitionChangedEvent>().Broadcast(args);
    }
  }
}
