/*
 * Defines the map-level notifications: changed properties of members and maps, layers and
 * standalone tables added or removed, selection changes, new views, closed panes, removed maps,
 * layers about to be removed, and changes to the contents selection. Args classes holding
 * sequences copy them into lists at construction, turning null into empty. Each event class
 * fetches its event by type from an event aggregator for Subscribe, Unsubscribe and Publish.
 * Publishing is internal, so only this assembly raises these events; LayersRemovingEvent alone is
 * asynchronous, with its subscribers returning tasks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using Task = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>The map members whose properties changed, and which properties (hints).</summary>
  public sealed class MapMemberPropertiesChangedEventArgs : EventArgs
  {
    public MapMemberPropertiesChangedEventArgs(IEnumerable<MapMemberEventHint> eventHints, IEnumerable<MapMember> mapMembers)
    {
      // Hints and members are copied into two separate lists, and no pairing by index is enforced
      // here; null becomes empty, and later changes to the caller's sequences aren't seen by
      // subscribers.
      EventHints = eventHints?.ToList() ?? new List<MapMemberEventHint>();
      MapMembers = mapMembers?.ToList() ?? new List<MapMember>();
    }

    public IReadOnlyList<MapMemberEventHint> EventHints { get; }

    /// <summary>
    /// Exposed read-only; the backing list is a copy private to this args object.
    /// </summary>
    public IReadOnlyList<MapMember> MapMembers { get; }
  }

  /// <summary>The layers added to or removed from a map.</summary>
  public sealed class LayerEventsArgs : EventArgs
  {
    /// <summary>
    /// One args type serves both LayersAddedEvent and LayersRemovedEvent, so the list alone doesn't
    /// tell which happened; the event subscribed to does.
    /// </summary>
    public LayerEventsArgs(IEnumerable<Layer> layers)
    {
      Layers = layers?.ToList() ?? new List<Layer>();
    }

    public IReadOnlyList<Layer> Layers { get; }
  }

  /// <summary>The standalone tables added to or removed from a map.</summary>
  public sealed class StandaloneTableEventArgs : EventArgs
  {
    /// <summary>
    /// Likewise shared by the added and removed table events; the tables are copied, and null
    /// becomes empty.
    /// </summary>
    public StandaloneTableEventArgs(IEnumerable<StandaloneTable> tables)
    {
      Tables = tables?.ToList() ?? new List<StandaloneTable>();
    }

    public IReadOnlyList<StandaloneTable> Tables { get; }
  }

  /// <summary>The maps whose properties changed, and which properties (hints).</summary>
  public sealed class MapPropertyChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Like the member args: hints and maps are copied separately, and null becomes empty.
    /// </summary>
    public MapPropertyChangedEventArgs(IEnumerable<MapEventHint> eventHints, IEnumerable<Map> maps)
    {
      EventHints = eventHints?.ToList() ?? new List<MapEventHint>();
      Maps = maps?.ToList() ?? new List<Map>();
    }

    public IReadOnlyList<MapEventHint> EventHints { get; }

    public IReadOnlyList<Map> Maps { get; }
  }

  /// <summary>The map whose selection changed, and its selection now.</summary>
  public sealed class MapSelectionChangedEventArgs : EventArgs, ArcGIS.Desktop.Internal.Mapping.Events.IMapSelectionChangedEventArgsEx
  {
    /// <summary>
    /// This constructor leaves IsPointSelection false, the bool default, so a selection reported
    /// through it reads as a shape selection.
    /// </summary>
    public MapSelectionChangedEventArgs(Map map, SelectionSet selection)
    {
      Map = map;
      Selection = selection;
    }

    /// <summary>A selection made by a click (a point) rather than by a shape.</summary>
    public MapSelectionChangedEventArgs(Map map, SelectionSet selection, bool isPointSelection)
      : this(map, selection)
    {
      IsPointSelection = isPointSelection;
    }

    public Map Map { get; }

    /// <summary>
    /// Stored as given, not copied, unlike the lists in the args above; subscribers see the very
    /// selection set object the publisher passed.
    /// </summary>
    public SelectionSet Selection { get; }

    /// <summary>Whether the selection was made by a click (a point).</summary>
    public bool IsPointSelection { get; }

    /// <summary>Names the selection that made the change (empty for an ordinary one), so that its maker can ignore it.</summary>
    public string SelectionIdentifier { get; init; } = string.Empty;
  }

  /// <summary>The map pane that closed.</summary>
  public sealed class MapClosedEventArgs : EventArgs
  {
    public MapClosedEventArgs(IMapPane mapPane)
    {
      MapPane = mapPane;
    }

    public IMapPane MapPane { get; }
  }

  /// <summary>The map view an event is about.</summary>
  public class MapViewEventArgs : EventArgs
  {
    /// <summary>
    /// Not sealed, unlike the other args here, so it can be derived from; MapViewInitializedEvent
    /// and TOCSelectionChangedEvent both carry it.
    /// </summary>
    public MapViewEventArgs(MapView mapView)
    {
      MapView = mapView;
    }

    public MapView MapView { get; }
  }


  /// <summary>Raised when properties of map members change.</summary>
  public sealed class MapMemberPropertiesChangedEvent : CompositePresentationEvent<MapMemberPropertiesChangedEventArgs>
  {
    /// <summary>
    /// The flag is passed to Register unchanged; the token returned is what the token overload of
    /// Unsubscribe takes.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapMemberPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapMemberPropertiesChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// Removes by delegate, so it must be the same delegate that was subscribed; a closure built
    /// anew won't match it.
    /// </summary>
    public static void Unsubscribe(Action<MapMemberPropertiesChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapMemberPropertiesChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// Removes the registration the token names, which spares the caller from keeping the delegate.
    /// </summary>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapMemberPropertiesChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Only this assembly can call it; the args' lists are already copies, so handlers can't
    /// disturb the publisher's collections.
    /// </summary>
    internal static void Publish(MapMemberPropertiesChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapMemberPropertiesChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when layers are added to a map.</summary>
  public sealed class LayersAddedEvent : CompositePresentationEvent<LayerEventsArgs>
  {
    /// <summary>
    /// Shares LayerEventsArgs with LayersRemovedEvent but is a separate event type, so GetEvent
    /// yields its own event and subscribers of one never get the other's broadcasts.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerEventsArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayersAddedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerEventsArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersAddedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersAddedEvent>().Unregister(token);
    }

    internal static void Publish(LayerEventsArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersAddedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when layers are removed from a map.</summary>
  public sealed class LayersRemovedEvent : CompositePresentationEvent<LayerEventsArgs>
  {
    /// <summary>
    /// Raised after removal; the cancellable notice before it is LayersRemovingEvent, with its own
    /// args type.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LayerEventsArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayersRemovedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<LayerEventsArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersRemovedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersRemovedEvent>().Unregister(token);
    }

    internal static void Publish(LayerEventsArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersRemovedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when standalone tables are added to a map.</summary>
  public sealed class StandaloneTablesAddedEvent : CompositePresentationEvent<StandaloneTableEventArgs>
  {
    /// <summary>
    /// Shares StandaloneTableEventArgs with the removed-tables event; the event type alone tells
    /// additions from removals.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<StandaloneTableEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesAddedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<StandaloneTableEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesAddedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesAddedEvent>().Unregister(token);
    }

    internal static void Publish(StandaloneTableEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesAddedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when standalone tables are removed from a map.</summary>
  public sealed class StandaloneTablesRemovedEvent : CompositePresentationEvent<StandaloneTableEventArgs>
  {
    /// <summary>
    /// The removal counterpart of the added-tables event, keyed by its own type.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<StandaloneTableEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesRemovedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<StandaloneTableEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesRemovedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesRemovedEvent>().Unregister(token);
    }

    internal static void Publish(StandaloneTableEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<StandaloneTablesRemovedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when properties of maps change.</summary>
  public sealed class MapPropertyChangedEvent : CompositePresentationEvent<MapPropertyChangedEventArgs>
  {
    /// <summary>
    /// Same pattern as the member properties event, but the args list maps and map hints.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapPropertyChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapPropertyChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapPropertyChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapPropertyChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapPropertyChangedEvent>().Unregister(token);
    }

    internal static void Publish(MapPropertyChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapPropertyChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when a map view has been created and shows its map.</summary>
  public sealed class MapViewInitializedEvent : CompositePresentationEvent<MapViewEventArgs>
  {
    /// <summary>
    /// Uses the unsealed MapViewEventArgs, so a publisher may pass a derived args object, which
    /// subscribers receive typed as the base.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapViewInitializedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewInitializedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewInitializedEvent>().Unregister(token);
    }

    internal static void Publish(MapViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapViewInitializedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when the selection of a map changes.</summary>
  public sealed class MapSelectionChangedEvent : CompositePresentationEvent<MapSelectionChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapSelectionChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapSelectionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapSelectionChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSelectionChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSelectionChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Args built with the two-argument constructor report IsPointSelection false and an empty
    /// SelectionIdentifier.
    /// </summary>
    internal static void Publish(MapSelectionChangedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapSelectionChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>Raised when a map pane closes.</summary>
  public sealed class MapClosedEvent : CompositePresentationEvent<MapClosedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapClosedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapClosedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapClosedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapClosedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapClosedEvent>().Unregister(token);
    }

    /// <summary>
    /// Internal; the args hold only the closed pane, not its view or map.
    /// </summary>
    internal static void Publish(MapClosedEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapClosedEvent>().Broadcast(args);
    }
  }

  /// <summary>The path (URI) of a map removed from the project.</summary>
  public sealed class MapRemovedEventArgs : EventArgs
  {
    /// <summary>
    /// Carries only a path string, so subscribers match removed maps by path rather than by object
    /// reference.
    /// </summary>
    public MapRemovedEventArgs(string mapPath)
    {
      MapPath = mapPath;
    }

    public string MapPath { get; }
  }

  /// <summary>
  /// Raised when a map is removed from the project; Subscribe and Unsubscribe go through
  /// ArcGIS.Desktop.Framework.FrameworkApplication, while Publish goes through the internal one.
  /// </summary>
  public sealed class MapRemovedEvent : CompositePresentationEvent<MapRemovedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<MapRemovedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapRemovedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapRemovedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapRemovedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapRemovedEvent>().Unregister(token);
    }

    internal static void Publish(MapRemovedEventArgs args)
    {
      // The framework model's aggregator (the application's), read without the window class.
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.EventAggregator.GetEvent<MapRemovedEvent>().Broadcast(args);
    }
  }

  /// <summary>The layers about to be removed from a map; a subscriber may cancel.</summary>
  public sealed class LayersRemovingEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Cancel starts false, the CancelEventArgs default; the layer list is copied, and null becomes
    /// empty.
    /// </summary>
    public LayersRemovingEventArgs(IEnumerable<Layer> layers)
    {
      Layers = layers?.ToList() ?? new List<Layer>();
    }

    public IReadOnlyList<Layer> Layers { get; }
  }

  /// <summary>
  /// Raised before layers are removed from a map. Subscribers return a task, and the remover
  /// awaits them all (in the order they registered) before the layers go.
  /// </summary>
  public sealed class LayersRemovingEvent : AsyncPresentationEvent<LayersRemovingEventArgs>
  {
    /// <summary>
    /// A handler returns a Task instead of being an Action; one with nothing to await can return
    /// Task.CompletedTask.
    /// </summary>
    public static SubscriptionToken Subscribe(Func<LayersRemovingEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayersRemovingEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// The delegate must be the same Func that was subscribed for the registration to be found.
    /// </summary>
    public static void Unsubscribe(Func<LayersRemovingEventArgs, Task> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersRemovingEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<LayersRemovingEvent>().Unregister(token);
    }

    /// <summary>
    /// A single args object is handed to the broadcast, so once any subscriber sets Cancel to true
    /// it stays true unless a later one resets it; read Cancel only after the returned task
    /// completes.
    /// </summary>
    internal static Task PublishAsync(LayersRemovingEventArgs args)
    {
      return FrameworkApplication.EventAggregator.GetEvent<LayersRemovingEvent>().BroadcastAsync(args);
    }
  }

  /// <summary>Raised when the layers or tables selected in a map view's contents change.</summary>
  public sealed class TOCSelectionChangedEvent : CompositePresentationEvent<MapViewEventArgs>
  {
    /// <summary>
    /// Carries MapViewEventArgs, the view whose contents selection changed; the args don't list
    /// what is selected, so a handler looks that up itself.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<MapViewEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<TOCSelectionChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<MapViewEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<TOCSelectionChangedEvent>().Unregister(action);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<TOCSelectionChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// Internal, like the other Publish methods; only this assembly raises it.
    /// </summary>
    internal static void Publish(MapViewEventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<TOCSelectionChangedEvent>().Broadcast(args);
    }
  }
}
