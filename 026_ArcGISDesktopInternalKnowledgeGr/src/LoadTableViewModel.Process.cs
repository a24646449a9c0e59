/*
 * Pane view model for loading a source table into a knowledge graph. The constructor builds the
 * collections and page headers, then starts an unawaited initialization that reads reserved
 * properties, the OID property info and the saved configuration names on the QueuedTask. A table's
 * fields become import columns, and the rows map those columns onto entities, relationships,
 * properties and spatial settings. Each row change handler sets HasProcessChanges and reruns
 * duplicate, column-usage and page-error checks. The rows can be saved as a CIM data loading
 * configuration through the knowledge graph service, or rebuilt from a saved one, whose columns
 * the table lacks are offered for mapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.KnowledgeGraph;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using CIMDataLoadingConfiguration = ArcGIS.Core.CIM.CIMKnowledgeGraphDataLoadingConfiguration;
using CIMDataLoadingEntity = ArcGIS.Core.CIM.CIMKnowledgeGraphDataLoadingEntity;
using CIMDataLoadingRelationship = ArcGIS.Core.CIM.CIMKnowledgeGraphDataLoadingRelationship;
using CIMEsriFieldType = ArcGIS.Core.CIM.esriFieldType;
using Field = ArcGIS.Core.Internal.CIM.Field;
using DETable = ArcGIS.Core.Internal.CIM.DETable;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The load table's process: the pane made for an investigation view, the source table read and
  /// its columns, the rows' change handlers and validations, the data loading configuration built
  /// from the rows, saved and activated again, the mapping of a configuration's columns onto the
  /// table's, the review page and the running import's timer and closing.
  /// </summary>
  public partial class LoadTableViewModel
  {
    // No file gives the load table's help topic: the pane's id stands for it.
    private static readonly string LoadTableHelpId = KnowledgeGraphConstants.LoadTableViewID;

    private CIMDataLoadingConfiguration _currentDataLoadingConfiguration;
    private string[] _typeNamesProcessed;
    private long[] _encodedOIDsProcessed;
    /// <summary>
    /// Set only while the closing dialog is open, and read and written under _closeViewSync.
    /// </summary>
    private ClosingLoadTableViewModel _closeViewDialogViewModel;
    /// <summary>
    /// Stays null until InitializeAsync finishes, and also when the data connection reports no OID
    /// property.
    /// </summary>
    private (string, quaraRel.esriFieldType)? _oidPropertyInfo;

    #region Pane

    /// <summary>
    /// The argument array is passed to the framework for construction, so its order must match the
    /// constructor's parameters. The `as` cast yields null if the created pane is not this type.
    /// </summary>
    internal static LoadTableViewModel CreatePane(KnowledgeGraphViewVM knowledgeGraph, bool isProvenanceSupported) =>
      FrameworkApplication.Panes.Create(KnowledgeGraphConstants.LoadTableViewID, new object[] { knowledgeGraph, isProvenanceSupported }) as LoadTableViewModel;

    public LoadTableViewModel(KnowledgeGraphViewVM knowledgeGraph, bool isProvenanceSupported)
    {
      _associatedKnowledgeGraph = knowledgeGraph;
      _isProvenanceSupported = isProvenanceSupported;
      // The caption is the graph's name, or null when no graph view model is given.
      Caption = knowledgeGraph?.GraphName;
      _reservedSystemPropertyNames = new ObservableCollection<string>();
      _allowedSystemProperties = new List<(string, CIMEsriFieldType)>();
      _customProvenancePropertyConfigurations = new List<ProvenancePropertyConfiguration>();
      _allImportColumns = new ObservableCollection<ImportColumnInfoModel>();
      _nonSpatialColumns = new ObservableCollection<ImportColumnInfoModel>();
      _entities = new ObservableCollection<EntityInfoModel> { new EntityInfoModel() };
      _relationships.Add(new RelationshipInfoModel());
      // The provenance list starts with its placeholder row. PrepareProvenancesPage looks for this
      // row before adding another.
      _provenances.Add(new ProvenanceInfoModel(this) { IsPlaceholder = true });
      // This default view over _nonSpatialColumns is refreshed each time the table's columns are
      // rebuilt.
      _columnsView = CollectionViewSource.GetDefaultView(_nonSpatialColumns);
      _importProgress = new ImportProgressInfoModel();
      // The two welcome texts are joined with a single newline.
      _userMessageWelcomePage = Resources.Ltp_UserMessageWelcomePage + "\n" + Resources.Ltp_AdditionalUserMessageWelcomePage;

      // One header per page, each with its id's string as ID. Only the provenance header depends
      // on a flag: it is hidden when provenance is unsupported.
      foreach (var id in new[] { _welcomePageId, _entitiesPageId, _relationshipsPageId, _propertiesPageId, _spatialsPageId, _provenancesPageId, _reviewRunPageId, _settingsPageId })
        _pages.Add(new PageHeader { ID = id.ToString(), IsVisible = id != _provenancesPageId || _isProvenanceSupported });

      _saveEditsControlManager = new SaveEditsMessageControlManager();
      // The handler is attached once here. The manager's visibility decides in
      // ValidateCanRunImport whether a run is blocked with no message.
      _saveEditsControlManager.PropertyChanged += SaveEditsManagerOnPropertyChanged;
      // The provenance search manager is created only when provenance is supported and the data
      // connection is a CIMWorkspaceConnection. Otherwise the field keeps its default.
      if (_isProvenanceSupported && knowledgeGraph?.DataConnection is CIMWorkspaceConnection connection)
      {
        _provenanceSearchManager = new ItemSearchManager(connection, InvestigationSearchScope.Provenance);
        _provenanceSearchManager.SelectedItemChanged += ProvenanceSearchManager_SelectedItemChanged;
      }

      // The task is discarded, so the constructor returns before initialization ends, and an
      // exception from it is not observed here.
      _ = InitializeAsync();
    }

    /// <summary>The graph's reserved and system properties, the saved configurations' names, then the pages' state.</summary>
    private async Task InitializeAsync()
    {
      // The steps are awaited one after another, so the page state is validated only once reserved
      // properties, OID info and configuration names are all in place.
      await GetKnowledgeGraphReservedPropertiesAsync();
      _oidPropertyInfo = await QueuedTask.Run(() =>
      {
        var oid = DataModelHelper.GetOIDPropertyInfo(_associatedKnowledgeGraph.DataConnection);
        // The OID field type is converted through int into quaraRel.esriFieldType. A missing OID
        // gives null rather than a default tuple.
        return oid.HasValue ? ((string, quaraRel.esriFieldType)?)(oid.Value.Item1, (quaraRel.esriFieldType)(int)oid.Value.Item2) : null;
      });
      await RefreshLoadConfigurationNamesAsync();
      ValidatePageNavigation();
      ValidatePageDetailsVisibility();
    }

    private async Task RefreshLoadConfigurationNamesAsync()
    {
      // Any exception from the service yields an empty array, so a failed read leaves only the
      // blank entry.
      var names = await QueuedTask.Run(() =>
      {
        try { return KnowledgeGraphModule.KGService_GetAllLoadDataConfigNames(Project.Current.ID, _associatedKnowledgeGraph.InvestigationCimPath); }
        catch (Exception) { return Array.Empty<string>(); }
      });
      _sourceLoadConfigurationNames.Clear();
      // The list always starts with an empty name, before the service's names. For example, names
      // A and B give "", A, B. An empty selection makes ActivateLoadConfigurationAsync return
      // without loading anything.
      _sourceLoadConfigurationNames.Add(string.Empty);
      foreach (var name in names ?? Array.Empty<string>())
        _sourceLoadConfigurationNames.Add(name);
    }

    /// <summary>
    /// While an import runs, closing asks whether to cancel it or keep the view open; an import that ends while
    /// the question is open answers it (without a result) and the view closes.
    /// </summary>
    protected override void OnClosing(CancelRoutedEventArgs e)
    {
      // Closing goes ahead untouched when no import runs, or in test mode.
      if (!_isImportRunning || FrameworkApplication.TestMode)
        return;
      var dialog = new ClosingLoadTableViewModel();
      // The dialog is published under the same lock that guards its clearing, so other code using
      // _closeViewSync sees either the open dialog or null.
      lock (_closeViewSync)
        _closeViewDialogViewModel = dialog;
      // ShowDialog blocks until the user answers, so the lock is not held while it is open.
      DialogManager.ShowDialog(dialog);
      lock (_closeViewSync)
      {
        // A true result with IsCancel cancels the import's token and lets the close proceed. A
        // true result without IsCancel, or a null result, keeps the pane open. A false result
        // closes without cancelling.
        if (dialog.DialogResult == true && dialog.IsCancel)
          _importProgressor?.CancellationTokenSource?.Cancel();
        else if (dialog.DialogResult != false)
          e.Cancel = true;
        _closeViewDialogViewModel = null;
      }
    }

    /// <summary>
    /// IsBusy reads the backing field, so its change notification is raised here by hand after the
    /// message is set.
    /// </summary>
    private void ToggleBusyState(bool isBusy, string message)
    {
      _isBusy = isBusy;
      BusyMessage = message;
      NotifyPropertyChanged(nameof(IsBusy));
    }

    /// <summary>Each second of a running import the elapsed seconds are shown.</summary>
    private void DurationTimerElapsed(object state)
    {
      // Runs on the timer's callback, and only while the import is marked running. The value is
      // fractional seconds since ImportStartTime; a start 90.5 s ago gives 90.5.
      if (_importProgress != null && _importProgress.IsRunning)
        _importProgress.ImportDuration = DateTime.Now.Subtract(_importProgress.ImportStartTime).TotalSeconds;
    }

    #endregion

    #region Source table

    public string SourceTableLocation
    {
      get => _sourceTableLocation;
      set
      {
        // Notifies even when the value is unchanged.
        _sourceTableLocation = value;
        NotifyPropertyChanged(nameof(SourceTableLocation));
      }
    }

    /// <summary>
    /// Single selection with the all-tables browse filter.
    /// </summary>
    private BrowseEnvironment CreateBrowseDialog() => new BrowseEnvironment("esri_browseDialogFilters_tables_all")
    {
      Title = Resources.Ltp_DialogSelectSourceTableCaption,
      IsMultipleSelect = false
    };

    /// <summary>The table's definition as the knowledge graph service reads it from its catalog path.</summary>
    private Task<DETable> RetrieveTableInformationFromService(string catalogPath) => QueuedTask.Run(() =>
    {
      // Returns null both when the service gives empty XML and when any exception is thrown, so
      // callers cannot tell the two cases apart. The exception message is traced.
      try
      {
        KnowledgeGraphModule.KnowledgeGraphService.GetTableDefinitionFromPath(catalogPath, out string deTableXml);
        return string.IsNullOrEmpty(deTableXml) ? null : XmlUtil.DeserializeXMLEx<DETable>(deTableXml, false);
      }
      catch (Exception exc)
      {
        Trace.TraceError(exc.Message);
        return null;
      }
    });

    /// <summary>
    /// Names are grouped ignoring case under the current culture, so "Name" and "NAME" count as a
    /// duplicate. A table with no field array gives false.
    /// </summary>
    private static bool CheckHasFieldNameDuplicatesInSourceTable(DETable table) =>
      (table.Fields?.FieldArray ?? Array.Empty<Field>()).GroupBy(f => f.Name, StringComparer.CurrentCultureIgnoreCase).Any(g => g.Count() > 1);

    /// <summary>The table's fields as import columns: the spatial ones apart, the rest (the OID field aside) as non-spatial columns.</summary>
    private void CreateColumnDefinitionsFromDeTable(DETable table)
    {
      // All four column lists are emptied first, so a new table never keeps columns from the
      // previous one.
      _allImportColumns.Clear();
      _nonSpatialColumns.Clear();
      _sourceSpatialColumns.Clear();
      _targetSpatialColumns.Clear();
      foreach (var field in table.Fields?.FieldArray ?? Array.Empty<Field>())
      {
        // The display name is the alias when it has text, otherwise the field name. FieldInfo
        // keeps the field itself.
        var column = new ImportColumnInfoModel { Name = string.IsNullOrWhiteSpace(field.AliasName) ? field.Name : field.AliasName, FieldInfo = field };
        _allImportColumns.Add(column);
        // Every field enters _allImportColumns. Spatial ones also go to the source spatial list,
        // and the rest except the OID field (matched ignoring case) go to the non-spatial list.
        if (column.IsSpatialColumn)
          _sourceSpatialColumns.Add(column);
        else if (!string.Equals(field.Name, table.OIDFieldName, StringComparison.CurrentCultureIgnoreCase))
          _nonSpatialColumns.Add(column);
      }
      _columnsView.Refresh();
      NotifyPropertyChanged(nameof(AllImportColumns));
      NotifyPropertyChanged(nameof(NonSpatialColumns));
    }

    /// <summary>Every row, mapping and result of the former table goes; the placeholders stay.</summary>
    private void ResetImportProcess()
    {
      // A snapshot is taken because CleanupEntity removes from _entities. CleanupEntity also runs
      // column-usage and page-error validation once per entity.
      foreach (var entity in _entities.Where(ent => !ent.IsPlaceholder).ToList())
        CleanupEntity(entity);
      foreach (var relationship in _relationships.Where(rel => !rel.IsPlaceholder).ToList())
      {
        // The handler is detached before removal so a removed relationship no longer triggers
        // duplicate checks here.
        relationship.PropertyChanged -= RelationshipInfoOnPropertyChanged;
        _relationships.Remove(relationship);
      }
      foreach (var provenance in _provenances.Where(prov => !prov.IsPlaceholder).ToList())
      {
        provenance.PropertyChanged -= ProvenanceInfoOnPropertyChanged;
        _provenances.Remove(provenance);
      }
      // The spatial, provenance-property, mapping and error lists are emptied outright. Their
      // placeholder-free rows have no placeholder to keep.
      _spatials.Clear();
      _provenanceProperties.Clear();
      _columnMappings.Clear();
      _errorMessages.Clear();
      ShowColumnMappings = false;
      ShowColumnMismatchWarning = false;
      ShowImportResult = false;
      // The navigation jumps back to the welcome page only when _resetPageNavigationOnReset is
      // set. Page navigation is validated either way.
      if (_resetPageNavigationOnReset)
        SelectedPage = _welcomePageId;
      ValidatePageNavigation();
    }

    #endregion

    #region Rows

    public EntityInfoModel AddEntity(int index) => AddEntity(index, null);

    /// <summary>A property made from the selected column (the first one) for the selected entity, or for the relationship's target end.</summary>
    private PropertyInfoModel CreatePropertyFromColumn(EntityInfoModel entity, bool isTarget)
    {
      // Only the first selected column is used. With nothing selected, no property is made and
      // null is returned.
      var column = _selectedColumns.FirstOrDefault();
      if (column == null)
        return null;
      // Names to avoid come from the selected relationship's target or source end list when a
      // relationship is selected, otherwise from the entity's properties, otherwise none.
      // GenerateUniqueName receives these with the column's original name.
      var existing = (isTarget ? _selectedRelationship?.EntityDestinationProperties : _selectedRelationship?.EntitySourceProperties)?.Select(p => p.Name)
                     ?? entity?.Properties.Select(p => p.Name) ?? Enumerable.Empty<string>();
      // IsInitializing is set during the initializer because PropertyInfoOnPropertyChanged returns
      // early for a property with this flag. The setters below therefore cause no validation or
      // change marking.
      var property = new PropertyInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames, _allowedSystemProperties)
      {
        IsInitializing = true,
        Name = Utilities.GenerateUniqueName(column.OriginalName, existing.ToList()),
        IsNewProperty = true,
        FieldType = column.UnderlyingFieldType,
        ValueSource = PropertyValueSourceType.IsColumn,
        SourceColumnName = column.OriginalName
      };
      property.IsInitializing = false;
      return property;
    }

    /// <summary>As AddProperty, the property kept also as one of the selected relationship's source or target end's.</summary>
    public void AddProperty(int index, PropertyInfoModel property, bool isTarget)
    {
      // The property is added through the two-argument overload first. The end list is updated
      // only when a relationship is selected.
      AddProperty(index, property);
      if (_selectedRelationship != null)
        _selectedRelationship.AddEndProperty(property, isTarget);
    }

    /// <summary>The data model cache updated with a property's field type as the rows keep it.</summary>
    private void UpdateDataModelCache(string propertyName, SupportedEsriFieldType fieldType, bool removeWhenExistingProperty, EntityInfoModel entity = null, RelationshipInfoModel relationship = null) =>
      UpdateDataModelCache(propertyName, (CIMEsriFieldType)(int)fieldType, removeWhenExistingProperty, entity, relationship);

    /// <summary>An entity leaves with its spatial setting and the relationships that end at it.</summary>
    private void CleanupEntity(EntityInfoModel entity)
    {
      // The entity's handler and those of all its properties, system properties included, are
      // detached before it leaves the lists.
      entity.PropertyChanged -= EntityInfoOnPropertyChanged;
      foreach (var property in entity.Properties.Concat(entity.SystemProperties))
        property.PropertyChanged -= PropertyInfoOnPropertyChanged;
      if (entity.Spatial != null)
      {
        entity.Spatial.PropertyChanged -= SpatialInfoOnPropertyChanged;
        _spatials.Remove(entity.Spatial);
      }
      // Relationships at this entity are kept, with only the matching ends set to null. One left
      // with no ends and no type name is removed later by CleanupEmptyRelationships when the
      // relationships page is prepared.
      foreach (var relationship in _relationships.Where(rel => rel.SourceEntity == entity || rel.TargetEntity == entity).ToList())
      {
        if (relationship.SourceEntity == entity) relationship.SourceEntity = null;
        if (relationship.TargetEntity == entity) relationship.TargetEntity = null;
      }
      _entities.Remove(entity);
      _selectedEntities.Remove(entity);
      // The setter is used rather than the field so that whatever hangs on selection changes runs.
      if (_selectedEntity == entity)
        SelectedEntity = null;
      // Column usage comes before page errors so that the error flags see the updated column
      // state.
      ValidateColumnUsage();
      ValidatePageErrors();
    }

    /// <summary>A property leaves its entity or relationship (and a relationship's end lists), its provenances with it.</summary>
    private void CleanupEntityProperty(PropertyInfoModel property)
    {
      // Placeholder rows and null are ignored, so the trailing input row cannot be removed here.
      if (property == null || property.IsPlaceholder)
        return;
      property.PropertyChanged -= PropertyInfoOnPropertyChanged;
      _itemProperties.Remove(property);
      // Entity ownership comes from Parent. For relationships, removal is tried on every
      // relationship's property and end lists, where it has no effect for lists that lack the
      // property.
      if (property.Parent is EntityInfoModel entity)
        entity.Properties.Remove(property);
      foreach (var relationship in _relationships)
      {
        relationship.Properties.Remove(property);
        relationship.RemoveEndProperty(property);
      }
      _provenanceProperties.Remove(property);
      _selectedProperties.Remove(property);
      // After removal, duplicates, the merge checkbox, column usage and page errors are recomputed
      // in that order.
      CheckPropertyDuplicates();
      ValidateUseAllPropertiesForMergeState();
      ValidateColumnUsage();
      ValidatePageErrors();
      // The flag is flipped to its opposite each time. The change itself is the signal, not its
      // value.
      RefreshProperties = !_refreshProperties;
    }

    /// <summary>Properties of the shown entity or relationship that share a name (ignoring case) are duplicates.</summary>
    private void CheckPropertyDuplicates()
    {
      // Placeholders and unnamed rows are skipped, and unnamed rows keep their previous
      // HasDuplicate value. For names "Id", "ID" and "City", the first two are flagged and "City"
      // is not.
      var rows = _itemProperties.Where(p => !p.IsPlaceholder && !string.IsNullOrEmpty(p.Name)).ToList();
      foreach (var property in rows)
        property.HasDuplicate = rows.Count(p => string.Equals(p.Name, property.Name, StringComparison.CurrentCultureIgnoreCase)) > 1;
    }

    /// <summary>Relationships of one type between the same two entities are duplicates.</summary>
    private void CheckRelationshipDuplicates()
    {
      // A relationship is a duplicate only with both ends and a type name set. Ends compare by
      // reference and type names ignore case: A→B "knows" and A→B "KNOWS" are both flagged, but
      // B→A "knows" is not.
      var rows = _relationships.Where(r => !r.IsPlaceholder).ToList();
      foreach (var relationship in rows)
        relationship.HasDuplicate = relationship.SourceEntity != null && relationship.TargetEntity != null && !string.IsNullOrEmpty(relationship.Type.Name)
          && rows.Count(r => r.SourceEntity == relationship.SourceEntity && r.TargetEntity == relationship.TargetEntity
                             && string.Equals(r.Type.Name, relationship.Type.Name, StringComparison.CurrentCultureIgnoreCase)) > 1;
    }

    /// <summary>The "use all for merge" box shows checked, unchecked or mixed after the shown properties' Use4Merge.</summary>
    private void ValidateUseAllPropertiesForMergeState()
    {
      var rows = _itemProperties.Where(p => !p.IsPlaceholder).ToList();
      _isProcessingProperties = true;
      // Tri-state result: no rows gives false, all Use4Merge gives true, some gives null (mixed),
      // none gives false. _isProcessingProperties is set around the assignment so the entity and
      // property handlers return early for any changes it causes.
      UseAllPropertiesForMerge = rows.Count == 0 ? false : rows.All(p => p.Use4Merge) ? true : rows.Any(p => p.Use4Merge) ? null : false;
      _isProcessingProperties = false;
      // Global merge is offered only when at least one non-placeholder property is shown.
      IsGlobalMergeOnPropertiesEnabled = rows.Count > 0;
    }

    /// <summary>The import columns' used flags follow the rows' column mappings (ResetProcess rebuilds them).</summary>
    private void ValidateColumnUsage() => ResetProcess();

    /// <summary>Each spatial setting that creates geometry needs its columns: one geometry column, two coordinates at least.</summary>
    private void ValidateSpatials()
    {
      // Every spatial setting is checked before page errors are recomputed once for all of them.
      foreach (var spatial in _spatials)
        ValidateSpatial(spatial);
      ValidatePageErrors();
    }

    private static void ValidateSpatial(SpatialInfoModel spatial)
    {
      // An error needs CreateSpatial with a format other than None. It then requires no columns at
      // all, or the Coordinates format with fewer than two. For example, Coordinates with one
      // column is an error, and Geometry with one column is not.
      bool missing = spatial.CreateSpatial && spatial.Format != SpatialFormat.None
                     && (spatial.ImportColumns.Count == 0 || spatial.Format == SpatialFormat.Coordinates && spatial.ImportColumns.Count < 2);
      spatial.HasError = missing;
      spatial.ErrorMessage = missing ? Resources.Ltp_NoColumnsForSpatialCoordinatesMessage : string.Empty;
    }

    /// <summary>The selected spatial setting's columns are shown as its target columns, the other spatial columns as its sources.</summary>
    private void ValidateSelectedSpatial()
    {
      // Both lists are emptied even when nothing is selected, so the spatial column pickers show
      // nothing then.
      _targetSpatialColumns.Clear();
      _sourceSpatialColumns.Clear();
      if (_selectedSpatial == null)
        return;
      foreach (var column in _selectedSpatial.ImportColumns)
        _targetSpatialColumns.Add(column);
      // Coordinates draw from the non-spatial columns, which exclude the OID field. Other formats
      // draw from the spatial columns of the full list. Columns already assigned to the setting
      // are left out.
      var candidates = _selectedSpatial.Format == SpatialFormat.Coordinates ? _nonSpatialColumns : _allImportColumns.Where(c => c.IsSpatialColumn);
      foreach (var column in candidates.Where(c => !_selectedSpatial.ImportColumns.Contains(c)))
        _sourceSpatialColumns.Add(column);
      ValidateSpatial(_selectedSpatial);
      // The summary is notified after the lists and the error state are updated.
      NotifyPropertyChanged(nameof(SpatialCoordinatesSummary));
    }

    #endregion

    #region Change handlers

    private void EntityInfoOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Loading and bulk updates set _isProcessingProperties to silence this handler. Every other
      // change marks the process as changed, but navigation and errors are rechecked only for Name
      // or HasError.
      if (_isProcessingProperties)
        return;
      HasProcessChanges = true;
      if (e.PropertyName == nameof(EntityInfoModel.Name) || e.PropertyName == nameof(EntityInfoModel.HasError))
      {
        ValidatePageNavigation();
        ValidatePageErrors();
      }
    }

    private void RelationshipInfoOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // This handler has no _isProcessingProperties check. ActivateLoadConfigurationAsync attaches
      // it only after a relationship is filled, so the loading setters do not reach it.
      HasProcessChanges = true;
      if (e.PropertyName == nameof(RelationshipInfoModel.SourceEntity) || e.PropertyName == nameof(RelationshipInfoModel.TargetEntity)
          || e.PropertyName == nameof(RelationshipInfoModel.Name) || e.PropertyName == nameof(RelationshipInfoModel.HasError))
      {
        CheckRelationshipDuplicates();
        ValidatePageErrors();
      }
    }

    private void PropertyInfoOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Returns for bulk processing, for senders that are not properties, and for properties still
      // being initialized.
      if (_isProcessingProperties || sender is not PropertyInfoModel property || property.IsInitializing)
        return;
      HasProcessChanges = true;
      switch (e.PropertyName)
      {
        case nameof(PropertyInfoModel.Name):
          CheckPropertyDuplicates();
          break;
        case nameof(PropertyInfoModel.Use4Merge):
          ValidateUseAllPropertiesForMergeState();
          break;
        // Changes to a property's value source, column or expression can change which columns are
        // in use, so column usage is rebuilt.
        case nameof(PropertyInfoModel.SourceColumnName):
        case nameof(PropertyInfoModel.ValueSource):
        case nameof(PropertyInfoModel.ExpressionInfo):
          ValidateColumnUsage();
          break;
      }
      // Page errors are recomputed after every handled property change, whichever branch ran.
      ValidatePageErrors();
    }

    private void SpatialInfoOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // HasError and ErrorMessage are set by ValidateSpatial itself. Ignoring them stops each
      // validation from triggering another round through this handler.
      if (sender is not SpatialInfoModel spatial || e.PropertyName == nameof(SpatialInfoModel.HasError) || e.PropertyName == nameof(SpatialInfoModel.ErrorMessage))
        return;
      HasProcessChanges = true;
      // A format change on the selected setting rebuilds its column lists, which validates it. Any
      // other change only validates the sender.
      if (e.PropertyName == nameof(SpatialInfoModel.Format) && spatial == _selectedSpatial)
        ValidateSelectedSpatial();
      else
        ValidateSpatial(spatial);
      ValidateColumnUsage();
      ValidatePageErrors();
    }

    private void ProvenanceInfoOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      HasProcessChanges = true;
      // Any provenance change refreshes the provenance names of every provenance-bearing property,
      // not only the one affected.
      foreach (var property in _provenanceProperties)
        property.RefreshProvenanceNames();
      ValidateColumnUsage();
      ValidatePageErrors();
    }

    #endregion

    #region Configuration

    /// <summary>The rows as a data loading configuration under the selected name (the placeholders and, for a run, the rows with errors left out).</summary>
    private CIMDataLoadingConfiguration CreateDataLoadingConfiguration(bool forImport)
    {
      // For a run, entities with errors are dropped. For saving, all non-placeholder entities are
      // kept. The name is the selected configuration's, which PersistLoadConfiguration then
      // replaces.
      var entities = _entities.Where(ent => !ent.IsPlaceholder && !(forImport && ent.HasError)).ToList();
      var configuration = new CIMDataLoadingConfiguration
      {
        Name = _selectedSourceLoadConfigurationName,
        Entities = entities.Select(entity => new CIMDataLoadingEntity
        {
          Name = entity.Name,
          EntityType = entity.Type.Name,
          TypeIsFieldName = entity.Type.NameIsColumn,
          EntityTypeExpression = entity.Type.NameIsExpression ? ToCIMExpression(entity.Type.NameExpression) : null,
          Properties = ToCIMProperties(entity.Properties, entity.Spatial),
          Merge = entity.Properties.Any(p => !p.IsPlaceholder && p.Use4Merge)
        }).ToArray(),
        Relationships = _relationships.Where(rel => !rel.IsPlaceholder && !(forImport && (rel.HasError || rel.HasDuplicate))).Select(relationship => new CIMDataLoadingRelationship
        {
          Name = relationship.Name,
          RelationshipType = relationship.Type.Name,
          TypeIsFieldName = relationship.Type.NameIsColumn,
          RelationshipTypeExpression = relationship.Type.NameIsExpression ? ToCIMExpression(relationship.Type.NameExpression) : null,
          SourceEntityName = relationship.SourceEntity?.Name,
          TargetEntityName = relationship.TargetEntity?.Name,
          Properties = ToCIMProperties(relationship.Properties, null),
          Merge = relationship.Properties.Any(p => !p.IsPlaceholder && p.Use4Merge)
        }).ToArray(),
        MissingDataOptions = new CIMKnowledgeGraphDataLoadingMissingDataOptions
        {
          AllowCreationWhenAllDataMissing = _missingValuesCreateItemOnAllMissing,
          OverwriteWithMissingValuesWhenMerging = _missingValuesOverwriteWithMissingValues
        }
      };
      // Relationships are filtered apart from entities. A kept relationship whose end was dropped
      // for errors still carries that end's name.
      return configuration;
    }

    /// <summary>
    /// A null expression gives null, so a type or value without one writes no expression.
    /// </summary>
    private static CIMExpressionInfo ToCIMExpression(ExpressionInfoModel expression) => expression == null ? null : new CIMExpressionInfo
    {
      Title = expression.Title,
      Name = expression.Name,
      Expression = expression.Expression,
      ReturnType = expression.ReturnType
    };

    private static CIMKnowledgeGraphProperty[] ToCIMProperties(IEnumerable<PropertyInfoModel> properties, SpatialInfoModel spatial)
    {
      var result = new List<CIMKnowledgeGraphProperty>();
      // Properties without a name are skipped, in line with how CleanupEmptyProperties treats
      // empty rows.
      foreach (var property in properties.Where(p => !p.IsPlaceholder && !string.IsNullOrEmpty(p.Name)))
      {
        // A column source is checked first, then an expression. Anything else is written as a
        // fixed value formatted with the invariant culture, so 3.5 becomes "3.5" in every locale.
        CIMKnowledgeGraphPropertyValue value = property.ValueIsColumn ? new CIMKnowledgeGraphFieldPropertyValue { FieldName = property.SourceColumnName }
          : property.ValueIsExpression ? new CIMKnowledgeGraphExpressionPropertyValue { Expression = ToCIMExpression(property.ExpressionInfo) }
          : new CIMKnowledgeGraphFixedPropertyValue { FixedValue = Convert.ToString(property.FieldValue, System.Globalization.CultureInfo.InvariantCulture) };
        // Field type and merge flag are copied per property. A null missing-data value stays null;
        // otherwise it is formatted like the fixed value.
        result.Add(new CIMKnowledgeGraphNonspatialProperty
        {
          Name = property.Name,
          PropertyType = (CIMEsriFieldType)(int)property.FieldType,
          Merge = property.Use4Merge,
          Value = value,
          MissingDataValue = property.MissingDataValue == null ? null
            : new CIMKnowledgeGraphFixedPropertyValue { FixedValue = Convert.ToString(property.MissingDataValue, System.Globalization.CultureInfo.InvariantCulture) }
        });
      }
      // The spatial property is appended after the non-spatial ones, and only when geometry is
      // created with a format set.
      if (spatial != null && spatial.CreateSpatial && spatial.Format != SpatialFormat.None)
      {
        // Coordinates write every assigned column in order, for example X then Y. Other formats
        // write only the first column. Each column's original name is used, falling back to its
        // display name.
        CIMKnowledgeGraphPropertyValue value = spatial.Format == SpatialFormat.Coordinates
          ? new CIMKnowledgeGraphCoordinatePropertyValue { FieldNames = spatial.ImportColumns.Select(c => c.OriginalName ?? c.Name).ToArray(), InterpretAsLongitudeLatitude = spatial.InterpretAsLongitudeLatitude }
          : new CIMKnowledgeGraphFieldPropertyValue { FieldName = spatial.ImportColumns.Select(c => c.OriginalName ?? c.Name).FirstOrDefault() };
        // An empty property name falls back to DefaultSpatialPropertyName. The geometry type is
        // converted through int into mitaDorType.
        result.Add(new CIMKnowledgeGraphSpatialProperty
        {
          Name = string.IsNullOrEmpty(spatial.PropertyName) ? KnowledgeGraphConstants.DefaultSpatialPropertyName : spatial.PropertyName,
          GeometryType = (mitaDorType)(int)spatial.GeometryType,
          KeepAllWhenMerging = spatial.CombineGeometries,
          Merge = spatial.Use4Merge,
          Value = value
        });
      }
      return result.ToArray();
    }

    /// <summary>The rows saved as the configuration of that name (replacing one of the name); the names are read again.</summary>
    private async Task PersistLoadConfiguration(string configurationName)
    {
      // A null or empty name saves nothing.
      if (string.IsNullOrEmpty(configurationName))
        return;
      // Built with forImport false, so rows with errors are saved too.
      var configuration = CreateDataLoadingConfiguration(false);
      configuration.Name = configurationName;
      // Whether the name exists is judged from the cached name list. An existing configuration is
      // removed and then added again, which replaces it.
      bool isNew = !_sourceLoadConfigurationNames.Contains(configurationName);
      bool saved = await QueuedTask.Run(() =>
      {
        if (!isNew)
          KnowledgeGraphModule.KGService_RemoveLoadDataConfig(Project.Current.ID, _associatedKnowledgeGraph.InvestigationCimPath, configurationName);
        return KnowledgeGraphModule.KGService_AddLoadDataConfig(Project.Current.ID, _associatedKnowledgeGraph.InvestigationCimPath, XmlUtil.ToXml(configuration));
      });
      // When the add fails, no change event is published and the name list is not refreshed. The
      // result of the removal is not checked.
      if (!saved)
        return;
      DataLoadingConfigurationChangedEvent.Publish(new DataLoadingConfigurationChangedEventArgs(_associatedKnowledgeGraph.InvestigationCimPath,
        isNew ? CRUDOperation.Added : CRUDOperation.Updated, new[] { configurationName }));
      await RefreshLoadConfigurationNamesAsync();
    }

    /// <summary>
    /// The selected configuration's rows replace the current ones (a reset, or a different table, starts from the
    /// configuration again); its columns that the table lacks are offered for mapping onto the table's.
    /// </summary>
    private async Task ActivateLoadConfigurationAsync(bool reset)
    {
      // Both a selected name and a loaded table definition are required; otherwise nothing
      // happens.
      if (string.IsNullOrEmpty(_selectedSourceLoadConfigurationName) || _sourceTableDefinition == null)
        return;
      // The name is captured before the await so a selection change during the read does not
      // change which configuration is fetched.
      var name = _selectedSourceLoadConfigurationName;
      var configuration = await QueuedTask.Run(() =>
      {
        try
        {
          var xml = KnowledgeGraphModule.KnowledgeGraphService.GetLoadDataConfigXML(Project.Current.ID, _associatedKnowledgeGraph.InvestigationCimPath, name);
          return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeXMLEx<CIMDataLoadingConfiguration>(xml, false);
        }
        catch (Exception) { return null; }
      });
      // A missing or unreadable configuration returns here, before the busy state is turned on.
      if (configuration == null)
        return;

      ToggleBusyState(true, Resources.Ltp_LoadingTableDefinition);
      // Without a reset, the configuration's rows are added after the existing ones rather than
      // replacing them.
      if (reset)
        ResetImportProcess();
      // Set for the whole fill so the entity and property handlers ignore the setters below; it is
      // cleared once the rows are built.
      _isProcessingProperties = true;
      var entitiesByName = new Dictionary<string, EntityInfoModel>();
      foreach (var configured in configuration.Entities ?? Array.Empty<CIMDataLoadingEntity>())
      {
        // The entity goes in at Count - 1, before the list's current last row.
        var entity = AddEntity(_entities.Count - 1);
        entity.Name = configured.Name;
        SetItemType(entity.Type, configured.EntityType, configured.TypeIsFieldName, configured.EntityTypeExpression);
        foreach (var property in (configured.Properties ?? Array.Empty<CIMKnowledgeGraphProperty>())
                 .Select(p => CreatePropertyFromConfiguration(entity, null, p)).Where(p => p != null))
          entity.Properties.Add(property);
        var spatial = CreateSpatialFromConfiguration(configured);
        // A spatial setting is linked both ways to its entity, and its handler attached, only when
        // the configuration yields one.
        if (spatial != null)
        {
          spatial.Entity = entity;
          entity.Spatial = spatial;
          spatial.PropertyChanged += SpatialInfoOnPropertyChanged;
          _spatials.Add(spatial);
        }
        // Entities are keyed by name, with null as empty string. A later entity of the same name
        // replaces the earlier one, so relationships bind to the last.
        entitiesByName[configured.Name ?? string.Empty] = entity;
      }
      foreach (var configured in configuration.Relationships ?? Array.Empty<CIMDataLoadingRelationship>())
      {
        var relationship = new RelationshipInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames) { Name = configured.Name };
        SetItemType(relationship.Type, configured.RelationshipType, configured.TypeIsFieldName, configured.RelationshipTypeExpression);
        // An end whose name is null or matches no entity loaded here is left null. It cannot bind
        // to entities that existed before the load.
        relationship.SourceEntity = configured.SourceEntityName != null && entitiesByName.TryGetValue(configured.SourceEntityName, out var source) ? source : null;
        relationship.TargetEntity = configured.TargetEntityName != null && entitiesByName.TryGetValue(configured.TargetEntityName, out var target) ? target : null;
        foreach (var property in (configured.Properties ?? Array.Empty<CIMKnowledgeGraphProperty>())
                 .Select(p => CreatePropertyFromConfiguration(null, relationship, p)).Where(p => p != null))
          relationship.Properties.Add(property);
        relationship.PropertyChanged += RelationshipInfoOnPropertyChanged;
        // The relationship goes in before the current last row, after its handler is attached.
        _relationships.Insert(_relationships.Count - 1, relationship);
      }
      // Without missing-data options in the configuration, the current settings are kept.
      if (configuration.MissingDataOptions != null)
      {
        _missingValuesCreateItemOnAllMissing = configuration.MissingDataOptions.AllowCreationWhenAllDataMissing;
        _missingValuesOverwriteWithMissingValues = configuration.MissingDataOptions.OverwriteWithMissingValuesWhenMerging;
      }
      _isProcessingProperties = false;

      // The configuration's columns that the table lacks, to be mapped onto the table's.
      var tableColumns = _allImportColumns.Select(c => c.OriginalName).ToList();
      // Collects column-sourced type names, column-valued property sources, and spatial columns
      // flagged IsInvalid, keeping each non-empty name once. Without a reset this also scans rows
      // that existed before.
      var configuredColumns = _entities.Concat<ISupportNameInfo>(_relationships).SelectMany(ColumnsOf)
        .Concat(_spatials.SelectMany(s => s.ImportColumns).Where(c => c.IsInvalid).Select(c => c.Name))
        .Where(c => !string.IsNullOrEmpty(c)).Distinct().ToList();
      _columnMappings.Clear();
      // Names are compared with the table's original names using exact, case-sensitive matching.
      // For example, a configuration using Lat, Lon and City against a table with City and
      // Latitude gets mappings for Lat and Lon.
      foreach (var missing in configuredColumns.Where(c => !tableColumns.Contains(c)))
        _columnMappings.Add(new ColumnMappingInfoModel(tableColumns) { SourceColumn = missing });
      // The mapping list and the mismatch warning are shown together, whenever at least one column
      // is missing.
      ShowColumnMappings = _columnMappings.Count > 0;
      ShowColumnMismatchWarning = _columnMappings.Count > 0;

      CheckRelationshipDuplicates();
      ValidateSpatials();
      ValidateColumnUsage();
      ValidatePageNavigation();
      ValidatePageErrors();
      ToggleBusyState(false, string.Empty);
      // Cleared last, after validation, so a freshly loaded configuration does not count as
      // unsaved when save-as-current is evaluated.
      HasProcessChanges = false;
    }

    /// <summary>
    /// Placeholders and other item types yield nothing. The caller filters out null or empty names
    /// that column-valued properties may yield.
    /// </summary>
    private static IEnumerable<string> ColumnsOf(ISupportNameInfo item)
    {
      (ItemTypeInfoModel type, ObservableCollection<PropertyInfoModel> properties) = item switch
      {
        EntityInfoModel entity when !entity.IsPlaceholder => (entity.Type, entity.Properties),
        RelationshipInfoModel relationship when !relationship.IsPlaceholder => (relationship.Type, relationship.Properties),
        _ => ((ItemTypeInfoModel)null, (ObservableCollection<PropertyInfoModel>)null)
      };
      if (type == null)
        yield break;
      if (type.NameIsColumn)
        yield return type.Name;
      foreach (var property in properties.Where(p => p.ValueIsColumn))
        yield return property.SourceColumnName;
    }

    private static void SetItemType(ItemTypeInfoModel type, string name, bool isColumn, CIMExpressionInfo expression)
    {
      type.Name = name;
      // An expression takes precedence over the column flag. With both set, the source becomes the
      // expression while Name still holds the given name.
      if (expression != null)
      {
        type.NameExpression = new ExpressionInfoModel(expression.Title, expression.Name, expression.Expression, expression.ReturnType);
        type.NameValueSource = PropertyValueSourceType.IsExpression;
      }
      else
        type.NameValueSource = isColumn ? PropertyValueSourceType.IsColumn : PropertyValueSourceType.IsValue;
    }

    /// <summary>A configuration's column that the table lacks is replaced by the table's column chosen for it, wherever the rows name it.</summary>
    private Task PerformColumnMappingAsync(string sourceColumn, string mappedColumn)
    {
      // Null when the chosen name is not one of the table's original names. Type names and
      // property sources are still renamed in that case.
      var column = _allImportColumns.FirstOrDefault(c => c.OriginalName == mappedColumn);
      // Walks every entity and relationship, placeholders included, and renames only
      // column-sourced type names and column-valued properties that use the old name.
      foreach (var item in _entities.Select(e => (e.Type, e.Properties)).Concat(_relationships.Select(r => (r.Type, r.Properties))))
      {
        if (item.Type.NameIsColumn && item.Type.Name == sourceColumn)
          item.Type.Name = mappedColumn;
        foreach (var property in item.Properties.Where(p => p.ValueIsColumn && p.SourceColumnName == sourceColumn))
          property.SourceColumnName = mappedColumn;
      }
      if (column != null)
      {
        foreach (var spatial in _spatials)
        {
          var invalid = spatial.ImportColumns.FirstOrDefault(c => c.IsInvalid && c.Name == sourceColumn);
          if (invalid != null)
            spatial.ImportColumns[spatial.ImportColumns.IndexOf(invalid)] = column;
        }
      }
      // All work is synchronous, so a completed task is returned.
      return Task.CompletedTask;
    }

    #endregion

    #region Review

    /// <summary>The review page lists the entities and relationships the run creates, with the properties of the first.</summary>
    private void PrepareReviewRunPage()
    {
      _createdEntitiesRelationships.Clear();
      // Uses the same filters as a run's configuration: entities without errors, and relationships
      // without errors or duplicates.
      foreach (var entity in _entities.Where(e => !e.IsPlaceholder && !e.HasError))
        _createdEntitiesRelationships.Add(entity);
      foreach (var relationship in _relationships.Where(r => !r.IsPlaceholder && !r.HasError && !r.HasDuplicate))
        _createdEntitiesRelationships.Add(relationship);
      // The first listed item is selected, or null when nothing would be created.
      SelectedEntityRelationship = _createdEntitiesRelationships.FirstOrDefault();
      _createdItemProperties.Clear();
      var properties = SelectedEntityRelationship switch
      {
        EntityInfoModel entity => entity.Properties,
        RelationshipInfoModel relationship => relationship.Properties,
        _ => null
      };
      // Only the selected item's non-placeholder properties are shown. No properties are listed
      // when nothing is selected.
      foreach (var property in properties?.Where(p => !p.IsPlaceholder) ?? Enumerable.Empty<PropertyInfoModel>())
        _createdItemProperties.Add(property);
      // Run availability is rechecked each time the review page is prepared.
      ValidateCanRunImport();
    }

    #endregion
  }
}
