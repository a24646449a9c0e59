/*
 * Shows the properties of the entities and relationships selected in the knowledge graph view and
 * rebuilds them on each selection change. A change cancels running queries, clears the collected
 * values and starts at most two queries, one for entities and one for relationships, each mapping
 * type names to the selected IDs. Each returned row is matched back to its selected item, and its
 * values become a property list kept for that item. When the last pending query finishes, the
 * lists are merged into one aggregated list and published to Properties through the application
 * dispatcher. Two locks keep the per-item results, written by query callbacks, apart from the
 * shown list, which the interface members read and edit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using esriDataSourcesGDB;
using quaraRel;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The properties page of the details panel: the properties of the entities and relationships selected in
  /// the view, read from the graph by their IDs and shown aggregated (a value that differs across the
  /// selection shows so). Over the multi-selection limit nothing is read.
  /// </summary>
  public class PropertiesDetailsPage : DetailsViewPageBase, IPropertyParentHelper
  {
    /// <summary>
    /// Built once from the connection and handed out through SearchManager.
    /// </summary>
    private readonly EntitySearchManager _searchManager;
    /// <summary>
    /// Guards Properties and the pending provenance name, which the dispatcher and other threads
    /// both touch.
    /// </summary>
    private readonly object _propertiesLock = new object();
    /// <summary>
    /// Guards the per-item results, which query callbacks fill while the selection handlers clear
    /// them.
    /// </summary>
    private readonly object _selectedItemsWithPropertiesLock = new object();
    /// <summary>
    /// Each selected item's converted properties, keyed by the item, so a repeated row for the same
    /// item replaces its earlier list.
    /// </summary>
    private readonly Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>> _selectedItemsWithProperties = new Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>>();
    /// <summary>
    /// Starts as an empty selection rather than null, so lookups made before any selection event
    /// still find an object.
    /// </summary>
    private SelectionChangedInViewEventArgs _selectedItemsInView = new SelectionChangedInViewEventArgs();
    /// <summary>
    /// Counts the queries still to finish; only the last to finish builds the shown list.
    /// </summary>
    private int _pendingQueries;
    /// <summary>
    /// Created on first use and then reused.
    /// </summary>
    private ICommand _clearPropertyCommand;

    public PropertiesDetailsPage(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection)
      : base(parent, dataConnection)
    {
      _searchManager = new EntitySearchManager(dataConnection, null);
    }

    public BulkObservableCollection<InstanceProperty> Properties { get; } = new BulkObservableCollection<InstanceProperty>();

    /// <summary>Clears the value of an editable property (it becomes null in the graph once applied).</summary>
    public ICommand ClearPropertyCommand => _clearPropertyCommand ??= new RelayCommand(param =>
    {
      // Anything that is not an editable property is ignored; the command can only run while the
      // user can edit.
      if (param is InstanceProperty property && property.IsEditable)
      {
        property.BeginEdit();
        property.Value = DBNull.Value;
        property.EndEdit();
      }
    }, () => UserCanEdit);

    /// <summary>The entities and relationships of the selection shown, by type.</summary>
    internal void GetEventArgs(out Dictionary<string, List<QueryResultValue_NamedObject>> entitiesSelected, out Dictionary<string, List<QueryResultValue_NamedObject>> relationshipsSelected)
    {
      entitiesSelected = _selectedItemsInView.EntitiesSelected;
      relationshipsSelected = _selectedItemsInView.RelationshipsSelected;
    }

    protected override void SelectedItemsInViewChangedEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      // A selection of the provenance source type leaves the current properties as they are.
      if (selectedItemsInView == null || selectedItemsInView.IsProvenanceSourceTypeSelected)
        return;
      CurrentSelectionIndex = (null, null);
      CurrentFocusIndex = (null, null);
      _selectedItemsInView = selectedItemsInView;
      // Queries are cancelled before the results are cleared, so late rows from the old selection
      // are rejected by the cancellation check in the callback.
      _queryHelper.CancelAllQueries();
      lock (_selectedItemsWithPropertiesLock)
        _selectedItemsWithProperties.Clear();
      SetProperties(new List<InstanceProperty>());
      var byIds = new[]
      {
        (IDs: ToTypeIds(selectedItemsInView.EntitiesSelected), IsEntity: true),
        (IDs: ToTypeIds(selectedItemsInView.RelationshipsSelected), IsEntity: false)
      }.Where(query => query.IDs.Count > 0).ToList();
      // For example, two entity types and no relationships give one query, so Loaded is false and
      // IsLoading true; an empty selection gives none and is loaded at once.
      _pendingQueries = byIds.Count;
      Loaded = _pendingQueries == 0;
      IsLoading = !Loaded;
      foreach (var (ids, isEntity) in byIds)
        _queryHelper.GetEntitiesOrRelationships(ids, isEntity, null);
    }

    protected override void MaxSelectionLimitHitEventHandler(object sender, SelectionChangedInViewEventArgs selectedItemsInView)
    {
      // Remembers the selection even though none of it is read, so GetEventArgs and the provenance
      // checks still see it.
      _selectedItemsInView = selectedItemsInView ?? new SelectionChangedInViewEventArgs();
      _queryHelper.CancelAllQueries();
      lock (_selectedItemsWithPropertiesLock)
        _selectedItemsWithProperties.Clear();
      SetProperties(new List<InstanceProperty>());
      Loaded = true;
      IsLoading = false;
    }

    /// <summary>
    /// A null map gives an empty one, and types with a null or empty list are dropped; {Person: [a,
    /// b], Place: []} becomes {Person: [a.ID, b.ID]}.
    /// </summary>
    private static Dictionary<string, List<object>> ToTypeIds(Dictionary<string, List<QueryResultValue_NamedObject>> byType)
    {
      return (byType ?? new Dictionary<string, List<QueryResultValue_NamedObject>>())
        .Where(kvp => kvp.Value?.Count > 0)
        .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Select(item => item.ID).ToList());
    }

    /// <summary>
    /// Returns null when the row's type or ID is not in the current selection; IDs are compared
    /// with object equality, so boxed values match by value.
    /// </summary>
    private QueryResultValue_NamedObject FindSelectedItem(IGraphNamedObjectValue value)
    {
      var byType = value is IGraphRelationshipValue ? _selectedItemsInView.RelationshipsSelected : _selectedItemsInView.EntitiesSelected;
      return byType != null && byType.TryGetValue(value.TypeName, out var items) ? items.FirstOrDefault(item => Equals(item.ID, value.ID)) : null;
    }

    public override void OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      // Only rows whose first column holds an entity or relationship are used.
      if (graphRow == null || _queryHelper.IsQueryCancelled(queryID) || graphRow[0] is not IGraphNamedObjectValue value)
        return;
      var item = FindSelectedItem(value);
      if (item == null)
        return;
      // The data model's property names and types for the row's type are needed to resolve each
      // value's field type.
      var typeProperties = value is IGraphRelationshipValue
        ? DataModelHelper.GetRelationshipPropertiesNameAndType(value.TypeName, _dataConnection)
        : DataModelHelper.GetEntityPropertiesNameAndType(value.TypeName, _dataConnection);
      var properties = new List<InstanceProperty>();
      value.GetAllWithDataType(out var names, out var values, out var dataTypes);
      // Null names give no properties rather than an error.
      for (int i = 0; i < (names?.Length ?? 0); i++)
      {
        var name = names.GetValue(i)?.ToString();
        var dataType = (esriGraphDataValueType)dataTypes.GetValue(i);
        var (propertyValue, fieldType) = Utilities.Get_Value_FieldType_FromValue(name, values.GetValue(i), dataType, typeProperties);
        // Properties whose field type resolves to none are left out.
        if (fieldType.HasValue)
          properties.Add(new InstanceProperty(this, name, propertyValue, Utilities.Convert_esriGraphDataValueType_to_esriGraphDataValueTypeMap(dataType), Utilities.Convert_esriFieldType_to_esriFieldTypeMap(fieldType.Value)));
      }
      lock (_selectedItemsWithPropertiesLock)
        _selectedItemsWithProperties[item] = properties;
    }

    public override void OnQueryDone(int queryID, bool wasCancelled)
    {
      // Cancelled queries return before the count drops, so a stale query cannot finish the count
      // for the current selection.
      if (wasCancelled || _queryHelper.IsQueryCancelled(queryID))
        return;
      _queryHelper.PopQuery(queryID);
      // With two queries, the first to finish takes the count from 2 to 1 and returns; the second
      // takes it to 0 and builds the list.
      if (System.Threading.Interlocked.Decrement(ref _pendingQueries) > 0)
        return;
      Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>> selectedItemsWithProperties;
      // A copy is aggregated so the lock is not held during the merge.
      lock (_selectedItemsWithPropertiesLock)
        selectedItemsWithProperties = new Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>>(_selectedItemsWithProperties);
      var properties = Utilities.GetSelectedItemsPropertyList(this, selectedItemsWithProperties, _dataConnection) ?? new List<InstanceProperty>();
      SetProperties(Utilities.AggregateProperties(properties, selectedItemsWithProperties));
      Loaded = true;
      IsLoading = false;
    }

    public override void OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      System.Diagnostics.Trace.WriteLine($"Reading the selected items' properties failed ({errorCode}): {errorMessage}");
      // An error counts as a finished query, so the count still reaches zero and the page stops
      // loading.
      OnQueryDone(queryID, false);
    }

    private string _propertyNameFromProvenance;

    /// <summary>The property of this name is selected when the properties are next shown (once).</summary>
    internal void SetSelectedPropertiesFromProvenance(string propertyName)
    {
      // Marks the property among those already shown and also keeps the name for the next list
      // that is set.
      lock (_propertiesLock)
      {
        _propertyNameFromProvenance = propertyName;
        foreach (var property in Properties)
          property.IsSelected = property.Name == propertyName;
      }
    }

    /// <summary>
    /// Replaces the shown list and applies a pending provenance name to it.
    /// </summary>
    private void SetProperties(List<InstanceProperty> properties)
    {
      void set()
      {
        lock (_propertiesLock)
        {
          Properties.Clear();
          Properties.AddRange_FireReset(properties);
          if (_propertyNameFromProvenance != null)
            foreach (var property in properties)
              property.IsSelected = property.Name == _propertyNameFromProvenance;
          // Any call uses up the pending name, even one with an empty list.
          _propertyNameFromProvenance = null;
        }
      }
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      // Runs directly when there is no WPF application or the caller is already on its thread;
      // otherwise Invoke blocks the caller until the list is replaced.
      if (dispatcher == null || dispatcher.CheckAccess())
        set();
      else
        dispatcher.Invoke(set);
    }

    #region IPropertyParentHelper
    public bool CanShowProvenance => Parent.IsProvenanceSupported;

    public bool IsTextWrapChecked { get; set; }

    public CIMWorkspaceConnection DataConnection => _dataConnection;

    public string InvestigationCimPath => Parent.KnowledgeGraphViewVM.InvestigationCimPath;

    public EntitySearchManager SearchManager => _searchManager;

    public string DocumentEntityTypeName => Parent.DataModelDocumentTypeName;

    public string ProvenancePropertyName_SourceType => Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceType);

    /// <summary>A provenance record is among the selected entities.</summary>
    public bool IsProvenanceInstanceSelected => !string.IsNullOrEmpty(Parent.DataModelProvenanceTypeName)
      && _selectedItemsInView.EntitiesSelected?.ContainsKey(Parent.DataModelProvenanceTypeName) == true;

    public List<InstanceProperty> GetInstanceProperties()
    {
      lock (_propertiesLock)
        return Properties.ToList();
    }

    public List<QueryResultValue_NamedObject> DistinctNamedObjectList()
    {
      // Instance lists that are null are skipped, and duplicates across groups are removed by the
      // items' own equality.
      return _selectedItemsInView.SelectedInstances.SelectMany(instances => instances.Instances ?? new List<QueryResultValue_NamedObject>()).Distinct().ToList();
    }

    public override async Task<bool> IsReservedPropertyName(string name)
    {
      // The reserved names are read on the queued task, and the match ignores case, so names
      // differing only in case count as reserved.
      return (await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => DataModelHelper.GetReservedPropertyNames(_dataConnection))).Contains(name, StringComparer.InvariantCultureIgnoreCase);
    }

    public string GetDataModelProvenanceTypeName() => Parent.DataModelProvenanceTypeName;

    /// <summary>What the shown provenance record's source type stands for; none when no provenance record is shown.</summary>
    public ProvenanceSourceType? GetProvenanceSourceType()
    {
      // Null unless a provenance record is selected or when the shown list has no source type
      // property; names are compared ordinally.
      if (!IsProvenanceInstanceSelected)
        return null;
      lock (_propertiesLock)
      {
        var sourceType = Properties.FirstOrDefault(p => string.Equals(p.Name, ProvenancePropertyName_SourceType));
        return sourceType == null ? null : Parent.GetProvenanceSourceTypeValue(sourceType.Value?.ToString());
      }
    }

    /// <summary>The provenance record's source is emptied, with its document link.</summary>
    public void ResetSourceValue()
    {
      // Does nothing when the source property is not shown; otherwise its value becomes null and
      // its document link is dropped within a single edit.
      var sourceName = Parent.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source);
      lock (_propertiesLock)
      {
        var source = Properties.FirstOrDefault(p => string.Equals(p.Name, sourceName));
        if (source == null)
          return;
        source.BeginEdit();
        source.Value = DBNull.Value;
        source.documentRef = null;
        source.EndEdit();
      }
    }
    #endregion
  }
}
