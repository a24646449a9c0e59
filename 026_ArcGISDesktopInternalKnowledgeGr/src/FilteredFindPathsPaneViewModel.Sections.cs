#nullable disable

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal partial class FilteredFindPathsPaneViewModel : DockPane, IKnowledgeGraphQueryCallback
  {
    private bool _showSourceEntities = true;
    private bool _showTargetEntities = true;
    private bool _showPathFilters = true;
    /// <summary>
    /// Starts true. Only the IsOffline setter raises IsPaneBlocked and PaneBlockedMessage, so later
    /// changes should go through the property rather than this field.
    /// </summary>
    private bool _isOffline = true;
    private bool _showCommandExecutionWarningMessage = true;
    /// <summary>
    /// Starts shown with the too-few-entities message because both entity lists start empty.
    /// </summary>
    private string _commandExecutionWarningMessage = Resources.Ffp_TooFewEntitiesMessage;
    private string _configurationErrorMessage = string.Empty;

    private object _typeFilterLock = new object();
    private ObservableCollection<TypeFilterInfoModel> _entityTypeFilters = new ObservableCollection<TypeFilterInfoModel>();
    private ObservableCollection<TypeFilterInfoModel> _relationshipTypeFilters = new ObservableCollection<TypeFilterInfoModel>();
    private ObservableCollection<TypeFilterInfoModel> _miscTypeFilters = new ObservableCollection<TypeFilterInfoModel>();

    private ObservableCollection<TypeFilterGroupInfoModel> _allTypeFilters = new ObservableCollection<TypeFilterGroupInfoModel>(); // Derived from EntityTypeFilters and MiscTypeFilters

    private ObservableCollection<TypeFilterGroupInfoModel> _timeEventsTypeFilters = new ObservableCollection<TypeFilterGroupInfoModel>();

    private ObservableCollection<FilteredFindPaths.EntityInfoModel> _selectedSourceEntities = new ObservableCollection<FilteredFindPaths.EntityInfoModel>();
    private object _selectedSourceEntitiesLock = new object();
    private ObservableCollection<FilteredFindPaths.EntityInfoModel> _selectedTargetEntities = new ObservableCollection<FilteredFindPaths.EntityInfoModel>();
    private object _selectedTargetEntitiesLock = new object();
    private ObservableCollection<PathFilterInfoModel> _selectedPathFilters = new ObservableCollection<PathFilterInfoModel>();
    private object _selectedPathFiltersLock = new object();
    private ObservableCollection<TraversalDirectionInfoModel> _selectedTraversalDirections = new ObservableCollection<TraversalDirectionInfoModel>();
    private ObservableCollection<TimeEventInfoModel> _selectedTimeEvents = new ObservableCollection<TimeEventInfoModel>();
    private ObservableCollection<PathModeInfoModel> _pathModes = new ObservableCollection<PathModeInfoModel>();

    /// <summary>
    /// Star rows share the height left over after the Auto rows, in the ratio 1:1:2. With all three
    /// sections shown, the source and target lists each get a quarter and the path filters get
    /// half. For example, 400 pixels of star space gives 100, 100 and 200.
    /// </summary>
    private GridLength _sourceEntitiesSize = new GridLength(1, GridUnitType.Star);
    private GridLength _targetEntitiesSize = new GridLength(1, GridUnitType.Star);
    private GridLength _pathFiltersSize = new GridLength(2, GridUnitType.Star);
    /// <summary>
    /// Auto rows take the height of their content and are measured before the star rows divide what
    /// remains.
    /// </summary>
    private GridLength _traversalDirectionsSize = GridLength.Auto;
    private GridLength _relationshipCostSize = GridLength.Auto;
    private GridLength _settingsSize = GridLength.Auto;
    private GridLength _timeWindowSize = GridLength.Auto;
    private GridLength _timeEventsSize = GridLength.Auto;
    private GridLength _timeEventsErrorHandlingSize = GridLength.Auto;
    private GridLength _timeEventsSequencingSize = GridLength.Auto;

    private List<string> _validEntityTypeNames = new List<string>();
    private List<string> _validRelationshipTypeNames = new List<string>();
    /// <summary>
    /// Stored as a fraction, so .4 means 40% of the available size. Both values start equal, so a
    /// restore before any move returns to the default position.
    /// </summary>
    private double _splitterPercentage = .4;
    private double _lastSplitterPercentage = .4;

    private object _propertyFiltersLock = new object();
    private ObservableCollection<PropertyFilterInfoModel> _selectedPropertyFilters = new ObservableCollection<PropertyFilterInfoModel>();

    // Configuration Info creation and retrieval 
    private List<FilteredFindPathsConfigurationInfo> _configurationInfoCache = new List<FilteredFindPathsConfigurationInfo>();
    /// <summary>
    /// An empty string means no load is pending, so a configuration with an empty name cannot be
    /// requested this way.
    /// </summary>
    private string _requestedConfigurationToLoad = string.Empty; // If an Load is pending, this variable holds the Name of the configuration to load
    private ObservableCollection<FilteredFindPathsConfigurationInfo> _configurationInfos = new ObservableCollection<FilteredFindPathsConfigurationInfo>();
    private List<FilteredFindPathsConfigurationInfo> _investigationInfos = new List<FilteredFindPathsConfigurationInfo>();
    private object _configurationInfoLock = new object();

    private object _menuItemsLock = new object();
    private ObservableCollection<RunMenuItemInfoModel> _runMenuItems = new ObservableCollection<RunMenuItemInfoModel>();
    private ObservableCollection<RunMenuItemInfoModel> _previewAddToMenuItems = new ObservableCollection<RunMenuItemInfoModel>();
    private ObservableCollection<RunMenuItemInfoModel> _previewApplyToMenuItems = new ObservableCollection<RunMenuItemInfoModel>();
    private ObservableCollection<RunMenuItemInfoModel> _initializeTimeEventsMenuItems = new ObservableCollection<RunMenuItemInfoModel>();
    private ObservableCollection<RunMenuItemInfoModel> _initializeTimeWindowMenuItems = new ObservableCollection<RunMenuItemInfoModel>();
    private object _supportedSearchScopesSync = new object();
    private ObservableCollection<InvestigationSearchScope> _supportedSearchScopes = new ObservableCollection<InvestigationSearchScope>();

    // Context Area fields
    private string _sourceEntitiesStatisticsText = string.Empty;
    private string _targetEntitiesStatisticsText = string.Empty;
    private string _pathFiltersStatisticsText = string.Empty;
    private string _traversalDirectionsStatisticsText = string.Empty;
    private string _sourceEntitiesErrorsSummary = string.Empty;
    private string _sourceEntitiesWarningsSummary = string.Empty;
    private string _targetEntitiesErrorsSummary = string.Empty;
    private string _targetEntitiesWarningsSummary = string.Empty;
    private string _pathFiltersErrorsSummary = string.Empty;
    private string _pathFiltersWarningsSummary = string.Empty;
    private string _traversalDirectionsErrorsSummary = string.Empty;
    private string _relationshipCostErrorsSummary = string.Empty;
    private string _relationshipCostWarningsSummary = string.Empty;
    private string _settingsErrorsSummary = string.Empty;
    private string _settingsWarningsSummary = string.Empty;
    private string _timeWindowErrorsSummary = string.Empty;
    private string _timeEventErrorsSummary = string.Empty;
    private string _timeEventWarningsSummary = string.Empty;
    private bool _showMillisecondsForTimeWindows = true;
    private bool _showMillisecondsForPropertyFilters = true;

    private List<string> _availableRelationshipCostPropertyNames = new List<string>(); // Cost properties available using the current relationship type selection
    private ObservableCollection<CentralityPropertyInfo> _availableRelationshipCostProperties = new ObservableCollection<CentralityPropertyInfo>(); // Available cost field properties for the UI
    private object _costPropertiesSync = new object();
    private Dictionary<string, List<string>> _allRelationshipTypesWithProperties = new Dictionary<string, List<string>>(); // All relationship types, property names they have (postfixed with enabled status)
    private ObservableCollection<string> _relationshipTypesWithMatchingProperty = new ObservableCollection<string>();
    private ObservableCollection<string> _relationshipTypesWithoutMatchingProperty = new ObservableCollection<string>();

    // The valid Path Length values are ((1 - 100) + 0). 0 means no maximum.
    private object _minPathLengthItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _minPathLengthItems = new ObservableCollection<NumericItemInfoModel>();
    private object _maxPathLengthItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _maxPathLengthItems = new ObservableCollection<NumericItemInfoModel>();

    // The valid Path Cost values are ((0.1 - 100) + 0). 0 means no maximum.
    private object _minPathCostItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _minPathCostItems = new ObservableCollection<NumericItemInfoModel>();
    private object _maxPathCostItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _maxPathCostItems = new ObservableCollection<NumericItemInfoModel>();

    // The valid Min/Max Event Duration values are (1 second - 1 week) + 0 means disabled.
    private object _minEventDurationItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _minEventDurationItems = new ObservableCollection<NumericItemInfoModel>();
    private object _maxEventDurationItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _maxEventDurationItems = new ObservableCollection<NumericItemInfoModel>();

    // The valid Max Overlap and Max Gap values are (0ms - 1 week)
    private object _maxOverlapItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _maxOverlapItems = new ObservableCollection<NumericItemInfoModel>();
    private object _maxGapItemsLock = new object();
    private ObservableCollection<NumericItemInfoModel> _maxGapItems = new ObservableCollection<NumericItemInfoModel>();

    #region Pages
    private ObservableCollection<PageHeader> _pages = new ObservableCollection<PageHeader>();
    private bool _showGeneralSettingsPage = true;
    private bool _showTimeWindow = true;
    private bool _showTimeEvents = true;
    private bool _showTimeEventErrorHandling = true;
    private bool _showTimeEventSequencing = true;
    #endregion

    /// <summary>
    /// Time window bounds use the timestamp-offset field type, so these pickers work with values
    /// that carry a UTC offset. DateValueHelper below uses the plain date field type.
    /// </summary>
    private DateTimePickerHelper _timeWindowMinDateValueHelper = new DateTimePickerHelper(esriFieldType.esriFieldTypeTimestampOffset);
    private DateTimePickerHelper _timeWindowMaxDateValueHelper = new DateTimePickerHelper(esriFieldType.esriFieldTypeTimestampOffset);
    public DateTimePickerHelper DateValueHelper { get; set; } = new DateTimePickerHelper(esriFieldType.esriFieldTypeDate);

    private bool _isTimeFilterEnabled = true;
    private bool _useHierarchicalLayoutForNewLinkCharts = true;
    private bool _performUIInitialization = true;

    public FilteredFindPathsPaneViewModel()
    {
      Caption = Resources.Ffp_PaneCaptionPrefix;
      HelpContextID = FilteredFindPathsHelpId;
      HasHelp = true;
      InitializeEvents(true);
      _queryHelper = new QueryHelper(this, null);
      FindPathsOnCurrentLinkChartCommand = _findPathsOnCurrentLinkChartCommand = new RelayCommand(() => FindPathsOnLinkChartAsync(_currentLinkChart, false), () => _canFindPathsOnCurrentLinkChart, true);
      FindPathsOnExistingLinkChartCommand = _findPathsOnExistingLinkChartCommand = new RelayCommand(p => FindPathsOnLinkChartAsync(p as LinkChart, false), () => _canFindPathsContainer, true);
      FindPathsOnNewLinkChartCommand = _findPathsOnNewLinkChartCommand = new RelayCommand(p => FindPathsOnNewLinkChartAsync(p as string, false), () => _canFindPathsContainer, true);
      AddPreviewToCurrentLinkChartCommand = _addPreviewToCurrentLinkChartCommand = new RelayCommand(() => FindPathsOnLinkChartAsync(_currentLinkChart, true), () => CanAddPreviewToLinkChart && _canFindPathsOnCurrentLinkChart, true);
      AddPreviewToExistingLinkChartCommand = _addPreviewToExistingLinkChartCommand = new RelayCommand(p => FindPathsOnLinkChartAsync(p as LinkChart, true), () => CanAddPreviewToLinkChart, true);
      AddPreviewToNewLinkChartCommand = _addPreviewToNewLinkChartCommand = new RelayCommand(p => FindPathsOnNewLinkChartAsync(p as string, true), () => CanAddPreviewToLinkChart, true);

      // WPF takes _typeFilterLock whenever it reads these bound collections. Any code that edits
      // them off the UI thread must hold this same object. The four type filter lists share one
      // lock, so holding it for one list also blocks edits to the other three.
      BindingOperations.EnableCollectionSynchronization(_entityTypeFilters, _typeFilterLock);
      // The default view is shared by every binding to this collection. A filter applied to it
      // from a search term therefore shows in every control bound to the list.
      _entityTypeFilterView = CollectionViewSource.GetDefaultView(_entityTypeFilters);

      BindingOperations.EnableCollectionSynchronization(_relationshipTypeFilters, _typeFilterLock);
      _relationshipTypeFilterView = CollectionViewSource.GetDefaultView(_relationshipTypeFilters);

      BindingOperations.EnableCollectionSynchronization(_miscTypeFilters, _typeFilterLock);
      _miscTypeFilterView = CollectionViewSource.GetDefaultView(_miscTypeFilters);

      BindingOperations.EnableCollectionSynchronization(_timeEventsTypeFilters, _typeFilterLock);
      _timeEventsTypeFilterView = CollectionViewSource.GetDefaultView(_timeEventsTypeFilters);

      // All five menu lists share one lock, so holding it to edit one menu blocks edits to the
      // others.
      BindingOperations.EnableCollectionSynchronization(_runMenuItems, _menuItemsLock);
      BindingOperations.EnableCollectionSynchronization(_previewAddToMenuItems, _menuItemsLock);
      BindingOperations.EnableCollectionSynchronization(_previewApplyToMenuItems, _menuItemsLock);
      BindingOperations.EnableCollectionSynchronization(_initializeTimeEventsMenuItems, _menuItemsLock);
      BindingOperations.EnableCollectionSynchronization(_initializeTimeWindowMenuItems, _menuItemsLock);

      BindingOperations.EnableCollectionSynchronization(_supportedSearchScopes, _supportedSearchScopesSync);

      // Entities Lists
      BindingOperations.EnableCollectionSynchronization(_selectedSourceEntities, _selectedSourceEntitiesLock);
      // Source and target lists have separate locks, so one can be edited from a background thread
      // without blocking the other.
      BindingOperations.EnableCollectionSynchronization(_selectedTargetEntities, _selectedTargetEntitiesLock);

      // Path Filters
      BindingOperations.EnableCollectionSynchronization(_selectedPathFilters, _selectedPathFiltersLock);

      // Configuration Infos (Saved Investigations List)
      BindingOperations.EnableCollectionSynchronization(_configurationInfos, _configurationInfoLock);
      _configurationInfosView = CollectionViewSource.GetDefaultView(_configurationInfos);
      // Saved configurations are grouped by their InvestigationName property. The name is resolved
      // by reflection at run time, so renaming that property breaks the grouping without a compile
      // error.
      _configurationInfosView.GroupDescriptions.Add(new PropertyGroupDescription("InvestigationName"));

      // Min Path Length, Max Path Length
      BindingOperations.EnableCollectionSynchronization(_minPathLengthItems, _minPathLengthItemsLock);
      BindingOperations.EnableCollectionSynchronization(_maxPathLengthItems, _maxPathLengthItemsLock);

      // Path Cost Min/Max
      BindingOperations.EnableCollectionSynchronization(_minPathCostItems, _minPathCostItemsLock);
      BindingOperations.EnableCollectionSynchronization(_maxPathCostItems, _maxPathCostItemsLock);

      // Event Duration Min/Max
      BindingOperations.EnableCollectionSynchronization(_minEventDurationItems, _minEventDurationItemsLock);
      BindingOperations.EnableCollectionSynchronization(_maxEventDurationItems, _maxEventDurationItemsLock);

      BindingOperations.EnableCollectionSynchronization(_availableRelationshipCostProperties, _costPropertiesSync);

      // This one sorter instance is assigned to all six numeric item views below. Changing its
      // direction or member path here changes the order of every one of them. Those lists are
      // ordered on each item's Value member, not on the order items were added.
      var sorter = new CustomSorter();
      sorter.SortDirection = ListSortDirection.Ascending;
      sorter.SortMemberPath = "Value";

      // The sort is set only when the default view is a ListCollectionView. For any other view
      // type, that list keeps the order items were added in.
      if (CollectionViewSource.GetDefaultView(_minPathCostItems) is ListCollectionView minPathCostItemsListCol)
      {
        minPathCostItemsListCol.CustomSort = sorter;
      }

      if (CollectionViewSource.GetDefaultView(_maxPathCostItems) is ListCollectionView maxPathCostItemsListCol)
      {
        maxPathCostItemsListCol.CustomSort = sorter;
      }

      if (CollectionViewSource.GetDefaultView(_minEventDurationItems) is ListCollectionView minEventDurationItemsListCol)
      {
        minEventDurationItemsListCol.CustomSort = sorter;
      }

      if (CollectionViewSource.GetDefaultView(_maxEventDurationItems) is ListCollectionView maxEventDurationItemsListCol)
      {
        maxEventDurationItemsListCol.CustomSort = sorter;
      }

      // overlap & gap items
      BindingOperations.EnableCollectionSynchronization(_maxOverlapItems, _maxOverlapItemsLock);
      BindingOperations.EnableCollectionSynchronization(_maxGapItems, _maxGapItemsLock);

      if (CollectionViewSource.GetDefaultView(_maxOverlapItems) is ListCollectionView maxOverlapItemsListCol)
      {
        maxOverlapItemsListCol.CustomSort = sorter;
      }

      if (CollectionViewSource.GetDefaultView(_maxGapItems) is ListCollectionView maxGapItemsListCol)
      {
        maxGapItemsListCol.CustomSort = sorter;
      }

      PopulateMinMaxPathLengths();
      PopulateMinMaxPathCosts();
      PopulateMinMaxEventDurations();
      PopulateOverlapGapDurations();

      _pages.Add(new PageHeader() { Text = Resources.Ffp_GeneralSettingsCaption, Icon = "CogWheel16" });
      _pages.Add(new PageHeader() { Text = Resources.Ffp_EventTimeFilterCaption, Icon = "FilteredByTime24" });
      // _selectedPage indexes _pages, so it must be 0 or 1 once the two headers above exist. Any
      // other value throws here, during construction.
      PageDescription = _pages[_selectedPage].Text;

      // The order the modes are added here is the order they are listed in.
      _pathModes.Add(new PathModeInfoModel(PathMode.Shortest, Resources.Ffp_ShortestPathModeDescription));
      _pathModes.Add(new PathModeInfoModel(PathMode.LeastCost, Resources.Ffp_LeastCostPathModeDescription));
      _pathModes.Add(new PathModeInfoModel(PathMode.All, Resources.Ffp_AllPathModeDescription));

      // Created last, after every list and view set up above exists, because it is given this
      // pane.
      _dropHandler = new FilteredFindPathsDropHandler(this);
    }

    /// <summary>
    /// Indicates if the 'Source Entities' UI should be shown.
    /// </summary>
    public bool ShowSourceEntities
    {
      get
      {
        return _showSourceEntities;
      }
      set
      {
        _showSourceEntities = value;
        NotifyPropertyChanged("ShowSourceEntities");
        // There is no equality check. Every assignment raises the notification and recomputes the
        // section sizes, even when the value is unchanged.
        CalculateUISizes();
      }
    }

    /// <summary>
    /// Indicates if the 'Target Entities' UI should be shown.
    /// </summary>
    public bool ShowTargetEntities
    {
      get
      {
        return _showTargetEntities;
      }
      set
      {
        _showTargetEntities = value;
        NotifyPropertyChanged("ShowTargetEntities");
        CalculateUISizes();
      }
    }

    /// <summary>
    /// Indicates if the 'Path Filters' UI should be shown.
    /// </summary>
    public bool ShowPathFilters
    {
      get
      {
        return _showPathFilters;
      }
      set
      {
        _showPathFilters = value;
        NotifyPropertyChanged("ShowPathFilters");
        CalculateUISizes();
      }
    }

    /// <summary>
    /// Indicates if the 'Traversal Directions' UI should be shown.
    /// </summary>
    public bool ShowTraversalDirections
    {
      get
      {
        return _showTraversalDirections;
      }
      set
      {
        _showTraversalDirections = value;
        NotifyPropertyChanged("ShowTraversalDirections");
        CalculateUISizes();
      }
    }

    /// <summary>
    /// Indicates if the 'Relationship Cost' UI should be shown.
    /// </summary>
    public bool ShowRelationshipCost
    {
      get
      {
        return _showRelationshipCost;
      }
      set
      {
        _showRelationshipCost = value;
        NotifyPropertyChanged("ShowRelationshipCost");
        CalculateUISizes();
      }
    }

    /// <summary> 
    /// Indicates if the 'Settings' UI should be shown. 
    /// </summary> 
    public bool ShowSettings
    {
      get
      {
        return _showSettings;
      }
      set
      {
        _showSettings = value;
        NotifyPropertyChanged("ShowSettings");
        CalculateUISizes();
      }
    }
    /// <summary> 
    /// Indicates if the 'Relationship Cost' small warning symbol should be shown. 
    /// </summary> 
    public bool ShowRelationshipCostWarning
    {
      get
      {
        return _showRelationshipCostWarning;
      }
      set
      {
        // Unlike the section flags above, this one does not call CalculateUISizes. It toggles only
        // a symbol, so the section sizes are left alone.
        _showRelationshipCostWarning = value;
        NotifyPropertyChanged("ShowRelationshipCostWarning");
      }
    }

    /// <summary>
    /// Indicates if the plugin is in Offline or Online mode
    /// </summary>
    public bool IsOffline
    {
      get
      {
        return _isOffline;
      }
      set
      {
        _isOffline = value;
        NotifyPropertyChanged("IsOffline");
        // IsPaneBlocked and PaneBlockedMessage depend on this flag. They must be raised with it,
        // or bindings to them keep showing the old state.
        NotifyPropertyChanged(nameof(IsPaneBlocked));
        NotifyPropertyChanged(nameof(PaneBlockedMessage));
      }
    }

    /// <summary>
    /// The Selected Source Entities list.
    /// </summary>
    public ObservableCollection<FilteredFindPaths.EntityInfoModel> SelectedSourceEntities => _selectedSourceEntities;

    /// <summary>
    /// The Selected Target Entities list.
    /// </summary>
    public ObservableCollection<FilteredFindPaths.EntityInfoModel> SelectedTargetEntities => _selectedTargetEntities;

    /// <summary>
    /// A search string to use to filter the entity types list.
    /// </summary>
    public string EntityTypesSearchTerm
    {
      get
      {
        return _entityTypesSearchTerm;
      }

      set
      {
        _entityTypesSearchTerm = value;
        NotifyPropertyChanged("EntityTypesSearchTerm");
        // The filter is reapplied on every assignment, including an empty term and a value equal
        // to the current one.
        ApplyEntityTypesFilter();
      }
    }

    /// <summary>
    /// A search string to use to filter the relationship types list.
    /// </summary>
    public string RelationshipTypesSearchTerm
    {
      get
      {
        return _relationshipTypesSearchTerm;
      }

      set
      {
        _relationshipTypesSearchTerm = value;
        NotifyPropertyChanged("RelationshipTypesSearchTerm");
        // The filter is reapplied on every assignment, including an empty term and a value equal
        // to the current one.
        ApplyRelationshipTypesFilter();
      }
    }

    /// <summary>
    /// A search string to use to filter the entity types list AND/OR the relationship types list.
    /// </summary>
    public string AllTypesSearchTerm
    {
      get
      {
        return _allTypesSearchTerm;
      }
      set
      {
        _allTypesSearchTerm = value;
        NotifyPropertyChanged("AllTypesSearchTerm");
        // One term drives the combined list, so a single assignment reapplies the filter across
        // entity and misc types together.
        ApplyAllTypesFilter();
      }
    }

    /// <summary>
    /// A search string to use to filter the misc types list.
    /// </summary>
    public string MiscTypesSearchTerm
    {
      get
      {
        return _miscTypesSearchTerm;
      }
      set
      {
        _miscTypesSearchTerm = value;
        NotifyPropertyChanged("MiscTypesSearchTerm");
        ApplyMiscTypesFilter();
      }
    }

    /// <summary>
    /// A search string to use to filter the events entity types list.
    /// </summary>
    public string TimeEventsTypesSearchTerm
    {
      get
      {
        return _timeEventsTypesSearchTerm;
      }

      set
      {
        _timeEventsTypesSearchTerm = value;
        NotifyPropertyChanged("TimeEventsTypesSearchTerm");
        ApplyTimeEventsTypesFilter();
      }
    }

    private string _entityTypesSearchTerm = string.Empty;
    private string _relationshipTypesSearchTerm = string.Empty;
    private string _allTypesSearchTerm = string.Empty;
    private string _miscTypesSearchTerm = string.Empty;
    private string _timeEventsTypesSearchTerm = string.Empty;

    /// <summary>
    /// The Entity Type list.
    /// </summary>
    public ObservableCollection<TypeFilterInfoModel> EntityTypeFilters => _entityTypeFilters;

    /// <summary>
    /// The Relationship Type list.
    /// </summary>
    public ObservableCollection<TypeFilterInfoModel> RelationshipTypeFilters => _relationshipTypeFilters;

    /// <summary>
    /// The All Type lists. 'All' filters are all entity & misc filters in one collection, presented to the user in the All filter tab.
    /// After making selections in the 'All' tab, we persist those settings into the underlying EntityTypeFilters and RelationshipTypeFilters collections
    /// using a method named SynchronizeBetweenAllFiltersAndEntityAndRelationshipFilters. We use a separate
    /// events collection due to not all entity types having a time field, and so we can't reasonably provide
    /// a auto-synchronization scheme between it and the other type filter lists.
    /// </summary>
    public ObservableCollection<TypeFilterGroupInfoModel> AllTypeFilters => _allTypeFilters;

    /// <summary>
    /// The misc Type list.
    /// </summary>
    public ObservableCollection<TypeFilterInfoModel> MiscTypeFilters => _miscTypeFilters;

    /// <summary>
    /// The TimeEvents Type list.
    /// </summary>
    public ObservableCollection<TypeFilterGroupInfoModel> TimeEventsTypeFilters => _timeEventsTypeFilters;

    /// <summary>
    /// Indicates if the Pane is initializing.
    /// </summary>
    public bool IsInitializing
    {
      get
      {
        return _isInitializing;
      }
      set
      {
        _isInitializing = value;
        NotifyPropertyChanged("IsInitializing");
      }
    }

    /// <summary>
    /// Indicates if the Pane is ready to use. 
    /// </summary>
    public bool IsReady
    {
      get
      {
        return _isReady;
      }
      set
      {
        _isReady = value;
        NotifyPropertyChanged("IsReady");
      }
    }

    /// <summary>
    /// The Selected Path Filters list.
    /// </summary>
    public ObservableCollection<PathFilterInfoModel> SelectedPathFilters => _selectedPathFilters;

    /// <summary>
    /// The Traversal Directions ListBox
    /// </summary>
    public ObservableCollection<TraversalDirectionInfoModel> SelectedTraversalDirections => _selectedTraversalDirections;

    /// <summary>
    /// The Time Events list ListBox
    /// </summary>
    public ObservableCollection<TimeEventInfoModel> SelectedTimeEvents => _selectedTimeEvents;

    /// <summary>
    /// The Path Modes this plugin supports
    /// </summary>
    public ObservableCollection<PathModeInfoModel> PathModes => _pathModes;

    /// <summary>
    /// SourceEntitiesSize GridLength
    /// </summary>
    public GridLength SourceEntitiesSize
    {
      get
      {
        return _sourceEntitiesSize;
      }
      set
      {
        _sourceEntitiesSize = value;
        NotifyPropertyChanged("SourceEntitiesSize");
      }
    }

    /// <summary>
    /// TargetEntitiesSize GridLength
    /// </summary>
    public GridLength TargetEntitiesSize
    {
      get
      {
        return _targetEntitiesSize;
      }
      set
      {
        _targetEntitiesSize = value;
        NotifyPropertyChanged("TargetEntitiesSize");
      }
    }

    /// <summary>
    /// PathFiltersSize GridLength
    /// </summary>
    public GridLength PathFiltersSize
    {
      get
      {
        return _pathFiltersSize;
      }
      set
      {
        _pathFiltersSize = value;
        NotifyPropertyChanged("PathFiltersSize");
      }
    }

    /// <summary>
    /// TraversalDirectionsSize GridLength
    /// </summary>
    public GridLength TraversalDirectionsSize
    {
      get
      {
        return _traversalDirectionsSize;
      }
      set
      {
        _traversalDirectionsSize = value;
        NotifyPropertyChanged("TraversalDirectionsSize");
      }
    }

    /// <summary>
    /// GridLength for the Relationship Cost ListBox.
    /// </summary>
    public GridLength RelationshipCostSize
    {
      get
      {
        return _relationshipCostSize;
      }
      set
      {
        _relationshipCostSize = value;
        NotifyPropertyChanged("RelationshipCostSize");
      }
    }

    /// <summary>
    /// GridLength for the Settings ListBox.
    /// </summary>
    public GridLength SettingsSize
    {
      get
      {
        return _settingsSize;
      }
      set
      {
        _settingsSize = value;
        NotifyPropertyChanged("SettingsSize");
      }
    }

    /// <summary>
    /// GridLength for the Time Window ListBox.
    /// </summary>
    public GridLength TimeWindowSize
    {
      get
      {
        return _timeWindowSize;
      }
      set
      {
        _timeWindowSize = value;
        NotifyPropertyChanged("TimeWindowSize");
      }
    }

    /// <summary>
    /// GridLength for the Time Events ListBox.
    /// </summary>
    public GridLength TimeEventsSize
    {
      get
      {
        return _timeEventsSize;
      }
      set
      {
        _timeEventsSize = value;
        NotifyPropertyChanged("TimeEventsSize");
      }
    }

    /// <summary>
    /// GridLength for the Time Events Error Handling ListBox.
    /// </summary>
    public GridLength TimeEventsErrorHandlingSize
    {
      get
      {
        return _timeEventsErrorHandlingSize;
      }
      set
      {
        _timeEventsErrorHandlingSize = value;
        NotifyPropertyChanged("TimeEventsErrorHandlingSize");
      }
    }

    /// <summary>
    /// GridLength for the Time Event Sequencing ListBox.
    /// </summary>
    public GridLength TimeEventsSequencingSize
    {
      get
      {
        return _timeEventsSequencingSize;
      }
      set
      {
        _timeEventsSequencingSize = value;
        NotifyPropertyChanged("TimeEventsSequencingSize");
      }
    }

    /// <summary>
    /// The Busy Message.
    /// </summary>
    public string BusyMessage
    {
      get
      {
        return _busyMessage;
      }
      set
      {
        _busyMessage = value;
        NotifyPropertyChanged("BusyMessage");
      }
    }

    /// <summary>
    /// Indicates if this pane is 'Busy'.
    /// </summary>
    public override bool IsBusy => _isBusy;

    /// <summary>
    /// Indicates if the Shortest path mode is selected.
    /// </summary>
    public bool IsInShortestMode
    {
      get
      {
        // The lifted comparison gives false, not null, when there is no current configuration.
        return _currentConfiguration?.PathMode == PathMode.Shortest;
      }
      set
      {
        if (_currentConfiguration != null)
        {
          if (value)
          {
            _currentConfiguration.PathMode = PathMode.Shortest;
          }
        }
        // All three mode flags are raised because selecting one mode clears the other two. Raising
        // only the one being set would leave the others showing a stale state.
        NotifyPropertyChanged("IsInShortestMode");
        NotifyPropertyChanged("IsInLeastCostMode");
        NotifyPropertyChanged("IsInAllMode");
      }
    }

    /// <summary>
    /// Indicates if the Least Cost path mode is selected.
    /// </summary>
    public bool IsInLeastCostMode
    {
      get
      {
        return _currentConfiguration?.PathMode == PathMode.LeastCost;
      }
      set
      {
        if (_currentConfiguration != null)
        {
          if (value)
          {
            _currentConfiguration.PathMode = PathMode.LeastCost;
          }
        }

        NotifyPropertyChanged("IsInShortestMode");
        NotifyPropertyChanged("IsInLeastCostMode");
        NotifyPropertyChanged("IsInAllMode");
      }
    }

    /// <summary>
    /// Indicates if the All path mode is selected.
    /// </summary>
    public bool IsInAllMode
    {
      get
      {
        return _currentConfiguration?.PathMode == PathMode.All;
      }
      set
      {
        if (_currentConfiguration != null)
        {
          if (value)
          {
            _currentConfiguration.PathMode = PathMode.All;
          }
        }

        NotifyPropertyChanged("IsInAllMode");
        NotifyPropertyChanged("IsInLeastCostMode");
        NotifyPropertyChanged("IsInShortestMode");
      }
    }

    /// <summary>
    /// Splitter distance percentage
    /// </summary>
    public double SplitterPercentage
    {
      get
      {
        return _splitterPercentage;
      }
      set
      {
        _splitterPercentage = value;
        NotifyPropertyChanged("SplitterPercentage");
      }
    }

    /// <summary>
    /// Stores the last splitter percentage - used when the splitter is moved all the way to the left, we can return to the old position
    /// </summary>
    public double LastSplitterPercentage
    {
      get
      {
        return _lastSplitterPercentage;
      }
      set
      {
        _lastSplitterPercentage = value;
        NotifyPropertyChanged("LastSplitterPercentage");
      }
    }

    public EntitySearchManager EntitySearchManager
    {
      get
      {
        return _entitySearchManager;
      }
      set
      {
        _entitySearchManager = value;
        NotifyPropertyChanged("EntitySearchManager");
      }
    }

    public ItemSearchManager ItemSearchManager
    {
      get
      {
        return _itemSearchManager;
      }
      set
      {
        _itemSearchManager = value;
        NotifyPropertyChanged("ItemSearchManager");
      }
    }

    public bool IsInPropertyFilterMode
    {
      get
      {
        return _isInPropertyFilterMode;
      }
      set
      {
        _isInPropertyFilterMode = value;
        NotifyPropertyChanged("IsInPropertyFilterMode");
      }
    }

    /// <summary>
    /// A pointer to the current Item (View, Config, InvestigationInfo, etc.) rendered by this pane. Used for context info.
    /// </summary>
    public object CurrentItem
    {
      get
      {
        return _currentItem;
      }
      set
      {
        _currentItem = value;
        NotifyPropertyChanged("CurrentItem");
      }
    }
  }
}
