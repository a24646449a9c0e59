/*
 * Keeps the designer's current design in step with the designs stored in the project's
 * investigations. RefreshConfigurationInfos fills the shared investigation and design lists under
 * _configurationInfoLock after reading them on the queued task. The save path takes snapshots of
 * those lists for its dialog, then adds or updates the stored design and publishes the change.
 * Loading, reloading, resetting and opening a new pane all end in RefreshDataModelAsync with
 * RefreshOnNewConfig. New entity and relationship types, from dialogs or arrows JSON files, go
 * into _currentConfiguration first, then reach the graph through _graphControlCallback, and mark
 * the design as changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  /// <summary>
  /// The designer's configurations: the investigations of its knowledge graph and the designs
  /// stored in them, loading one (activating it), saving the current design (to where it came from
  /// or, through the save dialog, under a name and investigation chosen), reloading, starting over,
  /// the new types added by their dialogs and the types an arrows JSON file describes.
  /// </summary>
  public partial class DataModelDesignerViewModel
  {
    /// <summary>
    /// Created on the first read of ResetConfigurationCommand and reused after that.
    /// </summary>
    private ICommand _resetConfigurationCommand;

    /// <summary>The loaded design and its unsaved changes go; the data model is read into an empty design.</summary>
    public ICommand ResetConfigurationCommand => _resetConfigurationCommand ??= new RelayCommand(() => ResetConfiguration());

    /// <summary>
    /// Starts over without asking about unsaved changes; ResetConfigurationAsync is the path that
    /// asks first.
    /// </summary>
    private void ResetConfiguration()
    {
      // With no current info, the next SaveConfiguration passes saveAs as true and so goes through
      // the save dialog.
      _currentConfigurationInfo = null;
      _currentConfiguration.ClearConfiguration();
      // No type stays flagged as changed from the design that was just dropped.
      _currentConfiguration.ResetChangedStates();
      ClearDetailsPanel();
      // Not awaited, so the command returns before the data model is read in.
      _ = RefreshDataModelAsync(DesignerRefreshOperation.RefreshOnNewConfig);
    }

    /// <summary>
    /// The investigations of this designer's knowledge graph and the designs stored in them, read
    /// again when asked (forceRefresh) or when none was read yet.
    /// </summary>
    internal async Task RefreshConfigurationInfos(string ServiceURI, bool forceRefresh)
    {
      // The lock is released before the await, so the queued read below runs without holding it.
      lock (_configurationInfoLock)
      {
        // Without forceRefresh, a filled list is kept. An empty one is read again on every call,
        // whether nothing was read yet or no investigation is associated.
        if (!forceRefresh && _investigationInfos.Count > 0)
          return;
      }
      var infos = await QueuedTask.Run(() =>
      {
        var investigations = new List<DataModelVisualizationConfigurationInfo>();
        var configurations = new List<DataModelVisualizationConfigurationInfo>();
        // A null result from GetAssociatedInvestigations is treated as no investigations.
        foreach (var investigation in KnowledgeGraphModule.GetAssociatedInvestigations(new HashSet<string> { ServiceURI }) ?? new List<KnowledgeGraphInvestigationProjectItem>())
        {
          // An empty configuration name marks an investigation entry rather than a stored design.
          investigations.Add(new DataModelVisualizationConfigurationInfo(ServiceURI, investigation.InvestigationCimPath, investigation.Name, string.Empty));
          // The investigation is listed before its designs are read, so a failed read drops only
          // its designs.
          try
          {
            foreach (var name in KnowledgeGraphModule.KGService_GetAllDMVConfigNames(Project.Current.ID, investigation.InvestigationCimPath))
              configurations.Add(new DataModelVisualizationConfigurationInfo(ServiceURI, investigation.InvestigationCimPath, investigation.Name, name));
          }
          catch (Exception ex)
          {
            Trace.WriteLine("Failed to read the designs of " + investigation.Name + ": " + ex.Message);
          }
        }
        return (investigations, configurations);
      });
      // Both lists are replaced inside one lock, so readers never see one list refreshed and the
      // other stale.
      lock (_configurationInfoLock)
      {
        _investigationInfos.Clear();
        _investigationInfos.AddRange(infos.investigations);
        _configurationInfos.Clear();
        _configurationInfos.AddRange(infos.configurations);
        // The current info is rebound to the fresh entry with the same CimPath and name. It
        // becomes null when that design is no longer stored, which sends the next save through the
        // dialog.
        if (_currentConfigurationInfo != null)
          _currentConfigurationInfo = _configurationInfos.FirstOrDefault(ci => ci.CimPath == _currentConfigurationInfo.CimPath && ci.ConfigurationName == _currentConfigurationInfo.ConfigurationName);
      }
    }

    /// <summary>The design stored under the info becomes the current one, merged with the service's data model.</summary>
    private async void ActivateConfiguration(DataModelVisualizationConfigurationInfo configurationInfo)
    {
      // A null info is ignored.
      if (configurationInfo == null)
        return;
      CIMKGDataModelVisualization cimConfiguration = null;
      // A failed read, or a null result, leaves the current design as it was.
      try
      {
        cimConfiguration = await QueuedTask.Run(() => KnowledgeGraphModule.KGService_GetDMVConfig(Project.Current.ID, configurationInfo.CimPath, configurationInfo.ConfigurationName));
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Failed to read the design " + configurationInfo.ConfigurationName + ": " + ex.Message);
      }
      if (cimConfiguration == null)
        return;
      // The details panel is cleared before the design it shows is replaced.
      ClearDetailsPanel();
      _currentConfiguration = CreateConfiguration(cimConfiguration);
      _currentConfigurationInfo = configurationInfo;
      NotifyPropertyChanged(nameof(CurrentConfiguration));
      await RefreshDataModelAsync(DesignerRefreshOperation.RefreshOnNewConfig);
      // Cleared only after the refresh, so whatever the refresh sets does not count as an unsaved
      // change.
      _currentConfiguration.HasChanges = false;
      // The graph is laid out again once the refreshed design is in place.
      _graphControlCallback?.Invoke(GraphControlCommand.InitializeWithPositions, null);
      NotifyPropertyChanged("StatisticsMessage");
      CheckToolbarStates();
    }

    /// <summary>
    /// pair drops the Alias and triple keeps it. For example, ("GlobalID", type, "Global ID")
    /// becomes ("GlobalID", type), and a null info stays null.
    /// </summary>
    private DataModelVisualizationConfiguration CreateConfiguration(CIMKGDataModelVisualization cimConfiguration)
    {
      (string, quaraRel.esriFieldType)? pair((string FieldName, quaraRel.esriFieldType FieldType, string Alias)? info) => info.HasValue ? (info.Value.FieldName, info.Value.FieldType) : null;
      (string, quaraRel.esriFieldType, string)? triple((string FieldName, quaraRel.esriFieldType FieldType, string Alias)? info) => info.HasValue ? (info.Value.FieldName, info.Value.FieldType, info.Value.Alias) : null;
      return DataModelVisualizationConfiguration.CreateDataModelVisualizationConfiguration(_serviceURI, _dataConnection,
        _systemReservedPropertyNames, _supportedGeometryTypes, _documentTypeName, _hasDocumentTypeName,
        pair(_globalIdPropertyInfo), pair(_oidPropertyInfo),
        triple(_editorTrackingCreatorPropertyInfo), triple(_editorTrackingCreateDatePropertyInfo),
        triple(_editorTrackingEditorPropertyInfo), triple(_editorTrackingEditDatePropertyInfo),
        false, false, false, cimConfiguration);
    }

    /// <summary>
    /// True when any property or index of any entity type or relationship type group shows an
    /// error. The result is passed to the save dialog.
    /// </summary>
    private bool DesignHasErrors()
    {
      return _currentConfiguration.QueryEntityTypes(ent => ent.Properties.Any(prop => prop.ShowError) || ent.Indexes.Any(idx => idx.ShowError)).Any()
        || _currentConfiguration.QueryRelationshipTypeGroups(rg => rg.Properties.Any(prop => prop.ShowError) || rg.Indexes.Any(idx => idx.ShowError)).Any();
    }

    /// <summary>
    /// Saves the current design. Without saveAs and without the user hint it goes back to where it
    /// came from; otherwise the save dialog (preselecting the investigation at cimPath, with the
    /// discard and cancel options asked for) picks investigation and name, or discards or cancels.
    /// Answers whether the design was saved (returnSaved) or else whether the user cancelled.
    /// </summary>
    private async Task<bool> HandleConfigurationPersistenceAsync(string cimPath, bool saveAs, bool showUserHint, bool showDiscardOption, bool showCancelOption, bool returnSaved)
    {
      bool saved = false;
      bool cancelled = false;
      DataModelVisualizationConfigurationInfo target = null;
      string name = null;
      // The direct save needs an existing stored origin, with neither saveAs nor the user hint.
      // For example, SaveConfiguration with a current info saves directly; without one it opens
      // the dialog.
      if (!saveAs && !showUserHint && _currentConfigurationInfo != null)
      {
        target = _currentConfigurationInfo;
        name = _currentConfigurationInfo.ConfigurationName;
      }
      else
      {
        // forceRefresh is false, so lists already read are reused rather than read again.
        await RefreshConfigurationInfos(ServiceURI: _serviceURI, forceRefresh: false);
        List<DataModelVisualizationConfigurationInfo> investigations, configurations;
        // Copies are taken under the lock, so the dialog works on a snapshot.
        lock (_configurationInfoLock)
        {
          investigations = _investigationInfos.ToList();
          configurations = _configurationInfos.ToList();
        }
        var dialog = new SaveDMVConfigurationViewModel(investigations, configurations, cimPath, _currentConfigurationInfo?.ConfigurationName,
          showUserHint, showDiscardOption, showCancelOption, null, DesignHasErrors());
        DialogManager.ShowDialog(dialog);
        // Any result other than true, including a null from closing the dialog, counts as
        // cancelled.
        if (dialog.DialogResult != true)
          cancelled = true;
        else if (!dialog.IsDiscarded && dialog.TargetInvestigation != null)
        {
          // A discarded save, or one with no investigation chosen, leaves target null. Nothing is
          // saved and cancelled stays false.
          target = dialog.TargetInvestigation;
          name = dialog.IsNewConfiguration ? dialog.NewConfigurationName : dialog.GetOriginalConfigurationName();
        }
      }
      // An empty or null name saves nothing.
      if (target != null && !string.IsNullOrEmpty(name))
      {
        var cimConfiguration = _currentConfiguration.GetCIMDataModelVisualizationConfiguration(name);
        // The design is added when its investigation holds no design of that name and updated
        // otherwise, so saving under an existing name overwrites that design.
        bool isNew = !_configurationInfos.Any(ci => ci.CimPath == target.CimPath && ci.ConfigurationName == name);
        try
        {
          saved = await QueuedTask.Run(() => isNew
            ? KnowledgeGraphModule.KGService_AddDMVConfig(Project.Current.ID, target.CimPath, cimConfiguration)
            : KnowledgeGraphModule.KGService_UpdateDMVConfig(Project.Current.ID, target.CimPath, cimConfiguration));
        }
        catch (Exception ex)
        {
          Trace.WriteLine("Failed to save the design " + name + ": " + ex.Message);
        }
        // A false result and an exception both end in the warning.
        if (saved)
        {
          var info = new DataModelVisualizationConfigurationInfo(_serviceURI, target.CimPath, target.InvestigationName, name);
          lock (_configurationInfoLock)
          {
            if (isNew)
              _configurationInfos.Add(info);
            // The stored entry is reused when one exists; otherwise the new info becomes current.
            _currentConfigurationInfo = _configurationInfos.FirstOrDefault(ci => ci.CimPath == info.CimPath && ci.ConfigurationName == name) ?? info;
          }
          _currentConfiguration.ResetChangedStates();
          _currentConfiguration.HasChanges = false;
          // Other listeners learn which investigation changed, whether by add or update, and under
          // which name.
          DataModelVisualizationConfigurationChangedEvent.Publish(new DataModelVisualizationConfigurationChangedEventArgs((uint)InstanceID, target.CimPath,
            isNew ? CRUDOperation.Added : CRUDOperation.Updated, new string[] { name }));
        }
        else
          ShowModalWarning(Resources.DataModel_SaveDesignCaption, Resources.DataModel_DesignCannotBeSavedMessage);
      }
      CheckToolbarStates();
      // With returnSaved false the result means "cancelled". In ResetConfigurationAsync, saving or
      // discarding both return false, so the reset goes ahead.
      return returnSaved ? saved : cancelled;
    }

    /// <summary>
    /// A design with no stored origin goes through the dialog. Cancel is offered and discard is
    /// not.
    /// </summary>
    internal async void SaveConfiguration()
    {
      string cimPath = _currentConfigurationInfo?.CimPath ?? string.Empty;
      await HandleConfigurationPersistenceAsync(cimPath, _currentConfigurationInfo == null, false, false, true, true);
    }

    /// <summary>
    /// Always opens the dialog, preselecting the current investigation, or none when cimPath is
    /// empty.
    /// </summary>
    internal async void SaveConfigurationAs()
    {
      string cimPath = _currentConfigurationInfo?.CimPath ?? string.Empty;
      await HandleConfigurationPersistenceAsync(cimPath, true, false, false, true, true);
    }

    /// <summary>The current design is read again from where it is stored; unsaved changes are lost once the user agrees.</summary>
    internal Task ReloadConfigurationAsync()
    {
      // Nothing is stored to read back.
      if (_currentConfigurationInfo == null)
        return Task.CompletedTask;
      // The query appears only when there are changes. Any answer but Yes keeps them.
      if (_currentConfiguration.HasChanges
        && ShowModalQuery(Resources.DataModel_SaveDesignCaption, Resources.DataModel_ReloadConfigurationMessage, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
        return Task.CompletedTask;
      // Not awaited, so the returned task completes before the design has been read.
      ActivateConfiguration(_currentConfigurationInfo);
      return Task.CompletedTask;
    }

    /// <summary>A new design: unsaved changes are saved or discarded first (or the user cancels), then the designer starts over.</summary>
    internal async Task ResetConfigurationAsync()
    {
      // Without changes the designer starts over at once.
      if (_currentConfiguration.HasChanges)
      {
        string cimPath = _currentConfigurationInfo?.CimPath ?? string.Empty;
        // The arguments ask for the hint and offer both discard and cancel. With returnSaved
        // false, true means the user cancelled.
        if (await HandleConfigurationPersistenceAsync(cimPath, false, true, true, true, false))
          return;
      }
      ResetConfiguration();
    }

    /// <summary>
    /// Takes the selection the graph now holds into the details lists, and selects there the
    /// properties, indexes and endpoints that the paths below the types name.
    /// </summary>
    private void EvaluateSelection(List<List<(DataModelItemType Type, string Name, object Instance)>> selectedChildPaths, bool showWarnings)
    {
      OrganizeDetails();
      // All paths are flattened, so an item matches however deep it sits.
      var names = selectedChildPaths.SelectMany(path => path).ToList();
      // Matches by both item type and name, so a property and an index with the same name stay
      // apart.
      bool named(DataModelItemType type, string name) => names.Any(item => item.Type == type && item.Name == name);
      _selectedProperties.Clear();
      foreach (var prop in _typeProperties.Where(prop => named(DataModelItemType.Property, prop.Name)).ToList())
        _selectedProperties.Add(prop);
      _selectedIndexes.Clear();
      // An index is selected whether the path names it as an Index or as a SearchIndex.
      foreach (var idx in _typeIndexes.Where(idx => named(DataModelItemType.Index, idx.Name) || named(DataModelItemType.SearchIndex, idx.Name)).ToList())
        _selectedIndexes.Add(idx);
      _selectedEndpoints.Clear();
      // An endpoint matches by instance, or by name when the path item carries no instance.
      foreach (var ep in _typeEndpoints.Where(ep => names.Any(item => item.Type == DataModelItemType.Endpoint && (item.Instance == ep || (item.Instance == null && item.Name == ep.Name)))).ToList())
        _selectedEndpoints.Add(ep);
      // The warning shows only when asked for and neither entity types nor relationship groups are
      // selected.
      ShowSelectionWarning = showWarnings && _selectedEntities.Count + _selectedRelationshipGroups.Count == 0;
    }

    /// <summary>A new entity type from its dialog joins the design and the graph.</summary>
    internal Task AddNewEntityTypeToDataModelAsync()
    {
      var dialog = new CreateEntityTypeViewModel(_currentConfiguration.GetEntityTypeNames(), _supportedGeometryTypes);
      DialogManager.ShowDialog(dialog);
      // Any result other than true adds nothing.
      if (dialog.DialogResult == true)
        AddEntityType(dialog.EntityTypeName, dialog.CurrentGeometryType, null);
      return Task.CompletedTask;
    }

    private EntityTypeInfo AddEntityType(string name, SupportedMitaDorType geometryType, Point? position)
    {
      var entity = new EntityTypeInfo { Name = name, IsNew = true };
      // Only SupportedMitaDorType.None gives a non-spatial type.
      bool isSpatial = geometryType != SupportedMitaDorType.None;
      CreateSystemProperties(entity, isSpatial, geometryType);
      CreateSystemIndexes(entity, isSpatial);
      // A diagram position is set only when one is given, as in the arrows import.
      if (position.HasValue)
        entity.SetDiagramPosition(position.Value.X, position.Value.Y, false, false);
      _currentConfiguration.AddEntityType(entity);
      _graphControlCallback?.Invoke(GraphControlCommand.AddNewNode, entity);
      NotifyPropertyChanged("StatisticsMessage");
      // Set last, after the type is in both the design and the graph.
      _currentConfiguration.HasChanges = true;
      return entity;
    }

    /// <summary>A new relationship type (of the name given, if any) from its dialog joins the design and the graph.</summary>
    internal Task AddNewRelationshipTypeToDataModelAsync(string relationshipTypeName)
    {
      var endpoint = CreateRelationshipTypeFromDialog(null, null, relationshipTypeName);
      // Only a returned endpoint is drawn as an edge.
      if (endpoint != null)
        _graphControlCallback?.Invoke(GraphControlCommand.AddNewEdge, endpoint);
      return Task.CompletedTask;
    }

    /// <summary>
    /// The node labels (or captions) of an arrows JSON file become entity types at the nodes'
    /// positions, and its relationship types join between them; types the design has are kept.
    /// </summary>
    internal Task ImportArrowsJsonFileAsync()
    {
      // Several files may be chosen; each is imported in turn.
      var dialog = new Microsoft.Win32.OpenFileDialog { Title = Resources.DataModel_ImportArrowsJsonFilesMessage, Filter = "JSON (*.json)|*.json", Multiselect = true };
      if (dialog.ShowDialog() != true)
        return Task.CompletedTask;
      foreach (var path in dialog.FileNames)
      {
        // Each file has its own try, so a bad file shows a warning and the remaining files still
        // import.
        try
        {
          using var document = JsonDocument.Parse(File.ReadAllText(path));
          // The nodes and relationships may sit under a "graph" property or directly at the root.
          var graph = document.RootElement.TryGetProperty("graph", out var inner) ? inner : document.RootElement;
          ImportArrowsGraph(graph);
        }
        catch (Exception ex)
        {
          ShowModalWarning(Resources.DataModel_ImportArrowsJsonFilesMessage, ex.Message);
        }
      }
      return Task.CompletedTask;
    }

    private void ImportArrowsGraph(JsonElement graph)
    {
      // Maps the arrows node ids to entity types, existing ones included, so relationships can
      // find their ends.
      var entitiesById = new Dictionary<string, EntityTypeInfo>();
      if (graph.TryGetProperty("nodes", out var nodes))
        foreach (var node in nodes.EnumerateArray())
        {
          // The first label wins, and the caption is the fallback. A node with labels [] and no
          // caption is skipped.
          string name = node.TryGetProperty("labels", out var labels) && labels.GetArrayLength() > 0 ? labels[0].GetString() : null;
          if (string.IsNullOrEmpty(name) && node.TryGetProperty("caption", out var caption))
            name = caption.GetString();
          if (string.IsNullOrEmpty(name))
            continue;
          // The position comes from the node's x and y. Without one, the type is added with no
          // diagram position.
          Point? position = node.TryGetProperty("position", out var p) ? new Point(p.GetProperty("x").GetDouble(), p.GetProperty("y").GetDouble()) : null;
          // Name matching ignores case, so a "person" node reuses an existing "Person" type, which
          // keeps its own position.
          var entity = _currentConfiguration.QueryEntityType(ent => string.Equals(ent.Name, name, StringComparison.CurrentCultureIgnoreCase))
            ?? AddEntityType(name, SupportedMitaDorType.None, position);
          // A later node with the same id replaces the earlier mapping.
          entitiesById[node.GetProperty("id").GetString()] = entity;
        }
      if (graph.TryGetProperty("relationships", out var relationships))
        foreach (var relationship in relationships.EnumerateArray())
        {
          string name = relationship.TryGetProperty("type", out var type) ? type.GetString() : null;
          // A relationship is skipped when it has no type, or when either end is not a named node
          // of this file.
          if (string.IsNullOrEmpty(name)
            || !entitiesById.TryGetValue(relationship.GetProperty("fromId").GetString(), out var origin)
            || !entitiesById.TryGetValue(relationship.GetProperty("toId").GetString(), out var destination))
            continue;
          var endpoint = new RelationshipTypeInfo
          {
            IsNew = true, Name = name, HasActualEndpoints = false,
            OriginEntityTypeId = origin.Id, OriginEntityType = origin,
            DestinationEntityTypeId = destination.Id, DestinationEntityType = destination
          };
          // Groups match by exact, case-sensitive name, unlike entity types.
          var group = _currentConfiguration.QueryRelationshipTypeGroup(grp => grp.Name == name);
          if (group == null)
          {
            group = new RelationshipTypeGroupInfo(name) { IsNew = true };
            CreateSystemProperties(group, false, SupportedMitaDorType.None);
            CreateSystemIndexes(group, false);
            _currentConfiguration.AddRelationshipTypeGroup(group);
          }
          else if (group.ContainsRelationship(endpoint))
            continue;
          // The endpoint joins its group first, then the design, and only then the graph.
          group.AddRelationship(endpoint);
          _currentConfiguration.AddRelationshipType(endpoint);
          _graphControlCallback?.Invoke(GraphControlCommand.AddNewEdge, endpoint);
          _currentConfiguration.HasChanges = true;
        }
      // Notified once per file, even when nothing was added.
      NotifyPropertyChanged("StatisticsMessage");
    }

    /// <summary>
    /// Opens a designer for the knowledge graph of the active investigation view (or the first
    /// associated one) and loads the design into it.
    /// </summary>
    internal static async Task CreatePaneFromDataModelDesignAsync(CIMKGDataModelVisualization design)
    {
      // Takes the first KnowledgeGraphViewVM among the open panes.
      var investigationView = ArcGIS.Desktop.Framework.FrameworkApplication.Panes.OfType<KnowledgeGraphViewVM>().FirstOrDefault();
      var dataConnection = investigationView?.DataConnection;
      // Nothing opens without a design or a data connection.
      if (design == null || dataConnection == null)
        return;
      var pane = CreatePane(investigationView.Caption, dataConnection);
      if (pane == null)
        return;
      pane.ClearDetailsPanel();
      // The configuration is built on the queued task.
      pane._currentConfiguration = await QueuedTask.Run(() => pane.CreateConfiguration(design));
      // Marked as changed, so the loaded design counts as unsaved.
      pane._currentConfiguration.HasChanges = true;
      pane.NotifyPropertyChanged(nameof(CurrentConfiguration));
      await pane.RefreshDataModelAsync(DesignerRefreshOperation.RefreshOnNewConfig);
      // The graph is laid out only after the data model refresh has finished.
      pane._graphControlCallback?.Invoke(GraphControlCommand.InitializeWithPositions, null);
    }
  }
}
