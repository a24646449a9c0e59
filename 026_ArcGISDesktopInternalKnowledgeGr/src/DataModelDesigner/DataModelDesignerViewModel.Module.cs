using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.KnowledgeGraph;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  /// <summary>
  /// The designer as the module drives it: the service it designs, whether that service may be
  /// changed, the system properties that a push to the server leaves out, the synchronization's
  /// state and log, the pane's creation, and the ribbon's graph commands (passed to the graph
  /// control through its command channel).
  /// </summary>
  public partial class DataModelDesignerViewModel
  {
    private string _serviceURI;
    private CIMWorkspaceConnection _dataConnection;
    private DataModelVisualizationConfiguration _currentConfiguration;
    private bool _isKnowledgeGraphReadOnly;
    private bool? _isArcGisManaged;
    private bool _isSynchronizingDataModel;
    // The entity types and relationship type groups selected in the graph or the contents.
    private readonly List<EntityTypeInfo> _selectedEntities = new List<EntityTypeInfo>();
    private readonly List<RelationshipTypeGroupInfo> _selectedRelationshipGroups = new List<RelationshipTypeGroupInfo>();
    private readonly ObservableCollection<MessageInfoModel> _syncMessages = new ObservableCollection<MessageInfoModel>();

    // The service's system properties (name, field type, alias); null when the service has none.
    private (string FieldName, esriFieldType FieldType, string Alias)? _globalIdPropertyInfo;
    private (string FieldName, esriFieldType FieldType, string Alias)? _oidPropertyInfo;
    private (string FieldName, esriFieldType FieldType, string Alias)? _editorTrackingCreateDatePropertyInfo;
    private (string FieldName, esriFieldType FieldType, string Alias)? _editorTrackingCreatorPropertyInfo;
    private (string FieldName, esriFieldType FieldType, string Alias)? _editorTrackingEditDatePropertyInfo;
    private (string FieldName, esriFieldType FieldType, string Alias)? _editorTrackingEditorPropertyInfo;

    /// <summary>
    /// A designer of the knowledge graph behind the connection, titled with the graph's name.
    /// </summary>
    public DataModelDesignerViewModel(string graphName, CIMWorkspaceConnection dataConnection)
      : base(new CIMGenericView { ViewType = KnowledgeGraphConstants.DataModelDesignerViewID })
    {
      Caption = graphName;
      _dataConnection = dataConnection;
      _serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);
      _currentConfiguration = new DataModelVisualizationConfiguration(_serviceURI);
      _tocViewModel = new DataModelTocViewModel(this);
    }

    /// <summary>
    /// Opens a designer pane for the knowledge graph behind the connection.
    /// </summary>
    internal static DataModelDesignerViewModel CreatePane(string graphName, CIMWorkspaceConnection dataConnection)
    {
      if (dataConnection == null)
        return null;
      return FrameworkApplication.Panes.Create(KnowledgeGraphConstants.DataModelDesignerViewID, new object[] { graphName, dataConnection }) as DataModelDesignerViewModel;
    }

    public string ServiceURI => _serviceURI;

    public CIMWorkspaceConnection DataConnection => _dataConnection;

    public DataModelVisualizationConfiguration CurrentConfiguration => _currentConfiguration;

    /// <summary>The designer's data model view, made once and kept.</summary>
    internal KnowledgeGraphDataModelViewInternal DataModelViewInternal => _dataModelViewInternal ??= new KnowledgeGraphDataModelViewInternal(this);

    /// <summary>The pane's view; null until the pane is shown.</summary>
    internal object View => Content;

    /// <summary>The screen point of the last radial menu opened over the graph.</summary>
    internal Point? CurrentPosition { get; set; }

    /// <summary>The investigation path and configuration name ("path:name") to load next.</summary>
    internal string RequestedConfigurationToLoad { get; set; }

    public bool UserCanEdit => !_isKnowledgeGraphReadOnly;

    /// <summary>Whether ArcGIS manages the service; null until the service has said.</summary>
    public bool? IsArcGisManaged
    {
      get => _isArcGisManaged;
      set => SetProperty(ref _isArcGisManaged, value, nameof(IsArcGisManaged));
    }

    /// <summary>
    /// Set while the designer's edits go to the server; the toolbar and commands are read only
    /// meanwhile.
    /// </summary>
    public bool IsSynchronizingDataModel
    {
      get => _isSynchronizingDataModel;
      set
      {
        SetProperty(ref _isSynchronizingDataModel, value, nameof(IsSynchronizingDataModel));
        CheckToolbarStates();
      }
    }

    public (string FieldName, esriFieldType FieldType, string Alias)? GlobalIdPropertyInfo => _globalIdPropertyInfo;
    public (string FieldName, esriFieldType FieldType, string Alias)? OIDPropertyInfo => _oidPropertyInfo;
    public (string FieldName, esriFieldType FieldType, string Alias)? EditorTrackingCreateDatePropertyInfo => _editorTrackingCreateDatePropertyInfo;
    public (string FieldName, esriFieldType FieldType, string Alias)? EditorTrackingCreatorPropertyInfo => _editorTrackingCreatorPropertyInfo;
    public (string FieldName, esriFieldType FieldType, string Alias)? EditorTrackingEditDatePropertyInfo => _editorTrackingEditDatePropertyInfo;
    public (string FieldName, esriFieldType FieldType, string Alias)? EditorTrackingEditorPropertyInfo => _editorTrackingEditorPropertyInfo;

    /// <summary>The messages of the synchronizations, as the sync result dialog lists them.</summary>
    public ObservableCollection<MessageInfoModel> SyncMessages => _syncMessages;

    /// <summary>
    /// Shows the log entries of one synchronization, those between its start and end.
    /// </summary>
    internal void RefreshSynchronizationLogs(List<MessageInfoModel> logs, DateTime startTime, DateTime endTime)
    {
      Application.Current?.Dispatcher.Invoke(() =>
      {
        _syncMessages.Clear();
        foreach (var message in logs)
          _syncMessages.Add(message);
      });
    }

    /// <summary>
    /// After the server has taken the edits, the data model is read again into the current
    /// configuration, so what was new, changed or deleted becomes what the service has.
    /// </summary>
    internal Task CleanupAfterSynchronizationAsync()
    {
      return RefreshDataModelAsync(DesignerRefreshOperation.RefreshOnExistingConfig);
    }

    /// <summary>
    /// Reads the service's data model and reserved property names and merges them into the
    /// current configuration.
    /// </summary>
    internal async Task RefreshDataModelAsync(DesignerRefreshOperation refreshOperation)
    {
      IsLoading = true;
      try
      {
        var (reservedNames, typeGraph) = await QueuedTask.Run(() =>
          (DataModelHelper.GetReservedPropertyNames(_dataConnection), DataModelHelper.GetDataModelTypeGraph(_dataConnection)));
        _currentConfiguration.SystemReservedPropertyNames.Clear();
        if (reservedNames != null)
          _currentConfiguration.SystemReservedPropertyNames.AddRange(reservedNames);
        _currentConfiguration.MergeDataModel(typeGraph, refreshOperation);
      }
      finally
      {
        IsLoading = false;
      }
    }

    #region Graph commands

    internal void SetNodeAlignment(ArcGIS.Desktop.KnowledgeGraph.NodeAlignment alignment)
    {
      _graphControlCallback?.Invoke(GraphControlCommand.SetNodeAlignment, (DataModelling.NodeAlignment)alignment);
    }

    internal void IncreaseZoom() => _graphControlCallback?.Invoke(GraphControlCommand.IncreaseZoom, null);

    internal void DecreaseZoom() => _graphControlCallback?.Invoke(GraphControlCommand.DecreaseZoom, null);

    internal void FitToContent() => _graphControlCallback?.Invoke(GraphControlCommand.FitContent, null);

    internal void ExpandRelationshipTypes() => _graphControlCallback?.Invoke(GraphControlCommand.ExpandEdgeGroup, null);

    internal void CollapseRelationshipTypes() => _graphControlCallback?.Invoke(GraphControlCommand.CollapseEdgeGroup, null);

    /// <summary>
    /// Starts drawing a relationship from the entity type given, or else from the one selected.
    /// </summary>
    internal void StartAddingRelationshipToSelectedEntity(EntityTypeInfo originEntity)
    {
      originEntity ??= _selectedEntities.Count == 1 ? _selectedEntities.First() : null;
      if (originEntity != null)
        _graphControlCallback?.Invoke(GraphControlCommand.StartEdgeCreationWithSource, originEntity);
    }

    internal Task DeleteSelectedDataModelItemsAsync()
    {
      _graphControlCallback?.Invoke(GraphControlCommand.DeleteSelectedItems, null);
      return Task.CompletedTask;
    }

    internal Task UndoDeleteSelectedDataModelItemsAsync()
    {
      _graphControlCallback?.Invoke(GraphControlCommand.UndoDeleteSelectedItems, null);
      return Task.CompletedTask;
    }

    #endregion
  }
}
