/*
 * Declares the constants and private fields of a partial dock pane view model that also implements
 * IKnowledgeGraphQueryCallback, so instances can be handed to knowledge graph queries as the
 * callback. The constants fix the sentinel values for unbounded limits and the default limits for
 * path length, path cost, event duration, overlap and gap. The fields group into a few families:
 * the current pane, link chart and workspace connection; collection views over type filters and
 * configurations; paired error and warning flags per input section; one set of fields per numeric
 * input; and the RelayCommand instances the commands are built into.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal partial class FilteredFindPathsPaneViewModel : DockPane, IKnowledgeGraphQueryCallback
	{
		#region Private members

		private const string FilteredFindPathsHelpId = "120004153#ESRI_SECTION1_2A7054F3D2BD4D369DA90C0288E90FD1";

		/// <summary>
		/// Fixed upper bound of 100, held as an int.
		/// </summary>
		private const int MaxNumberOfEntities = 100;

		// This corresponds to an infinite path length, hop count, path cost, etc ...
		private const int InfinitePathLength = 0;

		// This corresponds to an infinite event duration
		private const int InfiniteEventDuration = -1;

		// This corresponds to an infinite path cost
		private const double InfinitePathCost = -1.0d;
		
		/// <summary>
		/// The infinity sign, kept as text so it can be shown in place of a number when a limit
		/// holds one of the sentinels above.
		/// </summary>
		private const string InfiniteSymbolCode = "∞";

		/// <summary>
		/// Held as long, so it can be compared against item counts larger than int.MaxValue without
		/// a cast.
		/// </summary>
		private const long MaxNumberOfItemsForPreviewTreeExpandAll = 10000;

		/// <summary>
		/// Unsigned, so a path length can never be negative; the defaults give a range from 1 up to
		/// 8.
		/// </summary>
		private const uint c_defaultMaxPathLength = 8u;
		private const uint c_defaultMinPathLength = 1u;

		/// <summary>
		/// Equal to InfinitePathCost, so by default the maximum path cost is unbounded while the
		/// minimum starts at 0.0.
		/// </summary>
		private const double c_defaultMaxPathCost = -1.0d;
		private const double c_defaultMinPathCost = 0.0d;

		/// <summary>
		/// Equal in value to InfiniteEventDuration, so by default the maximum event duration is
		/// unbounded.
		/// </summary>
		private const double c_defaultMaxEventDuration = -1.0d;
		private const double c_defaultMinEventDuration = 0.0d;
		/// <summary>
		/// Overlap and gap both start at 0.0, a value distinct from the -1 sentinels used for cost
		/// and duration.
		/// </summary>
		private const double c_defaultMaxOverlapDuration = 0.0d;
		private const double c_defaultMaxGapDuration = 0.0d;

		/// <summary>
		/// Fixed cap of 10 on the count of mandatory waypoints.
		/// </summary>
		private const int c_maxCountMandatoryWaypoints = 10;

		/// <summary>
		/// Page indices, meant to be compared with the int held in _selectedPage.
		/// </summary>
		private const int GeneralSettingsPageId = 0;
		private const int TimeFilterPageId = 1;

		/// <summary>
		/// Records whether event handlers are currently attached, so a second subscription or an
		/// unmatched unsubscription can be avoided.
		/// </summary>
		private bool _eventsSubscribed;
		private QueryHelper _queryHelper;
		private Pane _currentPane;
		private KnowledgeGraphViewVM _activeInvestigation;
		private LinkChart _currentLinkChart;
		/// <summary>
		/// These three visibility flags are set to false explicitly, which matches the default bool
		/// value.
		/// </summary>
		private bool _showTraversalDirections = false;
		private bool _showRelationshipCost = false;
		private bool _showSettings = false;
		private bool _canFindPathsContainer;
		private bool _canFindPathsOnCurrentLinkChart;
		private bool _isInitializing;
		private bool _isReady;
		private bool _showConfigurationErrorMessage;
		private bool _showConfigurationWarningMessage;
		private CIMWorkspaceConnection _workspaceConnection;
		private string _linkChartURI;
		private string _serviceURI;
		private bool _isFilteredFindPathsOperationRunning = false;
		/// <summary>
		/// Each type filter list is exposed through an ICollectionView, so a view can sort, filter
		/// or track a current item without altering the underlying collection.
		/// </summary>
		private ICollectionView _entityTypeFilterView;
		private ICollectionView _relationshipTypeFilterView;
		private ICollectionView _miscTypeFilterView;
		private ICollectionView _timeEventsTypeFilterView;
		private SelectionRetrievalMode _selectionRetrievalMode;
		private bool _isInPropertyFilterMode = false;
		private bool _isBusy = false;
		private string _busyMessage = null;
		private object _currentItem;
		private object _newPropertyValue;
		private object _selectedPropertyValue;
		private int _selectedPropertyIndex;

		/// <summary>
		/// Date and offset are kept as separate nullables, so "no date entered" stays apart from
		/// any real date value.
		/// </summary>
		private DateTime? _currentDateValue;
		private TimeSpan? _currentOffsetValue;
		private PropertyFilterInfoModel _currentPropertyFilter;
		private EntitySearchManager _entitySearchManager;
		private ItemSearchManager _itemSearchManager;
		private FilteredFindPathsConfiguration _currentConfiguration;
		private FilteredFindPathsConfigurationInfo _currentConfigurationInfo;
		private ICollectionView _configurationInfosView;
		private RunMenuItemInfoModel _newLinkChartLayoutOptionsMenuItem;
		private RunMenuItemInfoModel _newLinkChartDefaultLayoutOptionMenuItem;
		private RunMenuItemInfoModel _newLinkChartHierarchicalLayoutOptionMenuItem;
		private InvestigationSearchScope _currentSearchScope;
		/// <summary>
		/// Errors and warnings are tracked as separate flags for each input section, so one section
		/// can show a warning while another shows an error.
		/// </summary>
		private bool _showSourceEntitiesErrors;
		private bool _showSourceEntitiesWarnings;
		private bool _showTargetEntitiesErrors;
		private bool _showTargetEntitiesWarnings;
		private bool _showPathFiltersErrors;
		private bool _showPathFiltersWarnings;
		private bool _showTraversalDirectionsErrors;
		private bool _showRelationshipCostErrors;
		private bool _showRelationshipCostWarnings;
		private bool _showSettingsErrors;
		private bool _showSettingsWarnings;
		private bool _showTimeWindowErrors;
		private bool _showTimeEventErrors;
		private bool _showTimeEventWarnings;
		private ISupportTypeUpdate _currentTypeModeItem = null;
		/// <summary>
		/// Starts at None, so no path filter group is selected until one is chosen.
		/// </summary>
		private FindPathsFilterType _currentPathFilterGroup = FindPathsFilterType.None;
		private bool _showRelationshipCostWarning;
		/// <summary>
		/// Each numeric setting from here to _maxGapUserEntry uses the same three fields: the
		/// selected item, the raw text, and a flag for whether the value was typed by the user
		/// rather than picked. A change to one setting's handling is likely needed for all eight.
		/// </summary>
		private NumericItemInfoModel _currentMinPathLengthItem;
		private string _currentMinPathLengthText;
		private bool _minPathLengthUserEntry = false;
		private NumericItemInfoModel _currentMaxPathLengthItem;
		private string _currentMaxPathLengthText;
		private bool _maxPathLengthUserEntry = false;
		private NumericItemInfoModel _currentMinPathCostItem;
		private string _currentMinPathCostText;
		private bool _minPathCostUserEntry = false;
		private NumericItemInfoModel _currentMaxPathCostItem;
		private string _currentMaxPathCostText;
		private bool _maxPathCostUserEntry = false;
		private NumericItemInfoModel _currentMinEventDurationItem;
		private string _currentMinEventDurationText;
		private bool _minEventDurationUserEntry = false;
		private NumericItemInfoModel _currentMaxEventDurationItem;
		private string _currentMaxEventDurationText;
		private bool _maxEventDurationUserEntry = false;
		private NumericItemInfoModel _currentMaxOverlapItem;
		private string _currentMaxOverlapText;
		private bool _maxOverlapUserEntry = false;
		private NumericItemInfoModel _currentMaxGapItem;
		private string _currentMaxGapText;
		private bool _maxGapUserEntry = false;
		/// <summary>
		/// Holds GeneralSettingsPageId (0) or TimeFilterPageId (1) when one of the two known pages
		/// is shown.
		/// </summary>
		private int _selectedPage;
		private string _pageDescription;
		private bool _showTimeFilterPage;
		/// <summary>
		/// The time window has a lower and an upper bound, each stored as a nullable date plus a
		/// nullable offset, so either bound can be left open on its own.
		/// </summary>
		private DateTime? _timeWindowMinDate;
		private TimeSpan? _timeWindowMinDateOffset;
		private DateTime? _timeWindowMaxDate;
		private TimeSpan? _timeWindowMaxDateOffset;
		private ClosedPathPolicy _currentClosedPathPolicy;
		private CentralityPropertyInfo _currentRelationshipCostProperty;
		private PathMode _currentPathMode;
		/// <summary>
		/// Starts null and holds an item as a plain object, so any code that reads it must check
		/// the type itself.
		/// </summary>
		private object _addedItem = null;
		/// <summary>
		/// One editing flag per input section, kept separately so several can be set at once.
		/// </summary>
		private bool _isOriginDestinationEditing;
		private bool _isPathFilterEditing;
		private bool _isTraversalDirectionEditing;
		private bool _isTimeEventEditing;

		/// <summary>
		/// Flag for whether the pane state must be built again before use; it starts false.
		/// </summary>
		private bool _requiresReinitialization;

		private FilteredFindPathsDropHandler _dropHandler;

		/// <summary>
		/// Each command has its own backing field, from path finding and configuration save or
		/// reload through preview handling and time window or time event setup, so it can be
		/// created once and reused across bindings.
		/// </summary>
		private RelayCommand _findPathsContainerCommand;
		private RelayCommand _findPathsOnCurrentLinkChartCommand;
		private RelayCommand _findPathsOnNewLinkChartCommand;
		private RelayCommand _findPathsOnExistingLinkChartCommand;
		private RelayCommand _resetConfigurationCommand;
		private RelayCommand _toggleEntityTypeFiltersSelectionCommand;
		private RelayCommand _toggleRelationshipTypeFiltersSelectionCommand;
		private RelayCommand _toggleAllTypeFiltersSelectionCommand;
		private RelayCommand _toggleMiscTypeFiltersSelectionCommand;
		private RelayCommand _toggleTimeEventsTypeFiltersSelectionCommand;
		private RelayCommand _addSelectionToSourceEntitiesCommand;
		private RelayCommand _removeSelectionFromSourceEntitiesCommand;
		private RelayCommand _removeAllFromSourceEntitiesCommand;
		private RelayCommand _addSelectionToTargetEntitiesCommand;
		private RelayCommand _removeSelectionFromTargetEntitiesCommand;
		private RelayCommand _removeAllFromTargetEntitiesCommand;
		private RelayCommand _addSelectionToPathFiltersCommand;
		private RelayCommand _addEntitySelectionToPathFiltersCommand;
		private RelayCommand _addRelationshipSelectionToPathFiltersCommand;
		private RelayCommand _removeSelectionFromPathFiltersCommand;
		private RelayCommand _removeAllFromPathFiltersCommand;
		private RelayCommand _removeAllPathFiltersFromCurrentGroupCommand;
		private RelayCommand _removeSelectionFromTraversalDirectionsCommand;
		private RelayCommand _removeAllFromTraversalDirectionsCommand;
		private RelayCommand _removeSelectionFromTimeEventsCommand;
		private RelayCommand _removeAllFromTimeEventsCommand;
		private RelayCommand _togglePropertyFilterModeCommand;
		private RelayCommand _addPropertyFilterCommand;
		private RelayCommand _removeSelectionFromPropertyFiltersCommand;
		private RelayCommand _removeAllFromPropertyFiltersCommand;
		private RelayCommand _undoInstanceModeForEntitiesCommand;
		private RelayCommand _undoInstanceModeForPathFiltersCommand;
		private RelayCommand _swapSourceAndTargetEntitiesCommand;
		private RelayCommand _updateItemTypeCommand;
		private RelayCommand _propagateSelectionToLinkChartCommand;
		/// <summary>
		/// The key down, lost focus, enter and escape commands come in three sets of four: one for
		/// general numeric entry, one for event duration and one for overlap and gap.
		/// </summary>
		private RelayCommand _keyDownCommand;
		private RelayCommand _lostFocusCommand;
		private RelayCommand _enterCommand;
		private RelayCommand _escapeCommand;
		private RelayCommand _keyDownEventDurationCommand;
		private RelayCommand _lostFocusEventDurationCommand;
		private RelayCommand _enterEventDurationCommand;
		private RelayCommand _escapeEventDurationCommand;
		private RelayCommand _keyDownOverlapGapCommand;
		private RelayCommand _lostFocusOverlapGapCommand;
		private RelayCommand _enterOverlapGapCommand;
		private RelayCommand _escapeOverlapGapCommand;
		private RelayCommand _saveConfigurationContainerCommand;
		private RelayCommand _saveConfigurationCommand;
		private RelayCommand _saveAsConfigurationCommand;
		private RelayCommand _reloadConfigurationCommand;
		private RelayCommand _deleteConfigurationCommand;
		private RelayCommand _showPreviewCommand;
		private RelayCommand _hidePreviewCommand;
		private RelayCommand _addPreviewToLinkChartContainerCommand;
		private RelayCommand _addPreviewToNewLinkChartCommand;
		private RelayCommand _addPreviewToExistingLinkChartCommand;
		private RelayCommand _addPreviewToCurrentLinkChartCommand;
		private RelayCommand _clearPreviewSelectionCommand;
		private RelayCommand _applyPreviewSelectionToExistingLinkChartCommand;
		private RelayCommand _applyPreviewSelectionToCurrentLinkChartCommand;
		private RelayCommand _applyPreviewSelectionToInvestigationCommand;
		private RelayCommand _expandAllPreviewPathsCommand;
		private RelayCommand _collapseAllPreviewPathsCommand;
		private RelayCommand _clearTimeWindowDateCommand;
		private RelayCommand _resetStartTimePropertyCommand;
		private RelayCommand _resetEndTimePropertyCommand;
		private RelayCommand _initializeTimeEventsContainerCommand;
		private RelayCommand _initializeTimeEventsFromExistingLinkChartCommand;
		private RelayCommand _initializeTimeEventsFromCurrentLinkChartCommand;
		private RelayCommand _initializeTimeWindowContainerCommand;
		private RelayCommand _initializeTimeWindowFromExistingLinkChartCommand;
		private RelayCommand _initializeTimeWindowFromCurrentLinkChartCommand;
		/// <summary>
		/// Both flags start false until they are set elsewhere in the class.
		/// </summary>
		private bool _isServerCompatible;
		private bool _canAccessPortal;
		#endregion
	}
}
