/*
 * Defines the notifications sent when link charts change: their settings, and the entities,
 * relationships, filter groups and filters added to them, removed from them or changed in them.
 * Each notification pairs an arguments class that holds parallel read-only lists with an event
 * class. That event class's static Subscribe, Unsubscribe and Publish reach the event of that type
 * on the application's event aggregator. A publisher builds the arguments from arrays and calls
 * the internal Publish. Subscribers register an action, get back a token, and later remove
 * themselves by that token or by the same action. Every arguments constructor turns a null array
 * into an empty one, so listeners never see a null list.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Tells that the settings of link charts changed. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartPropertiesChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Both arrays are stored without copying, and their lengths are not compared, so the publisher
    /// keeps them aligned. For example, linkCharts [A, B] with properties [P1, P2] tells that P1
    /// changed in A and P2 in B. A chart with two changed settings appears twice, as [A, A] with
    /// [P1, P2].
    /// </summary>
    public LinkChartPropertiesChangedEventArgs(LinkChart[] linkCharts, LinkChartProperty[] properties)
    {
      // Each null array becomes an empty one on its own. With linkCharts null and properties [P1],
      // LinkCharts has 0 items and Properties has 1, so there is nothing to pair.
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      Properties = properties ?? Array.Empty<LinkChartProperty>();
    }

    /// <summary>
    /// Typed as a read-only list, so listeners cannot set items through it, but the array behind it
    /// is still the one the publisher passed in.
    /// </summary>
    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartProperty> Properties { get; }
  }

  /// <summary>Occurs when the settings of link charts changed.</summary>
  public sealed class LinkChartPropertiesChangedEvent : CompositePresentationEvent<LinkChartPropertiesChangedEventArgs>
  {
    /// <summary>
    /// Registers on the aggregator's event of this type. The action overload of Unsubscribe serves
    /// callers that kept only the delegate, and the token overload serves callers that kept this
    /// return value.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartPropertiesChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartPropertiesChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartPropertiesChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartPropertiesChangedEvent>().Unregister(token);

    /// <summary>
    /// Every subscriber receives this same args object and the same arrays inside it, so no
    /// listener gets a copy of its own.
    /// </summary>
    internal static void Publish(LinkChartPropertiesChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartPropertiesChangedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that entities were added to link charts. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartEntitiesAddedEventArgs : EventArgs
  {
    /// <summary>
    /// Two parallel arrays. For example, linkCharts [A, A, B] with entities [E1, E2, E3] tells that
    /// E1 and E2 went into A and E3 into B, so a chart is repeated once for each entity added to
    /// it.
    /// </summary>
    public LinkChartEntitiesAddedEventArgs(LinkChart[] linkCharts, LinkChartEntity[] entities)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      // Falls back on its own: a null entities array with two charts leaves Entities empty while
      // LinkCharts keeps its two items.
      Entities = entities ?? Array.Empty<LinkChartEntity>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartEntity> Entities { get; }
  }

  /// <summary>Occurs when entities were added to link charts.</summary>
  public sealed class LinkChartEntitiesAddedEvent : CompositePresentationEvent<LinkChartEntitiesAddedEventArgs>
  {
    /// <summary>
    /// The action is registered on this event type alone, so a listener for added entities does not
    /// hear removals, which come through LinkChartEntitiesRemovedEvent.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartEntitiesAddedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesAddedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartEntitiesAddedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesAddedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesAddedEvent>().Unregister(token);

    /// <summary>
    /// The arguments reach subscribers as built, with no further check that the two lists have the
    /// same length.
    /// </summary>
    internal static void Publish(LinkChartEntitiesAddedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesAddedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that entities were removed from link charts. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartEntitiesRemovedEventArgs : EventArgs
  {
    /// <summary>
    /// Mirrors the added case. For example, linkCharts [A, B] with entities [E7, E8] tells that E7
    /// left A and E8 left B, and the entry at each index is read together.
    /// </summary>
    public LinkChartEntitiesRemovedEventArgs(LinkChart[] linkCharts, LinkChartEntity[] entities)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      Entities = entities ?? Array.Empty<LinkChartEntity>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartEntity> Entities { get; }
  }

  /// <summary>Occurs when entities were removed from link charts.</summary>
  public sealed class LinkChartEntitiesRemovedEvent : CompositePresentationEvent<LinkChartEntitiesRemovedEventArgs>
  {
    /// <summary>
    /// Registration here is separate from LinkChartEntitiesAddedEvent, so a listener that wants
    /// both additions and removals subscribes to each event type.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartEntitiesRemovedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartEntitiesRemovedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesRemovedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesRemovedEvent>().Unregister(token);

    /// <summary>
    /// Internal like every Publish in this file; the args object goes to each registered action
    /// unchanged.
    /// </summary>
    internal static void Publish(LinkChartEntitiesRemovedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntitiesRemovedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that properties of link chart entities changed. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartEntityPropertiesChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Three parallel arrays. For example, linkCharts [A, A], entities [E1, E1] and properties [P1,
    /// P2] tell that properties P1 and P2 of entity E1 changed in chart A, so the entity and chart
    /// repeat once for each changed property.
    /// </summary>
    public LinkChartEntityPropertiesChangedEventArgs(LinkChart[] linkCharts, LinkChartEntity[] entities, LinkChartEntityProperty[] properties)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      Entities = entities ?? Array.Empty<LinkChartEntity>();
      // Each of the three lists falls back to empty on its own, so Properties can be empty while
      // Entities and LinkCharts are not.
      Properties = properties ?? Array.Empty<LinkChartEntityProperty>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartEntity> Entities { get; }

    public IReadOnlyList<LinkChartEntityProperty> Properties { get; }
  }

  /// <summary>Occurs when properties of link chart entities changed.</summary>
  public sealed class LinkChartEntityPropertiesChangedEvent : CompositePresentationEvent<LinkChartEntityPropertiesChangedEventArgs>
  {
    /// <summary>
    /// Subscribers to this event hear property changes only; added or removed entities arrive
    /// through their own event types.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartEntityPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntityPropertiesChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartEntityPropertiesChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntityPropertiesChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntityPropertiesChangedEvent>().Unregister(token);

    internal static void Publish(LinkChartEntityPropertiesChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartEntityPropertiesChangedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that relationships were added to link charts. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartRelationshipsAddedEventArgs : EventArgs
  {
    /// <summary>
    /// For example, linkCharts [A, B] with relationships [R1, R2] tells that R1 was added to A and
    /// R2 to B. Both arrays are kept as passed, with no copy.
    /// </summary>
    public LinkChartRelationshipsAddedEventArgs(LinkChart[] linkCharts, LinkChartRelationship[] relationships)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      Relationships = relationships ?? Array.Empty<LinkChartRelationship>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartRelationship> Relationships { get; }
  }

  /// <summary>Occurs when relationships were added to link charts.</summary>
  public sealed class LinkChartRelationshipsAddedEvent : CompositePresentationEvent<LinkChartRelationshipsAddedEventArgs>
  {
    /// <summary>
    /// The action is registered only for added relationships; removals and property changes of
    /// relationships have their own event types below.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartRelationshipsAddedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsAddedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartRelationshipsAddedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsAddedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsAddedEvent>().Unregister(token);

    internal static void Publish(LinkChartRelationshipsAddedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsAddedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that relationships were removed from link charts. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartRelationshipsRemovedEventArgs : EventArgs
  {
    /// <summary>
    /// For example, linkCharts [C, C] with relationships [R4, R5] tells that both R4 and R5 were
    /// removed from chart C, so the chart appears once for each removed relationship.
    /// </summary>
    public LinkChartRelationshipsRemovedEventArgs(LinkChart[] linkCharts, LinkChartRelationship[] relationships)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      Relationships = relationships ?? Array.Empty<LinkChartRelationship>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartRelationship> Relationships { get; }
  }

  /// <summary>Occurs when relationships were removed from link charts.</summary>
  public sealed class LinkChartRelationshipsRemovedEvent : CompositePresentationEvent<LinkChartRelationshipsRemovedEventArgs>
  {
    /// <summary>
    /// keepSubscriberAlive is passed straight to Register. The returned token is what the token
    /// overload of Unsubscribe expects.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartRelationshipsRemovedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartRelationshipsRemovedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsRemovedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsRemovedEvent>().Unregister(token);

    internal static void Publish(LinkChartRelationshipsRemovedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipsRemovedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that properties of link chart relationships changed. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartRelationshipPropertiesChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Three parallel arrays. For example, linkCharts [B, B, B], relationships [R1, R2, R2] and
    /// properties [P1, P1, P3] tell that P1 changed on R1 and R2 and P3 on R2, all in chart B.
    /// </summary>
    public LinkChartRelationshipPropertiesChangedEventArgs(LinkChart[] linkCharts, LinkChartRelationship[] relationships, LinkChartRelationshipProperty[] properties)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      Relationships = relationships ?? Array.Empty<LinkChartRelationship>();
      // A null properties array leaves Properties empty even when Relationships has items, so
      // pairs exist only up to the shorter count.
      Properties = properties ?? Array.Empty<LinkChartRelationshipProperty>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartRelationship> Relationships { get; }

    public IReadOnlyList<LinkChartRelationshipProperty> Properties { get; }
  }

  /// <summary>Occurs when properties of link chart relationships changed.</summary>
  public sealed class LinkChartRelationshipPropertiesChangedEvent : CompositePresentationEvent<LinkChartRelationshipPropertiesChangedEventArgs>
  {
    /// <summary>
    /// Subscribers hear only relationship property changes; entity property changes come through
    /// LinkChartEntityPropertiesChangedEvent.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartRelationshipPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipPropertiesChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartRelationshipPropertiesChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipPropertiesChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipPropertiesChangedEvent>().Unregister(token);

    internal static void Publish(LinkChartRelationshipPropertiesChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartRelationshipPropertiesChangedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that filter groups were added to link charts. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartFilterGroupsAddedEventArgs : EventArgs
  {
    /// <summary>
    /// For example, linkCharts [A, B] with filterGroups [G1, G2] tells that G1 was added to A and
    /// G2 to B. Adding filters to a group is a separate event with its own third list.
    /// </summary>
    public LinkChartFilterGroupsAddedEventArgs(LinkChart[] linkCharts, LinkChartFilterGroup[] filterGroups)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      FilterGroups = filterGroups ?? Array.Empty<LinkChartFilterGroup>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartFilterGroup> FilterGroups { get; }
  }

  /// <summary>Occurs when filter groups were added to link charts.</summary>
  public sealed class LinkChartFilterGroupsAddedEvent : CompositePresentationEvent<LinkChartFilterGroupsAddedEventArgs>
  {
    /// <summary>
    /// Registers on the aggregator's event for added filter groups only; removed groups arrive
    /// through LinkChartFilterGroupsRemovedEvent.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartFilterGroupsAddedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsAddedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartFilterGroupsAddedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsAddedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsAddedEvent>().Unregister(token);

    internal static void Publish(LinkChartFilterGroupsAddedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsAddedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that filter groups were removed from link charts. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartFilterGroupsRemovedEventArgs : EventArgs
  {
    /// <summary>
    /// For example, linkCharts [A] with filterGroups [G3] tells that G3 was removed from A. Null
    /// for either array gives an empty list for that one only.
    /// </summary>
    public LinkChartFilterGroupsRemovedEventArgs(LinkChart[] linkCharts, LinkChartFilterGroup[] filterGroups)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      FilterGroups = filterGroups ?? Array.Empty<LinkChartFilterGroup>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartFilterGroup> FilterGroups { get; }
  }

  /// <summary>Occurs when filter groups were removed from link charts.</summary>
  public sealed class LinkChartFilterGroupsRemovedEvent : CompositePresentationEvent<LinkChartFilterGroupsRemovedEventArgs>
  {
    /// <summary>
    /// Keep the returned token, or the delegate itself, to stop listening through one of the two
    /// Unsubscribe overloads.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartFilterGroupsRemovedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartFilterGroupsRemovedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsRemovedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsRemovedEvent>().Unregister(token);

    internal static void Publish(LinkChartFilterGroupsRemovedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupsRemovedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that properties of link chart filter groups changed. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartFilterGroupPropertiesChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Three parallel arrays. For example, linkCharts [A, A], filterGroups [G1, G1] and properties
    /// [P1, P2] tell that P1 and P2 of filter group G1 changed in chart A.
    /// </summary>
    public LinkChartFilterGroupPropertiesChangedEventArgs(LinkChart[] linkCharts, LinkChartFilterGroup[] filterGroups, LinkChartFilterGroupProperty[] properties)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      FilterGroups = filterGroups ?? Array.Empty<LinkChartFilterGroup>();
      Properties = properties ?? Array.Empty<LinkChartFilterGroupProperty>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartFilterGroup> FilterGroups { get; }

    public IReadOnlyList<LinkChartFilterGroupProperty> Properties { get; }
  }

  /// <summary>Occurs when properties of link chart filter groups changed.</summary>
  public sealed class LinkChartFilterGroupPropertiesChangedEvent : CompositePresentationEvent<LinkChartFilterGroupPropertiesChangedEventArgs>
  {
    /// <summary>
    /// Subscribers hear changes to filter groups themselves; changes to the filters inside a group
    /// come through LinkChartFilterPropertiesChangedEvent.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartFilterGroupPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupPropertiesChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartFilterGroupPropertiesChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupPropertiesChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupPropertiesChangedEvent>().Unregister(token);

    internal static void Publish(LinkChartFilterGroupPropertiesChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterGroupPropertiesChangedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that filters were added to link chart filter groups. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartFiltersAddedEventArgs : EventArgs
  {
    /// <summary>
    /// Three parallel arrays name each added filter with its group and chart. For example, [A, A],
    /// [G1, G2] and [F1, F2] tell that F1 went into G1 and F2 into G2, both in chart A.
    /// </summary>
    public LinkChartFiltersAddedEventArgs(LinkChart[] linkCharts, LinkChartFilterGroup[] filterGroups, LinkChartFilter[] filters)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      FilterGroups = filterGroups ?? Array.Empty<LinkChartFilterGroup>();
      Filters = filters ?? Array.Empty<LinkChartFilter>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartFilterGroup> FilterGroups { get; }

    public IReadOnlyList<LinkChartFilter> Filters { get; }
  }

  /// <summary>Occurs when filters were added to link chart filter groups.</summary>
  public sealed class LinkChartFiltersAddedEvent : CompositePresentationEvent<LinkChartFiltersAddedEventArgs>
  {
    /// <summary>
    /// The action is registered only for added filters; removals come through
    /// LinkChartFiltersRemovedEvent.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartFiltersAddedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersAddedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartFiltersAddedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersAddedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersAddedEvent>().Unregister(token);

    internal static void Publish(LinkChartFiltersAddedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersAddedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that filters were removed from link chart filter groups. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartFiltersRemovedEventArgs : EventArgs
  {
    /// <summary>
    /// For example, linkCharts [B], filterGroups [G2] and filters [F5] tell that F5 was removed
    /// from group G2 of chart B. Entries at one index are read together.
    /// </summary>
    public LinkChartFiltersRemovedEventArgs(LinkChart[] linkCharts, LinkChartFilterGroup[] filterGroups, LinkChartFilter[] filters)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      FilterGroups = filterGroups ?? Array.Empty<LinkChartFilterGroup>();
      Filters = filters ?? Array.Empty<LinkChartFilter>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartFilterGroup> FilterGroups { get; }

    public IReadOnlyList<LinkChartFilter> Filters { get; }
  }

  /// <summary>Occurs when filters were removed from link chart filter groups.</summary>
  public sealed class LinkChartFiltersRemovedEvent : CompositePresentationEvent<LinkChartFiltersRemovedEventArgs>
  {
    /// <summary>
    /// The token from here works only with the token overload of this event's Unsubscribe, since
    /// each event type keeps its own registrations.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartFiltersRemovedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersRemovedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartFiltersRemovedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersRemovedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersRemovedEvent>().Unregister(token);

    internal static void Publish(LinkChartFiltersRemovedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFiltersRemovedEvent>().Broadcast(args);
  }

  /// <summary>
  /// Tells that properties of link chart filters changed. The lists run in parallel: the items at one position belong together.
  /// </summary>
  public sealed class LinkChartFilterPropertiesChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Four parallel arrays, the longest set in this file. For example, [A, A], [G1, G1], [F1, F1]
    /// and [P1, P2] tell that properties P1 and P2 of filter F1 in group G1 of chart A changed.
    /// </summary>
    public LinkChartFilterPropertiesChangedEventArgs(LinkChart[] linkCharts, LinkChartFilterGroup[] filterGroups, LinkChartFilter[] filters, LinkChartFilterProperty[] properties)
    {
      LinkCharts = linkCharts ?? Array.Empty<LinkChart>();
      FilterGroups = filterGroups ?? Array.Empty<LinkChartFilterGroup>();
      Filters = filters ?? Array.Empty<LinkChartFilter>();
      // Each of the four lists falls back to empty on its own, so with a null properties array
      // Properties has 0 items while the other three keep theirs.
      Properties = properties ?? Array.Empty<LinkChartFilterProperty>();
    }

    public IReadOnlyList<LinkChart> LinkCharts { get; }

    public IReadOnlyList<LinkChartFilterGroup> FilterGroups { get; }

    public IReadOnlyList<LinkChartFilter> Filters { get; }

    public IReadOnlyList<LinkChartFilterProperty> Properties { get; }
  }

  /// <summary>Occurs when properties of link chart filters changed.</summary>
  public sealed class LinkChartFilterPropertiesChangedEvent : CompositePresentationEvent<LinkChartFilterPropertiesChangedEventArgs>
  {
    /// <summary>
    /// Subscribers hear only property changes of filters; added or removed filters arrive through
    /// their own event types above.
    /// </summary>
    public static SubscriptionToken Subscribe(Action<LinkChartFilterPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterPropertiesChangedEvent>().Register(action, keepSubscriberAlive);

    public static void Unsubscribe(Action<LinkChartFilterPropertiesChangedEventArgs> action) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterPropertiesChangedEvent>().Unregister(action);

    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterPropertiesChangedEvent>().Unregister(token);

    /// <summary>
    /// The one args object, with its four shared arrays, goes to every registered action as built.
    /// </summary>
    internal static void Publish(LinkChartFilterPropertiesChangedEventArgs args) =>
      FrameworkApplication.EventAggregator.GetEvent<LinkChartFilterPropertiesChangedEvent>().Broadcast(args);
  }

}
