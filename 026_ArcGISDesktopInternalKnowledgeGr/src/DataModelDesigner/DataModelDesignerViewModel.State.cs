using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  /// <summary>
  /// The designer's state that its pieces share: the configurations, the details panel and its
  /// pages, the selections and their locks, the analysis of the actual data model, the splitter
  /// and the flags that keep the view, the contents and the view state from re-entering.
  /// </summary>
  public partial class DataModelDesignerViewModel
  {
    #region Configurations

    private readonly object _configurationInfoLock = new object();
    private DataModelVisualizationConfigurationInfo _currentConfigurationInfo;
    private readonly List<DataModelVisualizationConfigurationInfo> _configurationInfos = new List<DataModelVisualizationConfigurationInfo>();
    private readonly List<DataModelVisualizationConfigurationInfo> _investigationInfos = new List<DataModelVisualizationConfigurationInfo>();
    private bool _hasPendingConfigurationUpdate;
    private bool _hasPendingDataModelUpdate;
    private bool _isPendingInitialization;
    private bool _isInitializing;
    private bool _isLoading;
    private bool _isServerCompatible = true;
    private bool _canAccessKnowledgeGraph = true;

    // The saved view state that ApplyViewState restores once.
    private CIMGenericView _genericView;
    private bool _isProcessingViewState;

    #endregion

    #region Service defaults

    private readonly List<string> _systemReservedPropertyNames = new List<string>();
    private readonly List<SupportedMitaDorType> _supportedGeometryTypes = new List<SupportedMitaDorType>();
    private readonly List<SupportedMitaDorType> _availableGeometryTypes = new List<SupportedMitaDorType>();
    private readonly ObservableCollection<SupportedEsriFieldType> _availableFieldTypes = new ObservableCollection<SupportedEsriFieldType>();
    private string _documentTypeName;
    private string _hasDocumentTypeName;

    #endregion

    #region Details panel

    private ObservableCollection<PanelHeader> _detailsPages = new ObservableCollection<PanelHeader>();
    private PanelHeader _endpointsPage;
    private int _selectedDetailsPage;
    private bool _showDetails = true;
    private bool _showPropertiesPage;
    private bool _showIndexesPage;
    private bool _showEndpointsPage;
    private bool _showSelectionWarning;
    private bool _showPropertySelectionWarning;
    private bool _showIndexSelectionWarning;
    private bool _showEndpointSelectionWarning;
    private object _currentItem;

    private readonly object _propertiesSync = new object();
    private readonly ObservableCollection<TypePropertyInfo> _typeProperties = new ObservableCollection<TypePropertyInfo>();
    private readonly ObservableCollection<TypeIndexInfo> _typeIndexes = new ObservableCollection<TypeIndexInfo>();
    private readonly ObservableCollection<RelationshipTypeInfo> _typeEndpoints = new ObservableCollection<RelationshipTypeInfo>();

    private readonly object _selectedPropertiesLock = new object();
    private readonly object _selectedIndexesLock = new object();
    private readonly object _selectedEndpointsLock = new object();
    private readonly ObservableCollection<TypePropertyInfo> _selectedProperties = new ObservableCollection<TypePropertyInfo>();
    private readonly ObservableCollection<TypeIndexInfo> _selectedIndexes = new ObservableCollection<TypeIndexInfo>();
    private readonly ObservableCollection<RelationshipTypeInfo> _selectedEndpoints = new ObservableCollection<RelationshipTypeInfo>();

    private bool _isPropertyEditing;
    private bool _isIndexEditing;
    private TypePropertyInfo _addedProperty;
    private TypeIndexInfo _addedIndex;

    #endregion

    #region Selection and graph tools

    private bool _isProcessingTocSelection;
    private bool _isPreparingTocSelection;
    private bool _isProcessingViewSelection;
    private bool _isSelectionActive = true;
    private bool _isPanActive;
    // Set when pan displaced selection, so selection comes back when pan ends.
    private bool _switchedToPan;
    private SolidColorBrush _selectionBrush;

    // The graph's and the details panel's shares of the pane (star sizes), the current and the
    // last shown splitter position; a negative last position means none was kept.
    private GridLength _graphSize;
    private GridLength _detailsSize;
    private double _splitterPercentage;
    private double _lastSplitterPercentage = -1;

    // The graph's share when no position was kept: the view's splitter starts at 65 to 35.
    private const double DefaultSplitterPercentage = 0.65;

    /// <summary>The graph's share of the pane while the details panel shows (1 when it is hidden).</summary>
    public double SplitterPercentage
    {
      get { return _splitterPercentage; }
      set
      {
        _splitterPercentage = value;
        NotifyPropertyChanged(nameof(SplitterPercentage));
      }
    }

    /// <summary>The graph's share when the details panel was last shown; negative when none was kept.</summary>
    public double LastSplitterPercentage
    {
      get { return _lastSplitterPercentage; }
      set { _lastSplitterPercentage = value; }
    }

    #endregion

    #region Actual data model

    private readonly object _querySync = new object();
    private LocalQuery _actualEndpointsQuery;
    private LocalQuery _entityCountsQuery;
    private bool _isProcessingActualDataModel;

    private readonly object _actualEndpointsSync = new object();
    private readonly List<ActualEndpointInfo> _actualEndpoints = new List<ActualEndpointInfo>();
    private readonly object _entityTypeCountsSync = new object();
    private readonly Dictionary<string, int> _entityTypeCounts = new Dictionary<string, int>();

    /// <summary>
    /// A row of the actual endpoints query (origin labels, relationship type, destination
    /// labels): each origin label with each destination label is an endpoint the data holds.
    /// </summary>
    private void OnActualEndpoint(int queryID, esriDataSourcesGDB.IGraphRow row, QueryHelper queryHelper)
    {
      if (row[1] is not string relationshipType)
        return;
      List<string> originTypes = Labels(row[0]);
      List<string> destinationTypes = Labels(row[2]);
      lock (_actualEndpointsSync)
      {
        foreach (string originType in originTypes)
          foreach (string destinationType in destinationTypes)
            _actualEndpoints.Add(new ActualEndpointInfo(originType, relationshipType, destinationType));
      }
    }

    /// <summary>
    /// A row of the entity count query (type name, count); the name may come as the first
    /// element of an array value, and a row without a name is skipped.
    /// </summary>
    private void OnEntityCount(int queryID, esriDataSourcesGDB.IGraphRow row, QueryHelper queryHelper)
    {
      object nameValue = row[0] is esriDataSourcesGDB.IGraphArrayValue array ? array[0] : row[0];
      if (nameValue is not string typeName)
        return;
      long count = (long)row[1];
      lock (_entityTypeCountsSync)
      {
        _entityTypeCounts[typeName] = (int)count;
      }
    }

    // The labels of a node, which come as an array value (or as one name).
    private static List<string> Labels(object value)
    {
      var labels = new List<string>();
      if (value is esriDataSourcesGDB.IGraphArrayValue array)
      {
        for (int i = 0; i < array.Count; i++)
          if (array[i] is string label)
            labels.Add(label);
      }
      else if (value is string label)
      {
        labels.Add(label);
      }
      return labels;
    }

    #endregion
  }
}
