/*
 * Keeps a managed copy of one link chart that the engine holds. Its settings are properties that
 * raise change notification, and its entities, relationships and filter groups are observable
 * collections exposed read-only. Initialize and InitializeLinkChart fill the copy from the
 * property set the engine hands over, and the On... methods apply the additions, removals and
 * setting changes the engine reports later. Every change asked for through IInternalLinkChart goes
 * the other way: it is sent to the link chart service and leaves the local copy as it is. The
 * filtering members answer from the local filter groups alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A link chart of a map: its entities (the nodes' sources), the relationships between them,
  /// its filter groups and its settings. The engine owns the link chart; this object keeps the
  /// copy the engine hands over and hands each change on to the engine's link chart service,
  /// which calls the mapping module back with what changed.
  /// </summary>
  public sealed partial class LinkChart : MapMember, IInternalLinkChart, IInternalLinkChartFilteringExtensions
  {
    /// <summary>
    /// The mutable stores. The read-only wrappers below view these same collections, so anyone
    /// holding a wrapper sees every add and remove made here, with collection-changed notification.
    /// </summary>
    private readonly ObservableCollection<LinkChartEntity> _entities = new ObservableCollection<LinkChartEntity>();
    private readonly ObservableCollection<LinkChartRelationship> _relationships = new ObservableCollection<LinkChartRelationship>();
    private readonly ObservableCollection<LinkChartFilterGroup> _filterGroups = new ObservableCollection<LinkChartFilterGroup>();
    /// <summary>
    /// Each wrapper is created on first read and then reused, so every caller gets the same
    /// instance.
    /// </summary>
    private ReadOnlyObservableCollection<LinkChartEntity> _readOnlyEntities;
    private ReadOnlyObservableCollection<LinkChartRelationship> _readOnlyRelationships;
    private ReadOnlyObservableCollection<LinkChartFilterGroup> _readOnlyFilterGroups;

    /// <summary>
    /// Backing fields. InitializeLinkChart writes them directly by ref, while changes the engine
    /// reports later go through the private setters and SetProperty.
    /// </summary>
    private string _graphMLURI;
    private LinkChartLayoutAlgorithm _layoutAlgorithm;
    private bool _locked;
    private bool _interactiveLayoutMode;
    private bool _filterByMinLinks;
    private int _minLinks;
    private CIMLinkChartViewport _viewport;

    /// <summary>
    /// Internal, so link charts are created inside this assembly and then filled through
    /// Initialize.
    /// </summary>
    internal LinkChart() { }

    #region Properties

    /// <summary>The entities of the link chart.</summary>
    public ReadOnlyObservableCollection<LinkChartEntity> Entities => _readOnlyEntities ??= new ReadOnlyObservableCollection<LinkChartEntity>(_entities);

    /// <summary>The relationships of the link chart.</summary>
    public ReadOnlyObservableCollection<LinkChartRelationship> Relationships => _readOnlyRelationships ??= new ReadOnlyObservableCollection<LinkChartRelationship>(_relationships);

    /// <summary>The filter groups of the link chart.</summary>
    public ReadOnlyObservableCollection<LinkChartFilterGroup> FilterGroups => _readOnlyFilterGroups ??= new ReadOnlyObservableCollection<LinkChartFilterGroup>(_filterGroups);

    /// <summary>The URI of the GraphML document that holds the chart's graph.</summary>
    public string GraphMLURI
    {
      get => _graphMLURI;
      // Private setter, written by OnLinkChartPropertyChanged. Outside code asks for a new URI
      // through IInternalLinkChart.SetGraphMLURI, which sends it to the service and does not set
      // this field.
      private set => SetProperty(ref _graphMLURI, value, nameof(GraphMLURI));
    }

    /// <summary>The algorithm the chart is laid out with.</summary>
    public LinkChartLayoutAlgorithm LayoutAlgorithm
    {
      get => _layoutAlgorithm;
      private set => SetProperty(ref _layoutAlgorithm, value, nameof(LayoutAlgorithm));
    }

    /// <summary>Whether the chart's layout is locked.</summary>
    public bool Locked
    {
      get => _locked;
      private set => SetProperty(ref _locked, value, nameof(Locked));
    }

    /// <summary>Whether the chart is laid out again as it is edited.</summary>
    public bool InteractiveLayoutMode
    {
      get => _interactiveLayoutMode;
      private set => SetProperty(ref _interactiveLayoutMode, value, nameof(InteractiveLayoutMode));
    }

    /// <summary>Whether nodes with fewer links than <see cref="MinLinks"/> are hidden.</summary>
    public bool FilterByMinLinks
    {
      get => _filterByMinLinks;
      private set => SetProperty(ref _filterByMinLinks, value, nameof(FilterByMinLinks));
    }

    /// <summary>The fewest links a node shows with when the chart filters by links.</summary>
    public int MinLinks
    {
      get => _minLinks;
      private set => SetProperty(ref _minLinks, value, nameof(MinLinks));
    }

    /// <summary>The part of the chart that is shown.</summary>
    public CIMLinkChartViewport Viewport
    {
      // Holds the CIM object the engine handed over; SetViewport sends a viewport as JSON to the
      // service and does not store it here.
      get => _viewport;
      private set => SetProperty(ref _viewport, value, nameof(Viewport));
    }

    /// <summary>The filter group with the ID, or null.</summary>
    public LinkChartFilterGroup LookupLinkChartFilterGroup(string filterGroupId) =>
      _filterGroups.FirstOrDefault(group => string.Equals(group.ID, filterGroupId, StringComparison.OrdinalIgnoreCase));

    /// <summary>The entity with the ID, or null.</summary>
    public LinkChartEntity LookupLinkChartEntity(string entityId) =>
      _entities.FirstOrDefault(entity => string.Equals(entity.ID, entityId, StringComparison.OrdinalIgnoreCase));

    /// <summary>The relationship with the ID, or null.</summary>
    public LinkChartRelationship LookupLinkChartRelationship(string relationshipId) =>
      _relationships.FirstOrDefault(relationship => string.Equals(relationship.ID, relationshipId, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Null when the member has no map; the value is passed as it is to every service call below.
    /// </summary>
    private string MapPath => Map?.URI;

    /// <summary>
    /// Looked up on each use rather than kept in a field.
    /// </summary>
    private static ILinkChartService Service => MappingModule.Current.LinkChartService;

    #endregion

    #region Built from the engine

    /// <summary>
    /// Takes the member's properties and, from the link chart property set the engine hands over
    /// with them, the chart's settings, entities, relationships and filter groups.
    /// </summary>
    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      // The base takes the member's own properties first. Then only the first link chart set is
      // read; a null property set, or one without link charts, leaves the chart's own state
      // unchanged.
      base.Initialize(properties, managedProperties, creating, fireAny);
      var linkChartProperties = properties?.GetLinkCharts()?.FirstOrDefault();
      if (linkChartProperties != null)
        InitializeLinkChart(linkChartProperties, creating);
    }

    /// <summary>
    /// creating is true when the chart is first built, and then no property-changed notification is
    /// raised. On a later refresh, each setting whose value differs raises its own notification.
    /// </summary>
    internal void InitializeLinkChart(ILinkChartPropertySet properties, bool creating = true)
    {
      TrySetLinkChartProperty(properties, LinkChartProperty.GraphMLURI, ref _graphMLURI, !creating, nameof(GraphMLURI));
      TrySetLinkChartProperty(properties, LinkChartProperty.LayoutAlgorithm, ref _layoutAlgorithm, !creating, nameof(LayoutAlgorithm));
      TrySetLinkChartProperty(properties, LinkChartProperty.Locked, ref _locked, !creating, nameof(Locked));
      TrySetLinkChartProperty(properties, LinkChartProperty.InteractiveLayoutMode, ref _interactiveLayoutMode, !creating, nameof(InteractiveLayoutMode));
      TrySetLinkChartProperty(properties, LinkChartProperty.FilterByMinLinks, ref _filterByMinLinks, !creating, nameof(FilterByMinLinks));
      TrySetLinkChartProperty(properties, LinkChartProperty.MinLinks, ref _minLinks, !creating, nameof(MinLinks));
      TrySetLinkChartProperty(properties, LinkChartProperty.Viewport, ref _viewport, !creating, nameof(Viewport));

      // A collection the set leaves out (null) keeps its current content. A collection that is
      // present, even an empty one, replaces the old content entirely with new objects, so entity
      // objects held from before are no longer in the chart.
      var entities = properties.GetEntities();
      if (entities != null)
      {
        // Clear raises a single Reset on the observable collection, and each Add then raises its
        // own notification.
        _entities.Clear();
        foreach (var entityProperties in entities)
        {
          // Each entity is built with this chart as its owner and is filled from its own property
          // set.
          var entity = new LinkChartEntity(this);
          entity.Initialize(entityProperties);
          _entities.Add(entity);
        }
      }
      var relationships = properties.GetRelationships();
      if (relationships != null)
      {
        _relationships.Clear();
        foreach (var relationshipProperties in relationships)
        {
          var relationship = new LinkChartRelationship(this);
          relationship.Initialize(relationshipProperties);
          _relationships.Add(relationship);
        }
      }
      var filterGroups = properties.GetFilterGroups();
      if (filterGroups != null)
      {
        _filterGroups.Clear();
        foreach (var filterGroupProperties in filterGroups)
        {
          var filterGroup = new LinkChartFilterGroup(this);
          filterGroup.Initialize(filterGroupProperties);
          _filterGroups.Add(filterGroup);
        }
      }
    }

    /// <summary>
    /// Keys the set lacks are skipped, so a partial property set changes only what it carries. The
    /// raw value is first converted for its property, and a null result becomes default(T). Enum
    /// targets are built with Enum.ToObject from the integral value; other types are cast directly,
    /// and a value of another type throws InvalidCastException.
    /// </summary>
    private void TrySetLinkChartProperty<T>(ILinkChartPropertySet properties, LinkChartProperty property, ref T value, bool fireEvent, string propertyName)
    {
      if (!properties.ContainsKey(property))
        return;
      object converted = Util.ConvertPropertyValueToCorrectType(property, properties.GetValue(property));
      T newValue = converted == null ? default : (typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), converted) : (T)converted);
      // Equals compares boxed values and strings by value, and CIM objects such as the viewport by
      // their own Equals. An unchanged setting returns here and raises no notification.
      if (Equals(newValue, value))
        return;
      value = newValue;
      // fireEvent is the inverse of creating, so the first build stays silent.
      if (fireEvent)
        NotifyPropertyChanged(propertyName);
    }

    /// <summary>Takes a setting of the chart that the engine reports changed.</summary>
    internal void OnLinkChartPropertyChanged(LinkChartProperty property, object value)
    {
      // The ValueAs helpers are given false, 0 and the enum's default as their fallback values. A
      // Viewport value that is not a CIMLinkChartViewport becomes null through the as cast. A
      // property not listed in the switch is ignored.
      object converted = Util.ConvertPropertyValueToCorrectType(property, value);
      switch (property)
      {
        case LinkChartProperty.GraphMLURI:
          GraphMLURI = converted.ValueAsString();
          break;
        case LinkChartProperty.LayoutAlgorithm:
          LayoutAlgorithm = converted.ValueAsEnum<LinkChartLayoutAlgorithm>(default);
          break;
        case LinkChartProperty.Locked:
          Locked = converted.ValueAsBool(false);
          break;
        case LinkChartProperty.InteractiveLayoutMode:
          InteractiveLayoutMode = converted.ValueAsBool(false);
          break;
        case LinkChartProperty.FilterByMinLinks:
          FilterByMinLinks = converted.ValueAsBool(false);
          break;
        case LinkChartProperty.MinLinks:
          MinLinks = converted.ValueAsInt(0);
          break;
        case LinkChartProperty.Viewport:
          Viewport = converted as CIMLinkChartViewport;
          break;
      }
    }

    /// <summary>Adds the entities the engine inserted, from their CIM definitions.</summary>
    internal IReadOnlyList<LinkChartEntity> OnLinkChartEntitiesAdded(IEnumerable<CIMLinkChartEntity> cimEntities)
    {
      // Null definitions are dropped. The list is built first, so the method returns exactly the
      // objects it appended, in input order, and callers can act on only those.
      var added = cimEntities.Where(cim => cim != null).Select(cim => new LinkChartEntity(this, cim)).ToList();
      foreach (var entity in added)
        _entities.Add(entity);
      return added;
    }

    /// <summary>Adds the relationships the engine inserted, from their CIM definitions.</summary>
    internal IReadOnlyList<LinkChartRelationship> OnLinkChartRelationshipsAdded(IEnumerable<CIMLinkChartRelationship> cimRelationships)
    {
      var added = cimRelationships.Where(cim => cim != null).Select(cim => new LinkChartRelationship(this, cim)).ToList();
      foreach (var relationship in added)
        _relationships.Add(relationship);
      return added;
    }

    /// <summary>Adds the filter groups the engine inserted, from their CIM definitions.</summary>
    internal IReadOnlyList<LinkChartFilterGroup> OnLinkChartFilterGroupsAdded(IEnumerable<CIMLinkChartFilterGroup> cimFilterGroups)
    {
      var added = cimFilterGroups.Where(cim => cim != null).Select(cim => new LinkChartFilterGroup(this, cim)).ToList();
      foreach (var filterGroup in added)
        _filterGroups.Add(filterGroup);
      return added;
    }

    /// <summary>Removes the entities with the IDs; IDs no entity has are passed over.</summary>
    internal IReadOnlyList<LinkChartEntity> OnLinkChartEntitiesRemoved(IEnumerable<string> entityIds) =>
      RemoveByIds(_entities, entityIds, entity => entity.ID);

    /// <summary>Removes the relationships with the IDs; IDs no relationship has are passed over.</summary>
    internal IReadOnlyList<LinkChartRelationship> OnLinkChartRelationshipsRemoved(IEnumerable<string> relationshipIds) =>
      RemoveByIds(_relationships, relationshipIds, relationship => relationship.ID);

    /// <summary>Removes the filter groups with the IDs (IDs no group has are passed over) and tells that they were removed.</summary>
    internal IReadOnlyList<LinkChartFilterGroup> OnLinkChartFilterGroupsRemoved(IEnumerable<string> filterGroupIds)
    {
      // Removal uses the same ID matching as for entities and relationships, which do not publish
      // an event.
      var removed = RemoveByIds(_filterGroups, filterGroupIds, filterGroup => filterGroup.ID);
      // Published on the UI thread, and only when something was removed. The chart is repeated
      // once per removed group so that both arrays line up by position: removing 3 groups sends 3
      // copies of this chart beside the 3 groups.
      if (removed.Count > 0)
        Utilities.RunOnUIThread(() => LinkChartFilterGroupsRemovedEvent.Publish(new LinkChartFilterGroupsRemovedEventArgs(Enumerable.Repeat(this, removed.Count).ToArray(), removed.ToArray())));
      return removed;
    }

    /// <summary>
    /// For each non-blank ID, the first item whose ID matches it ignoring case is removed. A
    /// repeated ID removes a further matching item if one is left, and is passed over otherwise.
    /// For example, the IDs A and a remove two items with the IDs A and a, but only one item with
    /// the ID A. A null ID list removes nothing.
    /// </summary>
    private static IReadOnlyList<T> RemoveByIds<T>(ObservableCollection<T> items, IEnumerable<string> ids, Func<T, string> idOf)
    {
      var removed = new List<T>();
      foreach (string id in ids ?? Enumerable.Empty<string>())
      {
        if (string.IsNullOrWhiteSpace(id))
          continue;
        T item = items.FirstOrDefault(i => string.Equals(idOf(i), id, StringComparison.OrdinalIgnoreCase));
        if (item == null)
          continue;
        items.Remove(item);
        removed.Add(item);
      }
      return removed;
    }

    #endregion

    #region IInternalLinkChart

    /// <summary>
    /// Each synchronous member calls its worker directly, so it must already be on the thread the
    /// engine requires. Each Async twin runs the same worker through QueuedTask.Run.
    /// </summary>
    void IInternalLinkChart.InsertEntity(CIMLinkChartEntity entity) => InsertEntity(entity);

    Task IInternalLinkChart.InsertEntityAsync(CIMLinkChartEntity entity) => QueuedTask.Run(() => InsertEntity(entity));

    private void InsertEntity(CIMLinkChartEntity entity)
    {
      // Throws when called from any other thread, so a wrong call fails before anything reaches
      // the service.
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // The entity is serialized to an XML payload, and only the first item MakePayloads returns
      // is sent. The local entity list is not touched here; OnLinkChartEntitiesAdded is what
      // appends entities to it.
      Service.InsertLinkChartEntities(ProjectID, MapPath, URI, MappingModule.MakePayloads(entity, CIMPayloadFormat.XML)[0]);
    }

    void IInternalLinkChart.RemoveEntity(LinkChartEntity entity) => RemoveEntities(new[] { entity });

    /// <summary>
    /// The single-item forms wrap the item in a one-element array and share the batch worker.
    /// </summary>
    Task IInternalLinkChart.RemoveEntityAsync(LinkChartEntity entity) => QueuedTask.Run(() => RemoveEntities(new[] { entity }));

    void IInternalLinkChart.RemoveEntities(LinkChartEntity[] entities) => RemoveEntities(entities);

    Task IInternalLinkChart.RemoveEntitiesAsync(LinkChartEntity[] entities) => QueuedTask.Run(() => RemoveEntities(entities));

    private void RemoveEntities(LinkChartEntity[] entities)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (entities == null || entities.Length == 0)
        return;
      // Null or empty input sends nothing. The service takes parallel arrays, so this chart's URI
      // is repeated once per entity: removing 3 entities sends 3 URIs beside 3 IDs.
      Service.RemoveLinkChartEntities(ProjectID, MapPath, Enumerable.Repeat(URI, entities.Length).ToArray(), entities.Select(e => e.ID).ToArray());
    }

    void IInternalLinkChart.InsertRelationship(CIMLinkChartRelationship relationship) => InsertRelationship(relationship);

    Task IInternalLinkChart.InsertRelationshipAsync(CIMLinkChartRelationship relationship) => QueuedTask.Run(() => InsertRelationship(relationship));

    private void InsertRelationship(CIMLinkChartRelationship relationship)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // The relationship is sent as an XML payload, the same way an entity is.
      Service.InsertLinkChartRelationships(ProjectID, MapPath, URI, MappingModule.MakePayloads(relationship, CIMPayloadFormat.XML)[0]);
    }

    void IInternalLinkChart.RemoveRelationship(LinkChartRelationship relationship) => RemoveRelationships(new[] { relationship });

    Task IInternalLinkChart.RemoveRelationshipAsync(LinkChartRelationship relationship) => QueuedTask.Run(() => RemoveRelationships(new[] { relationship }));

    void IInternalLinkChart.RemoveRelationships(LinkChartRelationship[] relationships) => RemoveRelationships(relationships);

    Task IInternalLinkChart.RemoveRelationshipsAsync(LinkChartRelationship[] relationships) => QueuedTask.Run(() => RemoveRelationships(relationships));

    private void RemoveRelationships(LinkChartRelationship[] relationships)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (relationships == null || relationships.Length == 0)
        return;
      Service.RemoveLinkChartRelationships(ProjectID, MapPath, Enumerable.Repeat(URI, relationships.Length).ToArray(), relationships.Select(r => r.ID).ToArray());
    }

    void IInternalLinkChart.UpdateLinkChart(LinkChartProperty prop, object value) => UpdateLinkChart(new[] { prop }, new[] { value });

    Task IInternalLinkChart.UpdateLinkChartAsync(LinkChartProperty prop, object value) => QueuedTask.Run(() => UpdateLinkChart(new[] { prop }, new[] { value }));

    void IInternalLinkChart.UpdateLinkChart(LinkChartProperty[] props, object[] values) => UpdateLinkChart(props, values);

    Task IInternalLinkChart.UpdateLinkChartAsync(LinkChartProperty[] props, object[] values) => QueuedTask.Run(() => UpdateLinkChart(props, values));

    private void UpdateLinkChart(LinkChartProperty[] props, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // props and values must both be non-null and of equal length; otherwise an ArgumentException
      // is thrown before anything is sent.
      CheckParallel(props, values);
      // The chart's URI goes once, as a one-item array, for all of the properties.
      Service.UpdateLinkChartProperties(ProjectID, MapPath, new[] { URI }, props, values);
    }

    void IInternalLinkChart.UpdateEntities(LinkChartEntity[] entities, LinkChartEntityProperty prop, object value) =>
      UpdateEntities(entities, new[] { prop }, new[] { value });

    Task IInternalLinkChart.UpdateEntitiesAsync(LinkChartEntity[] entities, LinkChartEntityProperty prop, object value) =>
      QueuedTask.Run(() => UpdateEntities(entities, new[] { prop }, new[] { value }));

    /// <summary>
    /// With one property and an array of values, this overload pairs the values with the entities,
    /// one value per entity. It is not several values for one property.
    /// </summary>
    void IInternalLinkChart.UpdateEntities(LinkChartEntity[] entities, LinkChartEntityProperty prop, object[] values) =>
      UpdateEntitiesEach(entities, prop, values);

    Task IInternalLinkChart.UpdateEntitiesAsync(LinkChartEntity[] entities, LinkChartEntityProperty prop, object[] values) =>
      QueuedTask.Run(() => UpdateEntitiesEach(entities, prop, values));

    void IInternalLinkChart.UpdateEntities(LinkChartEntity[] entities, LinkChartEntityProperty[] props, object[] values) =>
      UpdateEntities(entities, props, values);

    Task IInternalLinkChart.UpdateEntitiesAsync(LinkChartEntity[] entities, LinkChartEntityProperty[] props, object[] values) =>
      QueuedTask.Run(() => UpdateEntities(entities, props, values));

    /// <summary>Sets each of the properties to its value on every one of the entities.</summary>
    private void UpdateEntities(LinkChartEntity[] entities, LinkChartEntityProperty[] props, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      CheckParallel(props, values);
      // Example: entities E1 and E2, with properties P and Q set to 5 and true, expand to the IDs
      // E1, E1, E2, E2, the properties P, Q, P, Q and the values 5, true, 5, true.
      var (ids, allProps, allValues) = Expand(entities.Select(e => e.ID).ToArray(), props, values);
      Service.UpdateLinkChartEntityProperties(ProjectID, MapPath, URI, ids, allProps, allValues);
    }

    /// <summary>Sets the property of each entity to the value at its own position.</summary>
    private void UpdateEntitiesEach(LinkChartEntity[] entities, LinkChartEntityProperty prop, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Entity i receives values[i], and the single property is repeated once per entity. A length
      // mismatch between entities and values throws before the call.
      CheckParallel(entities, values);
      Service.UpdateLinkChartEntityProperties(ProjectID, MapPath, URI, entities.Select(e => e.ID).ToArray(),
        Enumerable.Repeat(prop, entities.Length).ToArray(), values);
    }

    void IInternalLinkChart.UpdateRelationships(LinkChartRelationship[] relationships, LinkChartRelationshipProperty prop, object value) =>
      UpdateRelationships(relationships, new[] { prop }, new[] { value });

    Task IInternalLinkChart.UpdateRelationshipsAsync(LinkChartRelationship[] relationships, LinkChartRelationshipProperty prop, object value) =>
      QueuedTask.Run(() => UpdateRelationships(relationships, new[] { prop }, new[] { value }));

    void IInternalLinkChart.UpdateRelationships(LinkChartRelationship[] relationships, LinkChartRelationshipProperty prop, object[] values) =>
      UpdateRelationshipsEach(relationships, prop, values);

    Task IInternalLinkChart.UpdateRelationshipsAsync(LinkChartRelationship[] relationships, LinkChartRelationshipProperty prop, object[] values) =>
      QueuedTask.Run(() => UpdateRelationshipsEach(relationships, prop, values));

    void IInternalLinkChart.UpdateRelationships(LinkChartRelationship[] relationships, LinkChartRelationshipProperty[] props, object[] values) =>
      UpdateRelationships(relationships, props, values);

    Task IInternalLinkChart.UpdateRelationshipsAsync(LinkChartRelationship[] relationships, LinkChartRelationshipProperty[] props, object[] values) =>
      QueuedTask.Run(() => UpdateRelationships(relationships, props, values));

    private void UpdateRelationships(LinkChartRelationship[] relationships, LinkChartRelationshipProperty[] props, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      CheckParallel(props, values);
      // Same expansion as for entities: every property is set on every relationship.
      var (ids, allProps, allValues) = Expand(relationships.Select(r => r.ID).ToArray(), props, values);
      Service.UpdateLinkChartRelationshipProperties(ProjectID, MapPath, URI, ids, allProps, allValues);
    }

    private void UpdateRelationshipsEach(LinkChartRelationship[] relationships, LinkChartRelationshipProperty prop, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Relationship i receives values[i]; the counts must match, as for entities.
      CheckParallel(relationships, values);
      Service.UpdateLinkChartRelationshipProperties(ProjectID, MapPath, URI, relationships.Select(r => r.ID).ToArray(),
        Enumerable.Repeat(prop, relationships.Length).ToArray(), values);
    }

    void IInternalLinkChart.InsertFilterGroup(CIMLinkChartFilterGroup filterGroup) => InsertFilterGroup(filterGroup);

    Task IInternalLinkChart.InsertFilterGroupAsync(CIMLinkChartFilterGroup filterGroup) => QueuedTask.Run(() => InsertFilterGroup(filterGroup));

    private void InsertFilterGroup(CIMLinkChartFilterGroup filterGroup)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Filter groups are sent as JSON, while entities and relationships go as XML payloads.
      Service.InsertLinkChartFilterGroups(ProjectID, MapPath, URI, new[] { filterGroup.ToJson() });
    }

    void IInternalLinkChart.RemoveFilterGroup(LinkChartFilterGroup filterGroup) => RemoveFilterGroups(new[] { filterGroup });

    Task IInternalLinkChart.RemoveFilterGroupAsync(LinkChartFilterGroup filterGroup) => QueuedTask.Run(() => RemoveFilterGroups(new[] { filterGroup }));

    void IInternalLinkChart.RemoveFilterGroups(LinkChartFilterGroup[] filterGroups) => RemoveFilterGroups(filterGroups);

    Task IInternalLinkChart.RemoveFilterGroupsAsync(LinkChartFilterGroup[] filterGroups) => QueuedTask.Run(() => RemoveFilterGroups(filterGroups));

    private void RemoveFilterGroups(LinkChartFilterGroup[] filterGroups)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (filterGroups == null || filterGroups.Length == 0)
        return;
      // As with entities, the URI is repeated once per group so that it lines up with the group
      // IDs.
      Service.RemoveLinkChartFilterGroups(ProjectID, MapPath, Enumerable.Repeat(URI, filterGroups.Length).ToArray(), filterGroups.Select(g => g.ID).ToArray());
    }

    void IInternalLinkChart.UpdateFilterGroup(LinkChartFilterGroup filterGroup, LinkChartFilterGroupProperty prop, object value) =>
      UpdateFilterGroups(new[] { filterGroup }, new[] { prop }, new[] { value });

    Task IInternalLinkChart.UpdateFilterGroupAsync(LinkChartFilterGroup filterGroup, LinkChartFilterGroupProperty prop, object value) =>
      QueuedTask.Run(() => UpdateFilterGroups(new[] { filterGroup }, new[] { prop }, new[] { value }));

    void IInternalLinkChart.UpdateFilterGroups(LinkChartFilterGroup[] filterGroups, LinkChartFilterGroupProperty[] props, object[] values) =>
      UpdateFilterGroups(filterGroups, props, values);

    Task IInternalLinkChart.UpdateFilterGroupsAsync(LinkChartFilterGroup[] filterGroups, LinkChartFilterGroupProperty[] props, object[] values) =>
      QueuedTask.Run(() => UpdateFilterGroups(filterGroups, props, values));

    private void UpdateFilterGroups(LinkChartFilterGroup[] filterGroups, LinkChartFilterGroupProperty[] props, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      CheckParallel(props, values);
      // Every property is set on every group, in the same item-major order that Expand produces.
      var (ids, allProps, allValues) = Expand(filterGroups.Select(g => g.ID).ToArray(), props, values);
      Service.UpdateLinkChartFilterGroupProperties(ProjectID, MapPath, URI, ids, allProps, allValues);
    }

    void IInternalLinkChart.InsertFilter(string filterGroupId, CIMLinkChartFilter filter) => InsertFilter(filterGroupId, filter);

    Task IInternalLinkChart.InsertFilterAsync(string filterGroupId, CIMLinkChartFilter filter) => QueuedTask.Run(() => InsertFilter(filterGroupId, filter));

    private void InsertFilter(string filterGroupId, CIMLinkChartFilter filter)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // The target group ID is sent as a one-item array beside the filter, which is serialized to
      // JSON.
      Service.InsertLinkChartFilters(ProjectID, MapPath, URI, new[] { filterGroupId }, new[] { filter.ToJson() });
    }

    void IInternalLinkChart.RemoveFilter(LinkChartFilter filter) => RemoveFilters(new[] { filter });

    Task IInternalLinkChart.RemoveFilterAsync(LinkChartFilter filter) => QueuedTask.Run(() => RemoveFilters(new[] { filter }));

    void IInternalLinkChart.RemoveFilters(LinkChartFilter[] filters) => RemoveFilters(filters);

    Task IInternalLinkChart.RemoveFiltersAsync(LinkChartFilter[] filters) => QueuedTask.Run(() => RemoveFilters(filters));

    private void RemoveFilters(LinkChartFilter[] filters)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (filters == null || filters.Length == 0)
        return;
      // Each filter's group ID is read through IInternalLinkChartFilter, so the three arrays line
      // up per filter: chart URI, group ID and filter ID.
      Service.RemoveLinkChartFilters(ProjectID, MapPath, Enumerable.Repeat(URI, filters.Length).ToArray(),
        filters.Select(f => ((IInternalLinkChartFilter)f).FilterGroup.ID).ToArray(), filters.Select(f => f.ID).ToArray());
    }

    void IInternalLinkChart.UpdateFilter(LinkChartFilter filter, LinkChartFilterProperty prop, object value) =>
      UpdateFilters(new[] { filter }, new[] { prop }, new[] { value });

    Task IInternalLinkChart.UpdateFilterAsync(LinkChartFilter filter, LinkChartFilterProperty prop, object value) =>
      QueuedTask.Run(() => UpdateFilters(new[] { filter }, new[] { prop }, new[] { value }));

    void IInternalLinkChart.UpdateFilters(LinkChartFilter[] filters, LinkChartFilterProperty[] props, object[] values) =>
      UpdateFilters(filters, props, values);

    Task IInternalLinkChart.UpdateFiltersAsync(LinkChartFilter[] filters, LinkChartFilterProperty[] props, object[] values) =>
      QueuedTask.Run(() => UpdateFilters(filters, props, values));

    private void UpdateFilters(LinkChartFilter[] filters, LinkChartFilterProperty[] props, object[] values)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      CheckParallel(props, values);
      var (ids, allProps, allValues) = Expand(filters.Select(f => f.ID).ToArray(), props, values);
      // Each expanded ID is matched back to the first filter with that exact ID (case-sensitive,
      // unlike the lookups) to find its group. This keeps groupIds parallel with ids: for two
      // properties on filters F1 and F2 it holds G(F1), G(F1), G(F2), G(F2).
      var groupIds = ids.Select(id => ((IInternalLinkChartFilter)filters.First(f => f.ID == id)).FilterGroup.ID).ToArray();
      Service.UpdateLinkChartFilterProperties(ProjectID, MapPath, URI, groupIds, ids, allProps, allValues);
    }

    /// <summary>
    /// These setters go through UpdateLinkChart and so must run on the required thread; none of
    /// them has an Async twin.
    /// </summary>
    void IInternalLinkChart.SetGraphMLURI(string graphMLURI) => UpdateLinkChart(new[] { LinkChartProperty.GraphMLURI }, new object[] { graphMLURI });

    /// <summary>
    /// The algorithm is sent as its int value.
    /// </summary>
    void IInternalLinkChart.SetLayoutAlgorithm(LinkChartLayoutAlgorithm layoutAlgorithm) => UpdateLinkChart(new[] { LinkChartProperty.LayoutAlgorithm }, new object[] { (int)layoutAlgorithm });

    void IInternalLinkChart.SetLocked(bool locked) => UpdateLinkChart(new[] { LinkChartProperty.Locked }, new object[] { locked });

    void IInternalLinkChart.SetInteractiveLayoutMode(bool interactiveLayoutMode) => UpdateLinkChart(new[] { LinkChartProperty.InteractiveLayoutMode }, new object[] { interactiveLayoutMode });

    void IInternalLinkChart.SetFilterByMinLinks(bool filterByMinLinks) => UpdateLinkChart(new[] { LinkChartProperty.FilterByMinLinks }, new object[] { filterByMinLinks });

    void IInternalLinkChart.SetMinLinks(int minLinks) => UpdateLinkChart(new[] { LinkChartProperty.MinLinks }, new object[] { minLinks });

    /// <summary>
    /// The viewport is sent as JSON, and a null viewport sends null.
    /// </summary>
    void IInternalLinkChart.SetViewport(CIMLinkChartViewport viewport) => UpdateLinkChart(new[] { LinkChartProperty.Viewport }, new object[] { viewport?.ToJson() });

    /// <summary>
    /// The engine takes one item ID, property and value at each position: every property of
    /// <paramref name="props"/> is set on every one of the items.
    /// </summary>
    private static (string[] Ids, TProp[] Props, object[] Values) Expand<TProp>(string[] itemIds, TProp[] props, object[] values)
    {
      var ids = new List<string>();
      var allProps = new List<TProp>();
      var allValues = new List<object>();
      // Item-major order: all properties of the first item, then all properties of the second. No
      // items or no properties gives empty arrays. values is indexed by the property's position,
      // which relies on the CheckParallel call made before it.
      foreach (string id in itemIds)
      {
        for (int i = 0; i < props.Length; i++)
        {
          ids.Add(id);
          allProps.Add(props[i]);
          allValues.Add(values[i]);
        }
      }
      return (ids.ToArray(), allProps.ToArray(), allValues.ToArray());
    }

    /// <summary>
    /// Takes Array, so it serves both property-to-value and item-to-value pairings. A null array on
    /// either side counts as a mismatch.
    /// </summary>
    private static void CheckParallel(Array first, Array second)
    {
      if (first == null || second == null || first.Length != second.Length)
        throw new ArgumentException("Each item needs its own value.");
    }

    #endregion

    #region IInternalLinkChartFilteringExtensions

    /// <summary>
    /// These answers read only the local filter groups, so they reflect the last state taken from
    /// the engine.
    /// </summary>
    bool IInternalLinkChartFilteringExtensions.HasEnabledFilterGroups => _filterGroups.Any(group => group.Enabled);

    /// <summary>
    /// A group counts here only when it is enabled and also reports enabled filters.
    /// </summary>
    bool IInternalLinkChartFilteringExtensions.HasEnabledFilterGroupsAndFilters => _filterGroups.Any(group => group.Enabled && group.HasFiltersEnabled);

    bool IInternalLinkChartFilteringExtensions.HasExclusionFilters => _filterGroups.Any(group => group.HasExclusionFilters);

    /// <summary>
    /// A null entity gives a null ID, which the string overload answers with an empty list.
    /// </summary>
    IReadOnlyList<LinkChartFilter> IInternalLinkChartFilteringExtensions.FiltersForEntity(LinkChartEntity entity) =>
      ((IInternalLinkChartFilteringExtensions)this).FiltersForEntity(entity?.ID);

    /// <summary>The filters of any group that name the entity among their targets.</summary>
    IReadOnlyList<LinkChartFilter> IInternalLinkChartFilteringExtensions.FiltersForEntity(string entityId) =>
      string.IsNullOrEmpty(entityId) ? new List<LinkChartFilter>() :
      _filterGroups.SelectMany(group => group.InternalFilters)
        .Where(filter => filter.TargetIds?.Contains(entityId, StringComparer.OrdinalIgnoreCase) == true).ToList();

    #endregion
  }
}
