/*
 * Holds the editable state of a knowledge-graph filtered find-paths configuration and converts it
 * to and from CIMFilteredFindPathsConfiguration. The state is five observable lists (origin
 * entities, destination entities, path filters, traversal directions and time events), each
 * exposed through a WPF ListCollectionView, plus scalar path, cost and time-filter settings. List
 * edits are marshalled to the UI dispatcher and guarded by one lock per list, and each lock is
 * also registered with WPF collection synchronization. Most setters and list edits raise
 * property-change notifications and set HasChanges; CreateFilteredFindPathsConfigurationAsync
 * lowers it only after it has rebuilt a whole instance. GetCIMFilteredFindPathsConfiguration goes
 * the other way, skipping search-mode rows and casting enums and lengths into CIM types. The Check
 * and Validate methods put duplicate, warning or validation state onto the items themselves.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;
using ConfigurationItemType = ArcGIS.Core.CIM.KGPathFilterItemType;
using CIMFilteredFindPathsPathFilter = ArcGIS.Core.Internal.CIM.CIMFilteredFindPathsPathFilter;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Utility class used to configure Find Paths operations.
  /// </summary>
  public partial class FilteredFindPathsConfiguration : PropertyChangedBase
  {
    #region Properties

    /// <summary>
    /// Each of the five lists below is paired with a ListCollectionView that the constructor builds
    /// over it, and with its own lock object further down. Search-mode rows live in the same list
    /// as real rows, but every method that exports or validates a list skips them.
    /// </summary>
    private ObservableCollection<FilteredFindPaths.EntityInfoModel> _sourceEntities;
    private ListCollectionView _sourceEntitiesView;

    private ObservableCollection<FilteredFindPaths.EntityInfoModel> _targetEntities;
    private ListCollectionView _targetEntitiesView;

    private ObservableCollection<PathFilterInfoModel> _pathFilters;
    private ListCollectionView _pathFiltersView;

    private ObservableCollection<TraversalDirectionInfoModel> _traversalDirections;
    private ListCollectionView _traversalDirectionsView;

    /// <summary>
    /// Scalar search settings. Their initial values match the defaults that ClearConfiguration
    /// restores, so a new instance and a reset one start from the same state. _maxPathLength and
    /// _minPathLength repeat the numbers 8 and 1 rather than naming c_defaultMaxPathLength and
    /// c_defaultMinPathLength, so changing a default means changing both places.
    /// </summary>
    private EntityUsageType _entityUsage = EntityUsageType.AnyOriginAnyDestination;
    private uint _maxPathLength = 8;
    private uint _minPathLength = 1;
    private double _maxPathCost = c_defaultMaxPathCost;
    private double _minPathCost = 0;
    private uint _maxCountPaths = c_defaultMaxCountPaths;
    private const uint c_defaultMaxCountPaths = 100000;

    /// <summary>
    /// Defaults shared by field initialisers, ClearConfiguration and the UseCIM* helpers that read
    /// a CIM configuration back in.
    /// </summary>
    internal const uint c_defaultMinPathLength = 1;
    internal const uint c_defaultMaxPathLength = 8;
    internal const double c_defaultRelationshipCost = 1;
    internal const MinimizationCriteria c_defaultMinimizationCriteria = MinimizationCriteria.PathLength;
    internal const NegativeCostConversion c_defaultNegativeCostConversion = NegativeCostConversion.Zero;
    internal const double c_defaultMinPathCost = 0;
    /// <summary>
    /// This class copies the maximum path cost, this default included, unchanged into the CIM
    /// object and back; nothing here gives a negative maximum cost any special handling.
    /// </summary>
    internal const double c_defaultMaxPathCost = -1;
    internal const double c_defaultMinEventDuration = 0;
    /// <summary>
    /// A negative maximum event duration means that no maximum applies.
    /// GetCIMDurativeEventsDurationConstraints writes UseMaxDuration = false and MaxDuration = 0
    /// for it, and UseCIMDurativeEventsDurationConstraints turns UseMaxDuration = false back into
    /// -1.
    /// </summary>
    internal const double c_infiniteMaxEventDuration = -1;
    internal const double c_defaultMaxEventDuration = -1;
    internal const double c_defaultMaxOverlapDuration = 0;
    internal const double c_defaultMaxGapDuration = 0;

    private const PathMode c_defaultPathMode = PathMode.Shortest;
    private PathMode _pathMode = c_defaultPathMode;

    private const TraversalDirectionType c_defaultTraversalDirection = TraversalDirectionType.Any;
    /// <summary>
    /// Direction for relationship types that have no row in _traversalDirections. Setting it
    /// through DefaultTraversalDirection also re-marks the IsDefault flag of every listed item.
    /// </summary>
    private TraversalDirectionType _defaultTraversalDirection = c_defaultTraversalDirection;

    /// <summary>
    /// Dirty flag. It starts false. Nearly every setter and list edit raises it, and it drops only
    /// through an explicit HasChanges = false, as at the end of
    /// CreateFilteredFindPathsConfigurationAsync.
    /// </summary>
    private bool _hasChanges = false;

    /// <summary>
    /// Preview state only. Neither field is written into the CIM configuration, their setters leave
    /// HasChanges alone, and ClearConfiguration does not reset them.
    /// </summary>
    private PreviewInfo _preview;
    private bool _isInPreviewMode = false;

    /// <summary>
    /// Time-filter defaults: the filter starts enabled and flows forward, all three duration units
    /// start in seconds, and neither gaps nor overlaps are restricted.
    /// </summary>
    private const bool cIsTimeFilterEnabled = true;
    private const TimeFlowType c_defaultTimeFlow = TimeFlowType.Forward;
    private const TimeEventDurationType c_defaultDurationUnit = TimeEventDurationType.Seconds;
    private const bool c_defaultIsGapRestricted = false;
    private const bool c_defaultIsOverlapRestricted = false;

    private bool _isTimeFilterEnabled = cIsTimeFilterEnabled;
    private DateTimeOffset? _timeWindowMinDate = null;
    private DateTimeOffset? _timeWindowMaxDate = null;
    private double _minEventDuration = c_defaultMinEventDuration;
    private double _maxEventDuration = c_defaultMaxEventDuration;
    private TimeEventDurationType _eventDurationDurationType = c_defaultDurationUnit;
    /// <summary>
    /// The three error-handling policies start at Error, which is also what
    /// UseCIMEventErrorHandling restores when the CIM object has no error-handling part.
    /// </summary>
    private TimeEventNoTimeErrorHandlingType _noTimeErrorHandling = TimeEventNoTimeErrorHandlingType.Error;
    private TimeEventOneMissingTimeErrorHandlingType _oneMissingTimeErrorHandling = TimeEventOneMissingTimeErrorHandlingType.Error;
    private TimeEventStartAfterEndTimeErrorHandlingType _startAfterEndTimeErrorHandling = TimeEventStartAfterEndTimeErrorHandlingType.Error;
    private TimeFlowType _timeFlow = c_defaultTimeFlow;
    private bool _isOverlapRestricted = c_defaultIsOverlapRestricted;
    private bool _isGapRestricted = c_defaultIsGapRestricted;
    private double _maxOverlap = c_defaultMaxOverlapDuration;
    private TimeEventDurationType _maxOverlapDurationType = c_defaultDurationUnit;
    private double _maxGap = c_defaultMaxGapDuration;
    private TimeEventDurationType _maxGapDurationType = c_defaultDurationUnit;
    private ObservableCollection<TimeEventInfoModel> _timeEvents;
    private ListCollectionView _timeEventsView;

    /// <summary>
    /// Besides being exported, this policy drives CheckEntityDuplicates: only under Forbid does an
    /// Id shared by an origin and a destination get flagged.
    /// </summary>
    private ClosedPathPolicy _closedPathPolicy = ClosedPathPolicy.Forbid;

    /// <summary>
    /// One lock per list. The constructor registers each lock with
    /// BindingOperations.EnableCollectionSynchronization for both the list and its view, so WPF
    /// takes the same lock when it reads them for bindings. The Add, Remove, Insert, Clear, Get,
    /// Check and Validate methods take the lock around their list access. Where two lists are
    /// needed at once, the source lock is taken before the target lock.
    /// </summary>
    private object _sourceEntitiesLock = new object();
    private object _targetEntitiesLock = new object();
    private object _pathFiltersLock = new object();
    private object _traversalDirectionsLock = new object();
    private object _timeEventsLock = new object();

    /// <summary>
    /// The cost property name starts empty and GetCIMFilteredFindPathsConfiguration copies it
    /// unchanged, so an empty name is what reaches the CIM object when none was chosen.
    /// </summary>
    private double _defaultRelationshipCost = c_defaultRelationshipCost;
    private string _relationshipCostProperty = string.Empty;
    /// <summary>
    /// Set once by the constructor; no member here writes it afterwards.
    /// </summary>
    private string _serviceURI = string.Empty;
    private NegativeCostConversion _negativeCostConversion = c_defaultNegativeCostConversion;

    /// <summary>
    /// Kg catalog uri (e.g. "kglite://").
    /// </summary>
    public string ServiceURI
    {
      get { return _serviceURI; }
    }

    /// <summary>
    /// The view over the list of CIMKGEndpointEntity objects containing the origin entities.
    /// </summary>
    public ListCollectionView SourceEntitiesView
    {
      get { return _sourceEntitiesView; }
    }

    /// <summary>
    /// The view over the list of CIMKGEndpointEntity objects containing the destination entities.
    /// </summary>
    public ListCollectionView TargetEntitiesView
    {
      get { return _targetEntitiesView; }
    }

    /// <summary>
    /// The view over the list of CIMFilteredFindPathsPathFilter objects.
    /// </summary>
    public ListCollectionView PathFiltersView
    {
      get { return _pathFiltersView; }
    }

    /// <summary>
    /// Tha view over the list of CIM traversal direction objects.
    /// </summary>
    public ListCollectionView TraversalDirectionsView
    {
      get { return _traversalDirectionsView; }
    }

    /// <summary>
    /// The view over the list of CIM time event definition objects.
    /// </summary>
    public ListCollectionView TimeEventsView
    {
      get { return _timeEventsView; }
    }

    /// <summary>
    /// Specifies the maximum number of relationships per path.
    /// </summary>
    public uint MaxPathLength
    {
      get
      {
        return _maxPathLength;
      }
      set
      {
        // Any uint is stored without comparing it with MinPathLength.
        // GetCIMFilteredFindPathsConfiguration later casts it to int.
        _maxPathLength = value;
        NotifyPropertyChanged("MaxPathLength");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the minimum number of relationships per path.
    /// </summary>
    public uint MinPathLength
    {
      get
      {
        return _minPathLength;
      }
      set
      {
        // Any uint is stored, including values above MaxPathLength; the two lengths are never
        // compared here.
        _minPathLength = value;
        NotifyPropertyChanged("MinPathLength");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Speficies the maximum cost of a resulting path.
    /// </summary>
    public double MaxPathCost
    {
      get
      {
        return _maxPathCost;
      }
      set
      {
        // Stored as given, negative values included; the default comes from c_defaultMaxPathCost,
        // which is -1.
        _maxPathCost = value;
        NotifyPropertyChanged("MaxPathCost");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the minimum cost of a resulting path.
    /// </summary>
    public double MinPathCost
    {
      get
      {
        return _minPathCost;
      }
      set
      {
        _minPathCost = value;
        NotifyPropertyChanged("MinPathCost");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the maximum number of paths to be found.
    /// </summary>
    public uint MaxCountPaths
    {
      get
      {
        return _maxCountPaths;
      }
      set
      {
        // GetCIMFilteredFindPathsConfiguration casts this to int in an unchecked context, so
        // values above int.MaxValue wrap; for example, 3000000000 becomes -1294967296. The default
        // of 100000 fits.
        _maxCountPaths = value;
        NotifyPropertyChanged("MaxCountPaths");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Indicates wether the current configuration had changes compared to the last saved configuration.
    /// </summary>
    public bool HasChanges
    {
      get
      {
        return _hasChanges;
      }
      set
      {
        // Notifies even when the value does not change. A setter that ends with HasChanges = true
        // therefore raises two notifications: its own and HasChanges.
        _hasChanges = value;
        NotifyPropertyChanged("HasChanges");
      }
    }

    /// <summary>
    /// Specifies how origin and destination states are used to compute a path.
    /// </summary>
    public EntityUsageType EntityUsage
    {
      get
      {
        return _entityUsage;
      }
      set
      {
        _entityUsage = value;
        NotifyPropertyChanged("EntityUsage");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies how the cost of the resulting path is minimized.
    /// </summary>
    public PathMode PathMode
    {
      get
      {
        return _pathMode;
      }
      set
      {
        _pathMode = value;
        NotifyPropertyChanged("PathMode");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Exported as the CIM NegativeCostBehaviour through an enum cast. The cast maps by numeric
    /// value, so the two enums must keep matching member values.
    /// </summary>
    public NegativeCostConversion NegativeCostConversion
    {
      get
      {
        return _negativeCostConversion;
      }
      set
      {
        _negativeCostConversion = value;
        NotifyPropertyChanged("NegativeCostConversion");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies a core relationship property name used to identifying the relationship's cost.
    /// </summary>
    public string RelationshipCostProperty
    {
      get
      {
        return _relationshipCostProperty;
      }
      set
      {
        // Not checked against any schema; an empty or unknown name is stored and exported as
        // given.
        _relationshipCostProperty = value;
        NotifyPropertyChanged("RelationshipCostProperty");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies a core default relationship cost to be used when the relationship's cost doesn't have a value.
    /// </summary>
    public double DefaultRelationshipCost
    {
      get
      {
        return _defaultRelationshipCost;
      }
      set
      {
        _defaultRelationshipCost = value;
        NotifyPropertyChanged("DefaultRelationshipCost");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the default traversal direction for all types not present in the list of traversal directions (in the user interface).
    /// </summary>
    public TraversalDirectionType DefaultTraversalDirection
    {
      get
      {
        return _defaultTraversalDirection;
      }
      set
      {
        // The field is written before UpdateDefaultTraversalDirection runs because that method
        // reads _defaultTraversalDirection. Passing true also copies the new direction onto the
        // search-mode row, when one exists, and then recomputes IsDefault for every listed
        // direction.
        _defaultTraversalDirection = value;
        NotifyPropertyChanged("DefaultTraversalDirection");
        UpdateDefaultTraversalDirection(true);
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the preview information.
    /// </summary>
    public PreviewInfo Preview
    {
      get
      {
        return _preview;
      }
      set
      {
        // The outgoing preview is uninitialized before the reference is replaced. Assigning null
        // therefore tears down the current preview and leaves none.
        if (_preview != null)
          _preview.Uninitialize();
        _preview = value;
        NotifyPropertyChanged("Preview");
      }
    }

    /// <summary>
    /// Specifies whether the GP tool is running in preview mode.
    /// </summary>
    public bool IsInPreviewMode
    {
      get
      {
        return _isInPreviewMode;
      }
      set
      {
        // Changes only the flag and its notification; it is not part of the saved configuration,
        // so HasChanges is left alone.
        _isInPreviewMode = value;
        NotifyPropertyChanged("IsInPreviewMode");
      }
    }

    /// <summary>
    /// Indicates whether a time filter is enabled.
    /// </summary>
    public bool IsTimeFilterEnabled
    {
      get
      {
        return _isTimeFilterEnabled;
      }
      set
      {
        _isTimeFilterEnabled = value;
        NotifyPropertyChanged("IsTimeFilterEnabled");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Time window minimum date.
    /// </summary>
    public DateTimeOffset? TimeWindowMinDate
    {
      get
      {
        return _timeWindowMinDate;
      }
      set
      {
        // null means no lower bound, and GetCIMTimeWindow then leaves MinTime unset. Nothing keeps
        // this date before TimeWindowMaxDate.
        _timeWindowMinDate = value;
        NotifyPropertyChanged("TimeWindowMinDate");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Time window maximum date.
    /// </summary>
    public DateTimeOffset? TimeWindowMaxDate
    {
      get
      {
        return _timeWindowMaxDate;
      }
      set
      {
        // null means no upper bound, and GetCIMTimeWindow then leaves MaxTime unset.
        _timeWindowMaxDate = value;
        NotifyPropertyChanged("TimeWindowMaxDate");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Minimum durative event duration.
    /// </summary>
    /// <remarks>
    /// Minimum durative event duration in the time units specified by <see cref="EventDurationDurationType"/>.
    /// </remarks>
    public double MinEventDuration
    {
      get
      {
        return _minEventDuration;
      }
      set
      {
        // Negative values are stored here but make GetCIMDurativeEventsDurationConstraints throw
        // ArgumentException when the CIM configuration is built.
        _minEventDuration = value;
        NotifyPropertyChanged("MinEventDuration");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Maximum durative event duration.
    /// </summary>
    /// <remarks>
    /// Maximum durative event duration in time units specified by <see cref="EventDurationDurationType"/>.
    /// </remarks>
    public double MaxEventDuration
    {
      get
      {
        return _maxEventDuration;
      }
      set
      {
        // Any negative value, such as the default -1, is exported as no maximum. Zero is a real
        // maximum: it exports UseMaxDuration = true with MaxDuration 0.
        _maxEventDuration = value;
        NotifyPropertyChanged("MaxEventDuration");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Time units for durative events duration constraints.
    /// </summary>
    public TimeEventDurationType EventDurationDurationType
    {
      get
      {
        return _eventDurationDurationType;
      }
      set
      {
        // Converted with ToEsriTimeUnits when exported, so only Seconds, Minutes, Hours, Days and
        // Weeks can be written out; any other value throws.
        _eventDurationDurationType = value;
        NotifyPropertyChanged("EventDurationDurationType");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the behavior when none of the configured event types have any time information.
    /// </summary>
    public TimeEventNoTimeErrorHandlingType NoTimeErrorHandling
    {
      get
      {
        return _noTimeErrorHandling;
      }
      set
      {
        _noTimeErrorHandling = value;
        NotifyPropertyChanged("NoTimeErrorHandling");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the behavior when one configured durative event type has missing timestamp.
    /// </summary>
    public TimeEventOneMissingTimeErrorHandlingType OneMissingTimeErrorHandling
    {
      get
      {
        return _oneMissingTimeErrorHandling;
      }
      set
      {
        _oneMissingTimeErrorHandling = value;
        NotifyPropertyChanged("OneMissingTimeErrorHandling");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the behavior when a configured durative event has the end time before the start time.
    /// </summary>
    public TimeEventStartAfterEndTimeErrorHandlingType StartAfterEndTimeErrorHandling
    {
      get
      {
        return _startAfterEndTimeErrorHandling;
      }
      set
      {
        _startAfterEndTimeErrorHandling = value;
        NotifyPropertyChanged("StartAfterEndTimeErrorHandling");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the direction of time flow relative to the defined directions of traversal of relationships.
    /// </summary>
    public TimeFlowType TimeFlow
    {
      get
      {
        return _timeFlow;
      }
      set
      {
        // Exported by a numeric enum cast to KGPathTimeFlow and read back the same way.
        _timeFlow = value;
        NotifyPropertyChanged("TimeFlow");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Indicates if overlap constraint is enabled.
    /// </summary>
    public bool IsOverlapRestricted
    {
      get
      {
        return _isOverlapRestricted;
      }
      set
      {
        _isOverlapRestricted = value;
        NotifyPropertyChanged("IsOverlapRestricted");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Indicates if gap constraint is enabled.
    /// </summary>
    public bool IsGapRestricted
    {
      get
      {
        return _isGapRestricted;
      }
      set
      {
        _isGapRestricted = value;
        NotifyPropertyChanged("IsGapRestricted");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the configured maximum overlap value.
    /// </summary>
    /// <remarks>
    /// Specifies the configured maximum overlap value.
    /// The constraint is enforced only when enabled <see cref="IsOverlapRestricted"/>.
    /// </remarks>
    public double MaxOverlap
    {
      get
      {
        return _maxOverlap;
      }
      set
      {
        // Negative values are stored here, but GetCIMConsecutiveEventsRestrictions throws when
        // MaxOverlap is negative, even while IsOverlapRestricted is false.
        _maxOverlap = value;
        NotifyPropertyChanged("MaxOverlap");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the time duration units configured for the maximum overlap.
    /// </summary>
    public TimeEventDurationType MaxOverlapDurationType
    {
      get
      {
        return _maxOverlapDurationType;
      }
      set
      {
        _maxOverlapDurationType = value;
        NotifyPropertyChanged("MaxOverlapDurationType");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the configured maximum gap value.
    /// </summary>
    /// <remarks>
    /// Specifies the configured maximum gap value.
    /// The constraint is enforced only when enabled <see cref="IsGapRestricted"/>.
    /// </remarks>
    public double MaxGap
    {
      get
      {
        return _maxGap;
      }
      set
      {
        // Negative values are stored here, but GetCIMConsecutiveEventsRestrictions throws when
        // MaxGap is negative, whatever IsGapRestricted says.
        _maxGap = value;
        NotifyPropertyChanged("MaxGap");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies the time duration units configured for the maximum gap.
    /// </summary>
    public TimeEventDurationType MaxGapDurationType
    {
      get
      {
        return _maxGapDurationType;
      }
      set
      {
        _maxGapDurationType = value;
        NotifyPropertyChanged("MaxGapDurationType");
        HasChanges = true;
      }
    }

    /// <summary>
    /// Specifies how closed paths are handled during time evaluation.
    /// </summary>
    public ClosedPathPolicy ClosedPathPolicy
    {
      get
      {
        return _closedPathPolicy;
      }
      set
      {
        // Changing the policy does not re-run CheckEntityDuplicates, so duplicate flags reflect
        // the policy in force at that method's last call.
        _closedPathPolicy = value;
        NotifyPropertyChanged("ClosedPathPolicy");
        HasChanges = true;
      }
    }

    #endregion Properties

    /// <summary>
    /// Initialize an instance of FilteredFindPathsConfiguration.
    /// </summary>
    public FilteredFindPathsConfiguration(string serviceURI)
    {
      _serviceURI = serviceURI;

      // The collections and views are created through Dispatcher.Invoke so that they belong to the
      // UI thread, which owns WPF collection views. Invoke blocks until the delegate has run, so
      // the fields are set before the synchronization calls below use them. This requires a
      // non-null Application.Current.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        _sourceEntities = new ObservableCollection<FilteredFindPaths.EntityInfoModel>();
        _targetEntities = new ObservableCollection<FilteredFindPaths.EntityInfoModel>();
        _pathFilters = new ObservableCollection<PathFilterInfoModel>();
        _traversalDirections = new ObservableCollection<TraversalDirectionInfoModel>();
        _timeEvents = new ObservableCollection<TimeEventInfoModel>();

        _sourceEntitiesView = new ListCollectionView(_sourceEntities);
        _targetEntitiesView = new ListCollectionView(_targetEntities);
        _pathFiltersView = new ListCollectionView(_pathFilters);
        _traversalDirectionsView = new ListCollectionView(_traversalDirections);
        _timeEventsView = new ListCollectionView(_timeEvents);

        // Path filters are grouped by their FilterType property, so a bound list shows one group
        // per filter type.
        if (_pathFiltersView.GroupDescriptions != null)
          _pathFiltersView.GroupDescriptions.Add(new PropertyGroupDescription("FilterType"));

        // CustomSort takes the place of SortDescriptions on a ListCollectionView. The sorter is
        // configured for ascending order on FilterType, which orders the groups added above.
        var sorter = new CustomSorter() { SortDirection = System.ComponentModel.ListSortDirection.Ascending, SortMemberPath = "FilterType" };

        _pathFiltersView.CustomSort = sorter;
      }, DispatcherPriority.Normal);

      // Each list and its view are registered with the lock that the edit methods take. WPF then
      // holds that lock while it reads the collections, so edits made on other threads under the
      // same lock do not race with binding reads.
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_sourceEntities, _sourceEntitiesLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_sourceEntitiesView, _sourceEntitiesLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_targetEntities, _targetEntitiesLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_targetEntitiesView, _targetEntitiesLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_pathFilters, _pathFiltersLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_pathFiltersView, _pathFiltersLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_traversalDirections, _traversalDirectionsLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_traversalDirectionsView, _traversalDirectionsLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_timeEvents, _timeEventsLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_timeEventsView, _timeEventsLock);
    }

    #region Public Methods

    /// <summary>
    /// Add the item to the sourceEntitiesView's source collection.
    /// </summary>
    /// <param name="entity">The item to be added.</param>
    public void AddSourceEntity(FilteredFindPaths.EntityInfoModel entity)
    {
      // Runs on the UI thread and blocks the caller until it is done. A search-mode entity is
      // added only when the list has no search-mode row yet, so this method never adds a second
      // one. Because exports skip search rows, adding one does not mark the configuration changed.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_sourceEntitiesLock)
        {
          if (entity.IsInSearchMode)
          {
            if (!_sourceEntities.Any(ent => ent.IsInSearchMode))
              _sourceEntities.Add(entity);
          }
          else
          {
            // The search-mode row is kept as the last item. Non-search items are inserted before
            // the current last element so the search row stays at the end. When the list does not
            // end with a search row, the item is simply appended.
            if (_sourceEntities.Count > 0 && _sourceEntities[_sourceEntities.Count - 1].IsInSearchMode)
              _sourceEntities.Insert(_sourceEntities.Count - 1, entity);
            else
              _sourceEntities.Add(entity);

            HasChanges = true;
          }
        }

        // Any add or edit still open on the view is committed first, because
        // ListCollectionView.Refresh throws InvalidOperationException during an AddNew or EditItem
        // transaction.
        CheckPendingEdits(_sourceEntitiesView);
        _sourceEntitiesView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Clears the content of the underlying collection managed by sourceEntitiesView.
    /// </summary>
    public void ClearSourceEntities()
    {
      // Removes every row, the search-mode row too, and marks the configuration changed. Unlike
      // Add and Remove, it neither commits pending view edits nor refreshes the view.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_sourceEntitiesLock)
        {
          _sourceEntities.Clear();
        }

        HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Removes the specified source entity from the underlying collection managed by sourceEntitiesView.
    /// </summary>
    /// <param name="entity">The item to be removed.</param>
    public void RemoveSourceEntity(FilteredFindPaths.EntityInfoModel entity)
    {
      // Removing an entity that is not in the list leaves the list as it was, but HasChanges is
      // still set to true.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_sourceEntitiesLock)
        {
          _sourceEntities.Remove(entity);
        }

        CheckPendingEdits(_sourceEntitiesView);
        HasChanges = true;
        _sourceEntitiesView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Adds the specified source entity just before the baseEntity in the collection managed by sourceEntitiesView.
    /// </summary>
    /// <param name="baseEntity">The item to be added before baseEntity.</param>
    /// <param name="newEntity">The item to be added.</param>
    /// <param name="removeBaseEntity">Boolean value to control removal of the baseEntity</param>
    public void InsertSourceEntity(FilteredFindPaths.EntityInfoModel baseEntity, FilteredFindPaths.EntityInfoModel newEntity, bool removeBaseEntity)
    {
      // newEntity takes baseEntity's index, which pushes baseEntity down one place; with
      // removeBaseEntity it then removes baseEntity, replacing it in place. Example: [A, B,
      // search] with base B becomes [A, N, B, search], then [A, N, search]. If baseEntity is
      // absent, IndexOf gives -1 and Insert throws ArgumentOutOfRangeException.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
      lock(_sourceEntitiesLock)
      {
        int index = _sourceEntities.IndexOf(baseEntity);

        _sourceEntities.Insert(index, newEntity);

        if (removeBaseEntity)
          _sourceEntities.Remove(baseEntity);
      }

      HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Checks if there exists an item in the underlying collection managed by sourceEntitiesView which fulfills the condition specified by the predicate.
    /// </summary>
    /// <param name="predicate">Predicate specifying filter condition.</param>
    /// <returns>True if the item was found; otherwise, false.</returns>
    public bool GetSourceEntityExists(Predicate<FilteredFindPaths.EntityInfoModel> predicate)
    {
      // The delegate writes result, and Dispatcher.Invoke returns only after the delegate has run,
      // so result holds the answer when it is returned. The predicate sees search-mode rows like
      // any other row.
      bool result = false;

      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_sourceEntitiesLock)
        {
          FilteredFindPaths.EntityInfoModel entity = _sourceEntities.FirstOrDefault(ent => predicate(ent));

          result = entity != null;
        }
      }, DispatcherPriority.Normal);

      return result;
    }

    /// <summary>
    /// Add the item to the targetEntitiesView's source collection.
    /// </summary>
    /// <param name="entity">The item to be added.</param>
    public void AddTargetEntity(FilteredFindPaths.EntityInfoModel entity)
    {
      // Destination counterpart of AddSourceEntity, with the same rules for search-mode rows and
      // HasChanges.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_targetEntitiesLock)
        {
          if (entity.IsInSearchMode)
          {
            if (!_targetEntities.Any(ent => ent.IsInSearchMode))
              _targetEntities.Add(entity);
          }
          else
          {
            // Example: with [X, Y, search], Count is 3, so the new item goes in at index 2 and the
            // list becomes [X, Y, new, search]. An empty list, or one not ending in a search row,
            // simply gets the item appended.
            if (_targetEntities.Count > 0 && _targetEntities[_targetEntities.Count - 1].IsInSearchMode)
              _targetEntities.Insert(_targetEntities.Count - 1, entity);
            else
              _targetEntities.Add(entity);

            HasChanges = true;
          }
        }

        CheckPendingEdits(_targetEntitiesView);
        _targetEntitiesView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Clears the content of the underlying collection managed by targetEntitiesView.
    /// </summary>
    public void ClearTargetEntities()
    {
      // Removes every destination row, including a search-mode row, without committing view edits
      // or refreshing the view.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_targetEntitiesLock)
        {
          _targetEntities.Clear();
        }

        HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Removes the specified target entity from the underlying collection managed by targetEntitiesView.
    /// </summary>
    /// <param name="entity">The item to be removed.</param>
    public void RemoveTargetEntity(FilteredFindPaths.EntityInfoModel entity)
    {
      // As with sources, HasChanges is set even when the entity was not in the list.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_targetEntitiesLock)
        {
          _targetEntities.Remove(entity);
        }

        CheckPendingEdits(_targetEntitiesView);
        HasChanges = true;
        _targetEntitiesView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Adds the specified target entity just before the baseEntity in the collection managed by targetEntitiesView.
    /// </summary>
    /// <param name="baseEntity">The item to be added before baseEntity.</param>
    /// <param name="newEntity">The item to be added.</param>
    /// <param name="removeBaseEntity">Boolean value to control removal of the baseEntity</param>
    public void InsertTargetEntity(FilteredFindPaths.EntityInfoModel baseEntity, FilteredFindPaths.EntityInfoModel newEntity, bool removeBaseEntity)
    {
      // Same index arithmetic as InsertSourceEntity: newEntity lands where baseEntity was, and an
      // absent baseEntity makes Insert throw ArgumentOutOfRangeException.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
      lock (_targetEntitiesLock)
      {
        int index = _targetEntities.IndexOf(baseEntity);

        _targetEntities.Insert(index, newEntity);

        if (removeBaseEntity)
          _targetEntities.Remove(baseEntity);
      }

      HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Checks if there exists an item in the underlying collection managed by targetEntitiesView which fulfills the condition specified by the predicate.
    /// </summary>
    /// <param name="predicate">Predicate specifying filter condition.</param>
    /// <returns>True if the item was found; otherwise, false.</returns>
    public bool GetTargetEntityExists(Predicate<FilteredFindPaths.EntityInfoModel> predicate)
    {
      // Blocks on the UI thread until the predicate has been tried against the destination rows in
      // list order; the first match ends the search.
      bool result = false;

      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_targetEntitiesLock)
        {
          FilteredFindPaths.EntityInfoModel entity = _targetEntities.FirstOrDefault(ent => predicate(ent));

          result = entity != null;
        }
      }, DispatcherPriority.Normal);

      return result;
    }

    /// <summary>
    /// Add the item to the pathFiltersView's source collection.
    /// </summary>
    /// <param name="pathFilter">The item to be added.</param>
    public void AddPathFilter(PathFilterInfoModel pathFilter)
    {
      // Path filters are always appended, search rows included, with no check for an existing
      // search row. Their display order comes from the view's FilterType grouping and custom sort,
      // not from list position. Only a non-search filter marks the configuration changed.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_pathFiltersLock)
        {
          _pathFilters.Add(pathFilter);
        }

        CheckPendingEdits(_pathFiltersView);

        if (!pathFilter.IsInSearchMode)
          HasChanges = true;

        _pathFiltersView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Clears the content of the underlying collection managed by pathFiltersView.
    /// </summary>
    public void ClearPathFilters()
    {
      // Empties the path filter list, search rows included, and marks the configuration changed.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_pathFiltersLock)
        {
          _pathFilters.Clear();
        }

        HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Removes the specified path filter from the underlying collection managed by pathFiltersView.
    /// </summary>
    /// <param name="pathFilter">The item to be removed.</param>
    public void RemovePathFilter(PathFilterInfoModel pathFilter)
    {
      // Commits open view edits before refreshing, for the same Refresh restriction as in
      // AddSourceEntity.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_pathFiltersLock)
        {
          _pathFilters.Remove(pathFilter);
        }

        CheckPendingEdits(_pathFiltersView);
        HasChanges = true;
        _pathFiltersView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Adds the specified path filter just before the basePathFilter in the collection managed by pathFiltersView.
    /// </summary>
    /// <param name="basePathFilter">The item to be added before basePathFilter.</param>
    /// <param name="newPathFilter">The item to be added.</param>
    /// <param name="removeBasePathFilter">Boolean value to control removal of the basePathFilter</param>
    public void InsertPathFilter(PathFilterInfoModel basePathFilter, PathFilterInfoModel newPathFilter, bool removeBasePathFilter)
    {
      // newPathFilter takes basePathFilter's list position. The grouped and sorted view may still
      // show it elsewhere, because the view orders by FilterType.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
      lock (_pathFiltersLock)
      {
        int index = _pathFilters.IndexOf(basePathFilter);

        _pathFilters.Insert(index, newPathFilter);

        if (removeBasePathFilter)
          _pathFilters.Remove(basePathFilter);
      }

      HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Checks if there exists an item in the underlying collection managed by pathFiltersView which fulfills the condition specified by the predicate.
    /// </summary>
    /// <param name="predicate">Predicate specifying filter condition.</param>
    /// <returns>True if the item was found; otherwise, false.</returns>
    public bool GetPathFilterExists(Predicate<PathFilterInfoModel> predicate)
    {
      // Search-mode filters are tested by the predicate too, so a caller wanting real filters only
      // must exclude IsInSearchMode itself.
      bool result = false;

      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_pathFiltersLock)
        {
          PathFilterInfoModel pathFilter = _pathFilters.FirstOrDefault(pf => predicate(pf));

          result = pathFilter != null;
        }
      }, DispatcherPriority.Normal);

      return result;
    }

    /// <summary>
    /// Add the item to the traversalDirectionsView's source collection.
    /// </summary>
    /// <param name="traversalDirection">The item to be added.</param>
    public void AddTraversalDirection(TraversalDirectionInfoModel traversalDirection)
    {
      // Keeps the search row unique and last, as the entity lists do. The new item's IsDefault
      // flag is not computed here; it is refreshed when DefaultTraversalDirection is set or
      // UpdateDefaultTraversalDirections is called.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_traversalDirectionsLock)
        {
          if (traversalDirection.IsInSearchMode)
          {
            if (!_traversalDirections.Any(td => td.IsInSearchMode))
              _traversalDirections.Add(traversalDirection);
          }
          else
          {
            if (_traversalDirections.Count > 0 && _traversalDirections[_traversalDirections.Count - 1].IsInSearchMode)
              _traversalDirections.Insert(_traversalDirections.Count - 1, traversalDirection);
            else
              _traversalDirections.Add(traversalDirection);

            HasChanges = true;
          }
        }

        CheckPendingEdits(_traversalDirectionsView);
        _traversalDirectionsView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Clears the content of the underlying collection managed by traversalDirectionsView.
    /// </summary>
    public void ClearTraversalDirections()
    {
      // Clearing also drops the search row, so a later search-mode add goes to an empty list and
      // becomes its only row.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_traversalDirectionsLock)
        {
          _traversalDirections.Clear();
        }

        HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Removes the specified traversal direction from the underlying collection managed by traversalDirectionsView.
    /// </summary>
    /// <param name="traversalDirection">The item to be removed.</param>
    public void RemoveTraversalDirection(TraversalDirectionInfoModel traversalDirection)
    {
      // HasChanges is set even when the direction was absent.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_traversalDirectionsLock)
        {
          _traversalDirections.Remove(traversalDirection);
        }

        CheckPendingEdits(_traversalDirectionsView);
        HasChanges = true;
        _traversalDirectionsView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Adds the specified traversal direction just before the baseTraversalDirection in the collection managed by traversalDirectionsView.
    /// </summary>
    /// <param name="baseTraversalDirection">The item to be added before baseTraversalDirection.</param>
    /// <param name="newTraversalDirection">The item to be added.</param>
    /// <param name="removeBaseTraversalDirection">Boolean value to control removal of the baseTraversalDirection</param>
    public void InsertTraversalDirection(TraversalDirectionInfoModel baseTraversalDirection, TraversalDirectionInfoModel newTraversalDirection, bool removeBaseTraversalDirection)
    {
      // Same replace-in-place behaviour as the other Insert methods; an absent base item makes
      // Insert throw ArgumentOutOfRangeException.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
      lock (_traversalDirectionsLock)
      {
        int index = _traversalDirections.IndexOf(baseTraversalDirection);

        _traversalDirections.Insert(index, newTraversalDirection);

        if (removeBaseTraversalDirection)
          _traversalDirections.Remove(baseTraversalDirection);
      }

      HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Checks if there exists an item in the underlying collection managed by traversalDirectionsView which fulfills the condition specified by the predicate.
    /// </summary>
    /// <param name="predicate">Predicate specifying filter condition.</param>
    /// <returns>True if the item was found; otherwise, false.</returns>
    public bool GetTraversalDirectionExists(Predicate<TraversalDirectionInfoModel> predicate)
    {
      bool result = false;

      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_traversalDirectionsLock)
        {
          TraversalDirectionInfoModel td = _traversalDirections.FirstOrDefault(t => predicate(t));

          result = td != null;

        }
      }, DispatcherPriority.Normal);

      return result;
    }

    /// <summary>
    /// Add the item to the timeEventsView's source collection.
    /// </summary>
    /// <param name="timeEvent">The item to be added.</param>
    public void AddTimeEvent(TimeEventInfoModel timeEvent)
    {
      // Same placement rules as the entity lists. UseCIMEventsDefinitions also calls this for each
      // loaded event definition.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_timeEventsLock)
        {
          if (timeEvent.IsInSearchMode)
          {
            if (!_timeEvents.Any(te => te.IsInSearchMode))
              _timeEvents.Add(timeEvent);
          }
          else
          {
            if (_timeEvents.Count > 0 && _timeEvents[_timeEvents.Count - 1].IsInSearchMode)
              _timeEvents.Insert(_timeEvents.Count - 1, timeEvent);
            else
              _timeEvents.Add(timeEvent);

            HasChanges = true;
          }
        }

        CheckPendingEdits(_timeEventsView);
        _timeEventsView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Clears the content of the underlying collection managed by timeEventsView.
    /// </summary>
    public void ClearTimeEvents()
    {
      // Also called by UseCIMEventsDefinitions before it reloads definitions, so loading always
      // starts from an empty list.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_timeEventsLock)
        {
          _timeEvents.Clear();
        }

        HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Removes the specified time event from the underlying collection managed by timeEventsView.
    /// </summary>
    /// <param name="timeEvent">The item to be removed.</param>
    public void RemoveTimeEvent(TimeEventInfoModel timeEvent)
    {
      // HasChanges is set even when the event was absent.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_timeEventsLock)
        {
          _timeEvents.Remove(timeEvent);
        }

        CheckPendingEdits(_timeEventsView);
        HasChanges = true;
        _timeEventsView.Refresh();
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Adds the specified time event just before the baseTimeEvent in the collection managed by timeEventsView.
    /// </summary>
    /// <param name="baseTimeEvent">The item to be added before baseTimeEvent.</param>
    /// <param name="newTimeEvent">The item to be added.</param>
    /// <param name="removeBaseTimeEvent">Boolean value to control removal of the baseTimeEvent</param>
    public void InsertTimeEvent(TimeEventInfoModel baseTimeEvent, TimeEventInfoModel newTimeEvent, bool removeBaseTimeEvent)
    {
      // Besides the insert, this replaces _timeEventsView with a new ListCollectionView over the
      // same list and raises a TimeEventsView notification, so bindings switch to the new view
      // object.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
      lock (_timeEventsLock)
      {
        int index = _timeEvents.IndexOf(baseTimeEvent);

        _timeEvents.Insert(index, newTimeEvent);

        if (removeBaseTimeEvent)
          _timeEvents.Remove(baseTimeEvent);

        _timeEventsView = new ListCollectionView(_timeEvents);
      }

      NotifyPropertyChanged("TimeEventsView");

      HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Checks if there exists an item in the underlying collection managed by timeEventsView which fulfills the condition specified by the predicate.
    /// </summary>
    /// <param name="predicate">Predicate specifying filter condition.</param>
    /// <returns>True if the item was found; otherwise, false.</returns>
    public bool GetTimeEventExists(Predicate<TimeEventInfoModel> predicate)
    {
      // Blocks on the UI thread until the predicate has run over the time events; the local
      // variable holds a time event despite its name.
      bool result = false;

      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_timeEventsLock)
        {
          TimeEventInfoModel pathFilter = _timeEvents.FirstOrDefault(te => predicate(te));

          result = pathFilter != null;
        }
      }, DispatcherPriority.Normal);

      return result;
    }

    /// <summary>
    /// Clears the configuration.
    /// </summary>
    public void ClearConfiguration()
    {
      // The five lists are emptied on the UI thread first. The resets below then run on the
      // calling thread through the public setters, so each one notifies and sets HasChanges.
      // Preview, IsInPreviewMode and the service URI are left untouched.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_sourceEntitiesLock)
        {
          _sourceEntities.Clear();
        }

        lock (_targetEntitiesLock)
        {
          _targetEntities.Clear();
        }

        lock (_pathFiltersLock)
        {
          _pathFilters.Clear();
        }

        lock (_traversalDirectionsLock)
        {
          _traversalDirections.Clear();
        }

        lock (_timeEventsLock)
        {
          _timeEvents.Clear();
        }
      }, DispatcherPriority.Normal);

      EntityUsage = EntityUsageType.AnyOriginAnyDestination;
      MaxPathLength = c_defaultMaxPathLength;
      MinPathLength = c_defaultMinPathLength;
      MaxPathCost = c_defaultMaxPathCost;
      MinPathCost = c_defaultMinPathCost;
      MaxCountPaths = c_defaultMaxCountPaths;
      PathMode = c_defaultPathMode;
      // This setter also recomputes IsDefault flags, and it finds the traversal list already empty
      // after the clears above.
      DefaultTraversalDirection = c_defaultTraversalDirection;

      IsTimeFilterEnabled = cIsTimeFilterEnabled;
      TimeWindowMinDate = null;
      TimeWindowMaxDate = null;
      MinEventDuration = c_defaultMinEventDuration;
      MaxEventDuration = c_defaultMaxEventDuration;
      EventDurationDurationType = c_defaultDurationUnit;
      NoTimeErrorHandling = TimeEventNoTimeErrorHandlingType.Error;
      OneMissingTimeErrorHandling = TimeEventOneMissingTimeErrorHandlingType.Error;
      StartAfterEndTimeErrorHandling = TimeEventStartAfterEndTimeErrorHandlingType.Error;
      TimeFlow = c_defaultTimeFlow;
      IsOverlapRestricted = c_defaultIsOverlapRestricted;
      IsGapRestricted = c_defaultIsGapRestricted;
      MaxOverlap = c_defaultMaxOverlapDuration;
      MaxOverlapDurationType = c_defaultDurationUnit;
      MaxGap = c_defaultMaxGapDuration;
      MaxGapDurationType = c_defaultDurationUnit;
      ClosedPathPolicy = ClosedPathPolicy.Forbid;

      DefaultRelationshipCost = c_defaultRelationshipCost;
      RelationshipCostProperty = string.Empty;
      NegativeCostConversion = c_defaultNegativeCostConversion;

      // Left true, so the reset configuration counts as unsaved.
      HasChanges = true;
    }

    /// <summary>
    /// Exchanges origins and destinations while keeping each list's search row last. ToList
    /// snapshots the real rows before both collections are cleared, because a lazy query would read
    /// the emptied lists. Each moved real row gets IsSourceEntity for its new side. Example:
    /// sources [A, sS] and targets [B, C, tS] become sources [B, C, tS] and targets [A, sS].
    /// </summary>
    public void SwapSourceAndTargetEntities()
    {
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_sourceEntitiesLock)
        {
          lock (_targetEntitiesLock)
          {
            List<FilteredFindPaths.EntityInfoModel> targetEntities =
              _sourceEntities.Where(ent => !ent.IsInSearchMode).ToList();

            FilteredFindPaths.EntityInfoModel searchModeTargetEntity =
              _sourceEntities.FirstOrDefault(ent => ent.IsInSearchMode);

            List<FilteredFindPaths.EntityInfoModel> sourceEntities =
              _targetEntities.Where(ent => !ent.IsInSearchMode).ToList();

            FilteredFindPaths.EntityInfoModel searchModeSourceEntity =
              _targetEntities.FirstOrDefault(ent => ent.IsInSearchMode);

            _sourceEntities.Clear();
            _targetEntities.Clear();

            foreach (var sourceEntity in sourceEntities)
            {
              sourceEntity.IsSourceEntity = true;
              _sourceEntities.Add(sourceEntity);
            }

            // If the target list had no search-mode row, FirstOrDefault returned null and nothing
            // is added here. The same applies to the target list below.
            if (searchModeSourceEntity != null)
              _sourceEntities.Add(searchModeSourceEntity);

            foreach (var targetEntity in targetEntities)
            {
              targetEntity.IsSourceEntity = false;
              _targetEntities.Add(targetEntity);
            }

            if (searchModeTargetEntity != null)
              _targetEntities.Add(searchModeTargetEntity);
          }
        }

        HasChanges = true;
      }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// Returns a new list, search row included, copied under the lock on the calling thread rather
    /// than the dispatcher. Callers can iterate it while the list changes, but the items are the
    /// same objects the configuration holds.
    /// </summary>
    public List<FilteredFindPaths.EntityInfoModel> GetSourceEntities()
    {
      List<FilteredFindPaths.EntityInfoModel> result = new List<FilteredFindPaths.EntityInfoModel>();

      lock (_sourceEntitiesLock)
      {
        result.AddRange(_sourceEntities);
      }

      return result;
    }

    /// <summary>
    /// Snapshot of the destination rows, taken the same way as GetSourceEntities.
    /// </summary>
    public List<FilteredFindPaths.EntityInfoModel> GetTargetEntities()
    {
      List<FilteredFindPaths.EntityInfoModel> result = new List<FilteredFindPaths.EntityInfoModel>();

      lock (_targetEntitiesLock)
      {
        result.AddRange(_targetEntities);
      }

      return result;
    }

    /// <summary>
    /// Snapshot in list order, not in the view's grouped and sorted order.
    /// </summary>
    public List<PathFilterInfoModel> GetPathFilters()
    {
      List<PathFilterInfoModel> result = new List<PathFilterInfoModel>();

      lock (_pathFiltersLock)
      {
        result.AddRange(_pathFilters);
      }

      return result;
    }

    /// <summary>
    /// Snapshot of the traversal directions, search row included.
    /// </summary>
    public List<TraversalDirectionInfoModel> GetTraversalDirections()
    {
      List<TraversalDirectionInfoModel> result = new List<TraversalDirectionInfoModel>();

      lock (_traversalDirectionsLock)
      {
        result.AddRange(_traversalDirections);
      }

      return result;
    }

    /// <summary>
    /// Snapshot of the time events, search row included.
    /// </summary>
    public List<TimeEventInfoModel> GetTimeEvents()
    {
      List<TimeEventInfoModel> result = new List<TimeEventInfoModel>();

      lock (_timeEventsLock)
      {
        result.AddRange(_timeEvents);
      }

      return result;
    }

    /// <summary>
    /// Clears the duplicate flag on every instance-mode row of both lists first, so flags from an
    /// earlier run never linger. Each origin is then flagged with the first destination whose Id
    /// equals its own, but only while ClosedPathPolicy is Forbid. Example: origin Ids 7 and 9
    /// against destination Ids 9 and 12 flag origin 9 and destination 9.
    /// </summary>
    public void CheckEntityDuplicates()
    {
      // Instance mode is needed because origin/destination entities can be specified
      // only via an instance mode in find paths
      lock (_sourceEntitiesLock)
      {
        lock (_targetEntitiesLock)
        {
          var origins = _sourceEntities.Where(ent => ent.IsInInstanceMode).ToList();
          var destinations = _targetEntities.Where(ent => ent.IsInInstanceMode).ToList();

          origins.ForEach(ent => { ent.SetDuplicateState(false); });
          destinations.ForEach(ent => { ent.SetDuplicateState(false); });

          foreach (var sourceInstance in origins)
          {
            var targetItem = destinations.FirstOrDefault(ent => ent.Id.Equals(sourceInstance.Id));

            if ((targetItem != null) && (_closedPathPolicy == ClosedPathPolicy.Forbid))
            {
              sourceInstance.SetDuplicateState(true);
              targetItem.SetDuplicateState(true);
            }
          }
        }
      }
    }

    /// <summary>
    /// Origins and destinations are each checked against themselves, with separate warning texts; a
    /// type used once as an origin and once as a destination gets no warning here. The lock is held
    /// only while each snapshot is taken, and the warnings are set on that snapshot.
    /// </summary>
    public void CheckOriginDestinationEntitiesTypeDuplicatesWarning()
    {
      List<ConfigurationComponentInfoModel> configurationComponents;

      lock (_sourceEntitiesLock)
      {
        configurationComponents = _sourceEntities
          .Where(ent => !ent.IsInSearchMode)
          .OfType<ConfigurationComponentInfoModel>().ToList();
      }

      ValidateTypeDuplicatesWarning
        (configurationComponents, Properties.Resources.Ffp_TypeIsUsedInMultipleOriginsWarning);

      lock (_targetEntitiesLock)
      {
        configurationComponents = _targetEntities
          .Where(ent => !ent.IsInSearchMode)
          .OfType<ConfigurationComponentInfoModel>().ToList();
      }

      ValidateTypeDuplicatesWarning
        (configurationComponents, Properties.Resources.Ffp_TypeIsUsedInMultipleDestinationsWarning);
    }

    /// <summary>
    /// Runs the duplicate-type check once each for Exclude, IncludeOnly and OptionalWaypoint
    /// filters, so duplicates are only sought within one filter type. Filters with any other
    /// FilterType keep their existing warning state.
    /// </summary>
    public void CheckPathFiltersTypeDuplicatesWarning()
    {
      List<ConfigurationComponentInfoModel> configurationComponents;

      lock (_pathFiltersLock)
      {
        configurationComponents = _pathFilters
          .Where(pf => !pf.IsInSearchMode && pf.FilterType == FindPathsFilterType.Exclude)
          .OfType<ConfigurationComponentInfoModel>().ToList();
      }

      ValidateTypeDuplicatesWarning
        (configurationComponents, Properties.Resources.Ffp_TypeIsUsedInMultipleExclusionsWarning);

      lock (_pathFiltersLock)
      {
        configurationComponents = _pathFilters
          .Where(pf => !pf.IsInSearchMode && pf.FilterType == FindPathsFilterType.IncludeOnly)
          .OfType<ConfigurationComponentInfoModel>().ToList();
      }

      ValidateTypeDuplicatesWarning
        (configurationComponents, Properties.Resources.Ffp_TypeIsUsedInMultipleInclusionsWarning);

      lock (_pathFiltersLock)
      {
        configurationComponents = _pathFilters
          .Where(pf => !pf.IsInSearchMode && pf.FilterType == FindPathsFilterType.OptionalWaypoint)
          .OfType<ConfigurationComponentInfoModel>().ToList();
      }

      ValidateTypeDuplicatesWarning
        (configurationComponents, Properties.Resources.Ffp_TypeIsUsedInMultipleOptionalWaypointsWarning);
    }

    /// <summary>
    /// Every listed item gets its warning state rewritten, cleared when nothing matches. A
    /// type-mode item warns if any other item shares its Type. An item not in type mode, tested by
    /// the predicate named instanceModePredicate, warns only if another type-mode item shares its
    /// Type. Example: two instance rows of one type give no warning; adding a type-mode row of that
    /// type warns all three.
    /// </summary>
    private void ValidateTypeDuplicatesWarning(List<ConfigurationComponentInfoModel> configurationComponents, string warningFormat)
    {
      foreach (var configurationComponent in configurationComponents)
      {
        Func<ConfigurationComponentInfoModel, bool> instanceModePredicate =
            (cc) => (cc != configurationComponent) && cc.IsInTypeMode && cc.Type == configurationComponent.Type;

        Func<ConfigurationComponentInfoModel, bool> mixedModePredicate =
            (cc) => (cc != configurationComponent) && cc.Type == configurationComponent.Type;

        bool hasWarning = false;
        string warningMessage = string.Empty;

        if (configurationComponent.IsInTypeMode)
        {
          hasWarning = configurationComponents.Count(mixedModePredicate) > 0;
        }
        else
        {
          hasWarning = configurationComponents.Count(instanceModePredicate) > 0;
        }

        // warningFormat is used as a composite format string, with the item's Type as its only
        // argument.
        if (hasWarning)
          warningMessage = string.Format(warningFormat, configurationComponent.Type);

        configurationComponent.SetWarningState(hasWarning, warningMessage);
      }
    }

    /// <summary>
    /// Runs on the calling thread with each list's lock in turn. Search rows are skipped.
    /// Instance-mode rows are validated as instances and type-mode rows against the supplied type
    /// names. Rows in neither mode keep their current state.
    /// </summary>
    public void ValidateConfiguration(List<string> entityTypes, List<string> relationshipTypes)
    {
      lock (_sourceEntitiesLock)
      {
        foreach (var entity in _sourceEntities.Where(ent => !ent.IsInSearchMode))
        {
          if (entity.IsInInstanceMode)
            entity.ValidateInstance();
          else if (entity.IsInTypeMode)
            entity.ValidateType(entityTypes);
        }
      }

      lock (_targetEntitiesLock)
      {
        foreach (var entity in _targetEntities.Where(ent => !ent.IsInSearchMode))
        {
          if (entity.IsInInstanceMode)
            entity.ValidateInstance();
          else if (entity.IsInTypeMode)
            entity.ValidateType(entityTypes);
        }
      }

      lock (_pathFiltersLock)
      {
        foreach (var pathFilter in _pathFilters.Where(pf => !pf.IsInSearchMode))
        {
          if (pathFilter.IsInInstanceMode)
            pathFilter.ValidateInstance();
          else if (pathFilter.IsInTypeMode)
          {
            // A type-mode path filter is checked against entity types only when its ItemType is
            // Entity; every other ItemType is checked against relationship types.
            if (pathFilter.ItemType == ConfigurationItemType.Entity)
              pathFilter.ValidateType(entityTypes);
            else
              pathFilter.ValidateType(relationshipTypes);
          }
        }
      }

      lock (_traversalDirectionsLock)
      {
        // Only type-mode traversal directions are validated, and always against relationship type
        // names.
        foreach (var td in _traversalDirections.Where(td => td.IsInTypeMode))
        {
          td.ValidateType(relationshipTypes);
        }
      }
    }

    /// <summary>
    /// Builds a fresh CIM object named by name from the current state. Each list is read under its
    /// own lock, and search rows never reach the output. It throws if the time settings hold
    /// negative durations or unsupported units.
    /// </summary>
    public CIMFilteredFindPathsConfiguration GetCIMFilteredFindPathsConfiguration(string name)
    {
      CIMFilteredFindPathsConfiguration cimFilteredFindPathsConfiguration = new CIMFilteredFindPathsConfiguration();
      cimFilteredFindPathsConfiguration.Name = name;

      List<CIMFilteredFindPathsEntity> originEntities = new List<CIMFilteredFindPathsEntity>();
      lock (_sourceEntitiesLock)
      {
        foreach (var originEntity in _sourceEntities.Where(ent => !ent.IsInSearchMode))
        {
          CIMFilteredFindPathsEntity cimEntity = new CIMFilteredFindPathsEntity();
          cimEntity.EntityTypeName = originEntity.Type;

          // ID is copied only for a non-empty string or any non-null non-string Id, so type-mode
          // rows reach the CIM object without an ID. The dynamic cast defers the conversion to the
          // ID property's type until run time.
          if (IsValidID(originEntity.Id))
            cimEntity.ID = (dynamic)originEntity.Id;

          // Each property filter contributes its OpenCypherClause, and the clauses are joined with
          // single spaces in the order GetPropertyFilters returns them.
          List<string> propertyFilters =
            originEntity.GetPropertyFilters().Select(pf => pf.OpenCypherClause).ToList();
          cimEntity.PropertyFilterPredicate = string.Join(" ", propertyFilters);

          originEntities.Add(cimEntity);
        }
      }
      cimFilteredFindPathsConfiguration.OriginEntities = originEntities.ToArray();

      List<CIMFilteredFindPathsEntity> destinationEntities = new List<CIMFilteredFindPathsEntity>();
      lock (_targetEntitiesLock)
      {
        foreach (var target in _targetEntities.Where(ent => !ent.IsInSearchMode))
        {
          CIMFilteredFindPathsEntity cimEntity = new CIMFilteredFindPathsEntity();
          cimEntity.EntityTypeName = target.Type;

          if (IsValidID(target.Id))
            cimEntity.ID = (dynamic)target.Id;

          List<string> propertyFilters =
            target.GetPropertyFilters().Select(pf => pf.OpenCypherClause).ToList();
          cimEntity.PropertyFilterPredicate = string.Join(" ", propertyFilters);

          destinationEntities.Add(cimEntity);
        }
      }
      cimFilteredFindPathsConfiguration.DestinationEntities = destinationEntities.ToArray();

      List<CIMFilteredFindPathsPathFilter> pathFilters = new List<CIMFilteredFindPathsPathFilter>();
      lock (_pathFiltersLock)
      {
        foreach (var pathFilter in _pathFilters.Where(pf => !pf.IsInSearchMode))
        {
          CIMFilteredFindPathsPathFilter cimPathFilter = new CIMFilteredFindPathsPathFilter();
          cimPathFilter.ItemType = pathFilter.ItemType;
          cimPathFilter.ItemTypeName = pathFilter.Type;
          // FilterType is converted to KGPathFilterType by numeric value, and
          // CreateFilteredFindPathsConfigurationAsync casts it back the same way.
          cimPathFilter.FilterType = (KGPathFilterType)pathFilter.FilterType;

          if (IsValidID(pathFilter.Id))
            cimPathFilter.ID = (dynamic)pathFilter.Id;

          List<string> propertyFilters =
            pathFilter.GetPropertyFilters().Select(pf => pf.OpenCypherClause).ToList();
          cimPathFilter.PropertyFilterPredicate = string.Join(" ", propertyFilters);

          pathFilters.Add(cimPathFilter);
        }
      }
      cimFilteredFindPathsConfiguration.PathFilters = pathFilters.ToArray();

      List<CIMKGTraversalDirection> traversalDirections = new List<CIMKGTraversalDirection>();
      lock(_traversalDirectionsLock)
      {
        // Every non-search direction is written, including those whose direction equals the
        // default; IsDefault plays no part in the export.
        foreach(var traversalDirection in _traversalDirections.Where(td => !td.IsInSearchMode))
        {
          CIMKGTraversalDirection cimTraversalDirection = new CIMKGTraversalDirection();
          cimTraversalDirection.RelationshipTypeName = traversalDirection.Type;
          cimTraversalDirection.TraversalDirectionType = (KGTraversalDirectionType)traversalDirection.TraversalDirectionType;

          traversalDirections.Add(cimTraversalDirection);
        }
      }
      cimFilteredFindPathsConfiguration.TraversalDirections = traversalDirections.ToArray();

      cimFilteredFindPathsConfiguration.RelationshipCostProperty = _relationshipCostProperty;
      cimFilteredFindPathsConfiguration.DefaultRelationshipCost = _defaultRelationshipCost;

      // These enum casts map by numeric value, so each UI enum must keep the same member values as
      // its CIM counterpart for a round trip to keep its meaning.
      cimFilteredFindPathsConfiguration.NegativeCostBehaviour = (KGNegativeCostBehaviour)_negativeCostConversion;
      cimFilteredFindPathsConfiguration.DefaultTraversalDirectionType = (KGTraversalDirectionType)_defaultTraversalDirection;
      cimFilteredFindPathsConfiguration.EntityUsage = (FilteredFindPathsEntityUsage)_entityUsage;
      cimFilteredFindPathsConfiguration.PathMode = (KGPathMode)_pathMode;
      // The uint lengths and count are cast to int without overflow checking, so a value above
      // int.MaxValue would arrive negative.
      cimFilteredFindPathsConfiguration.MinPathLength = (int)_minPathLength;
      cimFilteredFindPathsConfiguration.MaxPathLength = (int)_maxPathLength;
      cimFilteredFindPathsConfiguration.MinPathCost = _minPathCost;
      cimFilteredFindPathsConfiguration.MaxPathCost = _maxPathCost;
      cimFilteredFindPathsConfiguration.MaxCountPaths = (int)_maxCountPaths;
      cimFilteredFindPathsConfiguration.ClosedPathPolicy = (KGClosedPathPolicy)_closedPathPolicy;
      // Built last; it can throw on negative gap, overlap or minimum-duration values, in which
      // case no configuration is returned.
      cimFilteredFindPathsConfiguration.TimeFilter = GetCIMTimeFilter();

      return cimFilteredFindPathsConfiguration;
    }

    /// <summary>
    /// Each part is built by its own helper. The helpers for durations and consecutive-event limits
    /// throw on negative values, and the unit conversion throws on unsupported units, so an invalid
    /// setting stops the build rather than being written out.
    /// </summary>
    private CIMKGTimeFilter GetCIMTimeFilter()
    {
      return
        new CIMKGTimeFilter
        {
          Enabled = IsTimeFilterEnabled,
          KGPathTimeFlow = (KGPathTimeFlow)TimeFlow,
          TimeWindow = GetCIMTimeWindow(),
          EventsDefinitions = GetCIMEventsDefinitions(),
          DurativeEventsDurationConstraint = GetCIMDurativeEventsDurationConstraints(),
          EventErrorHandling = GetCIMEventErrorHandling(),
          ConsecutiveEventsRestrictions = GetCIMConsecutiveEventsRestrictions()
        };
    }

    /// <summary>
    /// A missing filter resets every time setting to its default through the same helpers, each of
    /// which also accepts null. All assignments go through public setters and so set HasChanges,
    /// which is why the loader clears it afterwards.
    /// </summary>
    private void UseCIMTimeFilter(CIMKGTimeFilter filter)
    {
      if (filter == null)
      {
        IsTimeFilterEnabled = cIsTimeFilterEnabled;
        TimeFlow = c_defaultTimeFlow;
        UseCIMTimeWindow(null);
        UseCIMEventsDefinitions(null);
        UseCIMDurativeEventsDurationConstraints(null);
        UseCIMEventErrorHandling(null);
        UseCIMConsecutiveEventsRestrictions(null);
        return;
      }
      IsTimeFilterEnabled = filter.Enabled;
      TimeFlow = (TimeFlowType)filter.KGPathTimeFlow;
      UseCIMTimeWindow(filter.TimeWindow);
      UseCIMEventsDefinitions(filter.EventsDefinitions);
      UseCIMDurativeEventsDurationConstraints(filter.DurativeEventsDurationConstraint);
      UseCIMEventErrorHandling(filter.EventErrorHandling);
      UseCIMConsecutiveEventsRestrictions(filter.ConsecutiveEventsRestrictions);
    }

    /// <summary>
    /// Both limits are checked whether or not their restriction is enabled, so a disabled limit
    /// with a negative value still throws.
    /// </summary>
    private CIMKGConsecutiveEventsRestrictions GetCIMConsecutiveEventsRestrictions()
    {
      if(MaxGap < 0.0d)
        throw new Exception("Negative max gap is not allowed");

      if(MaxOverlap < 0.0d)
        throw new Exception("Negative max overlap is not allowed");

      return new CIMKGConsecutiveEventsRestrictions
        {
          RestrictMaxGap = IsGapRestricted,
          RestrictMaxOverlap = IsOverlapRestricted,
          MaxGap = MaxGap,
          MaxOverlap = MaxOverlap,
          MaxGapUnit = ToEsriTimeUnits(MaxGapDurationType),
          MaxOverlapUnit = ToEsriTimeUnits(MaxOverlapDurationType)
      };
    }

    /// <summary>
    /// A missing restrictions part restores both flags to false, both limits to 0 and both units to
    /// seconds. Units read from CIM go through FromEsriTimeUnits, which throws on anything but the
    /// five supported units.
    /// </summary>
    private void UseCIMConsecutiveEventsRestrictions(CIMKGConsecutiveEventsRestrictions restrictions)
    {
      if (restrictions == null)
      {
        IsGapRestricted = c_defaultIsGapRestricted;
        IsOverlapRestricted = c_defaultIsOverlapRestricted;
        MaxGap = c_defaultMaxGapDuration;
        MaxOverlap = c_defaultMaxOverlapDuration;
        MaxGapDurationType = c_defaultDurationUnit;
        MaxOverlapDurationType = c_defaultDurationUnit;
        return;
      }

      IsGapRestricted = restrictions.RestrictMaxGap;
      IsOverlapRestricted = restrictions.RestrictMaxOverlap;
      MaxGap = restrictions.MaxGap;
      MaxOverlap = restrictions.MaxOverlap;
      MaxGapDurationType = FromEsriTimeUnits(restrictions.MaxGapUnit);
      MaxOverlapDurationType = FromEsriTimeUnits(restrictions.MaxOverlapUnit);
    }

    /// <summary>
    /// All three policies are converted to their CIM enums by numeric value.
    /// </summary>
    private CIMKGEventErrorHandling GetCIMEventErrorHandling()
    {
      return new CIMKGEventErrorHandling
        {
          KGEventMissingAllTimesBehaviour = (KGEventMissingAllTimesBehaviour)NoTimeErrorHandling,
          KGDurativeEventMissingOneTimeBehaviour = (KGDurativeEventMissingOneTimeBehaviour)OneMissingTimeErrorHandling,
          KGDurativeEventSwappedTimesBehaviour = (KGDurativeEventSwappedTimesBehaviour)StartAfterEndTimeErrorHandling
        };
    }

    /// <summary>
    /// With no CIM part, all three policies fall back to Error, matching the field defaults.
    /// </summary>
    private void UseCIMEventErrorHandling(CIMKGEventErrorHandling handling)
    {
      if(handling == null)
      {
        NoTimeErrorHandling = TimeEventNoTimeErrorHandlingType.Error;
        OneMissingTimeErrorHandling = TimeEventOneMissingTimeErrorHandlingType.Error;
        StartAfterEndTimeErrorHandling = TimeEventStartAfterEndTimeErrorHandlingType.Error;
        return;
      }
      NoTimeErrorHandling = (TimeEventNoTimeErrorHandlingType)handling.KGEventMissingAllTimesBehaviour;
      OneMissingTimeErrorHandling = (TimeEventOneMissingTimeErrorHandlingType)handling.KGDurativeEventMissingOneTimeBehaviour;
      StartAfterEndTimeErrorHandling = (TimeEventStartAfterEndTimeErrorHandlingType)handling.KGDurativeEventSwappedTimesBehaviour;
    }

    /// <summary>
    /// Covers five units, Seconds through Weeks; any other TimeEventDurationType value throws
    /// ArgumentException.
    /// </summary>
    private static esriTimeUnits ToEsriTimeUnits(TimeEventDurationType t)
    {
      switch(t)
      {
        case TimeEventDurationType.Seconds:
          return esriTimeUnits.esriTimeUnitsSeconds;
        case TimeEventDurationType.Minutes:
          return esriTimeUnits.esriTimeUnitsMinutes;
        case TimeEventDurationType.Hours:
          return esriTimeUnits.esriTimeUnitsHours;
        case TimeEventDurationType.Days:
          return esriTimeUnits.esriTimeUnitsDays;
        case TimeEventDurationType.Weeks:
          return esriTimeUnits.esriTimeUnitsWeeks;
        default:
          throw new ArgumentException("Unhandled TimeEventDurationType value");
      }
    }

    /// <summary>
    /// Inverse of ToEsriTimeUnits for the same five units; every other esriTimeUnits value throws
    /// ArgumentException.
    /// </summary>
    private static TimeEventDurationType FromEsriTimeUnits(esriTimeUnits t)
    {
      switch (t)
      {
        case esriTimeUnits.esriTimeUnitsSeconds:
          return TimeEventDurationType.Seconds;
        case esriTimeUnits.esriTimeUnitsMinutes:
          return TimeEventDurationType.Minutes;
        case esriTimeUnits.esriTimeUnitsHours:
          return TimeEventDurationType.Hours;
        case esriTimeUnits.esriTimeUnitsDays:
          return TimeEventDurationType.Days;
        case esriTimeUnits.esriTimeUnitsWeeks:
          return TimeEventDurationType.Weeks;
        default:
          throw new ArgumentException("Ambiguous esriTimeUnits values for durations are not supported");
      }
    }

    /// <summary>
    /// MinDuration must be zero or more. The maximum is clamped at 0 and flagged by UseMaxDuration.
    /// Example: MaxEventDuration -1 gives MaxDuration 0 and UseMaxDuration false; 5 gives 5 and
    /// true.
    /// </summary>
    private CIMKGDurativeEventsDurationConstraint GetCIMDurativeEventsDurationConstraints()
    {
      if(MinEventDuration < 0.0)
        throw new ArgumentException("Min Event Duration must be >= 0");

      return
        new CIMKGDurativeEventsDurationConstraint
        {
          TimeUnit = ToEsriTimeUnits(EventDurationDurationType),
          MinDuration = MinEventDuration,
          MaxDuration = Math.Max(MaxEventDuration, 0.0),
          UseMaxDuration = MaxEventDuration >= 0.0
        };
    }

    /// <summary>
    /// With no CIM constraint, duration settings return to seconds, minimum 0 and no maximum (-1).
    /// Otherwise a disabled maximum is read back as -1 whatever MaxDuration holds.
    /// </summary>
    private void UseCIMDurativeEventsDurationConstraints(CIMKGDurativeEventsDurationConstraint constraints)
    {
      if(constraints == null)
      {
        EventDurationDurationType = TimeEventDurationType.Seconds;
        MinEventDuration = 0.0;
        MaxEventDuration = -1;
        return;
      }
      EventDurationDurationType = FromEsriTimeUnits(constraints.TimeUnit);
      MinEventDuration = constraints.MinDuration;
      MaxEventDuration = constraints.UseMaxDuration ? constraints.MaxDuration : -1;
    }

    /// <summary>
    /// Each non-search time event becomes one definition holding its type name and its start and
    /// end property names, read under the time events lock.
    /// </summary>
    private CIMKGEventsDefinitions GetCIMEventsDefinitions()
    {
      var defs = new CIMKGEventsDefinitions();
      var eventDefinitions = new List<CIMKGEventDefinition>();

      lock (_timeEventsLock)
      {
        foreach (var timeEvent in _timeEvents.Where(e => !e.IsInSearchMode))
        {
          eventDefinitions.Add(new CIMKGEventDefinition { NamedType = timeEvent.Type, StartProperty = timeEvent.StartTimePropertyName, EndProperty = timeEvent.EndTimePropertyName });
        }
      }

      defs.EventDefinitions = eventDefinitions.ToArray();

      return defs;
    }

    /// <summary>
    /// The existing events are cleared even when defs is null, so a missing definitions part leaves
    /// an empty list. Each definition becomes a new TimeEventInfoModel added through AddTimeEvent,
    /// which runs on the UI thread.
    /// </summary>
    private void UseCIMEventsDefinitions(CIMKGEventsDefinitions defs)
    {
      ClearTimeEvents();

      if (defs != null)
      {
        foreach (var timeEvent in Utilities.Safe(defs.EventDefinitions))
        {
          AddTimeEvent(new TimeEventInfoModel
          {
            Type = timeEvent.NamedType,
            StartTimePropertyName = timeEvent.StartProperty,
            EndTimePropertyName = timeEvent.EndProperty
          });
        }
      }
    }

    /// <summary>
    /// The sign of the offset is carried by HoursOffset, and the minutes are stored as a magnitude
    /// when the hours are negative. Example: -05:30 gives HoursOffset -5 and MinutesOffset 30.
    /// -00:30 has zero hours, so it stores MinutesOffset -30. Timestamp is the clock time, not UTC.
    /// </summary>
    private static TimestampOffset MkTimestampOffset(DateTimeOffset dto)
    {
      TimestampOffset to =
        new TimestampOffset
        {
          Timestamp = dto.DateTime,
          HoursOffset = (short)dto.Offset.Hours,
          MinutesOffset = (short)(dto.Offset.Hours < 0 ? -dto.Offset.Minutes : dto.Offset.Minutes)
        };

      return to;
    }

    /// <summary>
    /// Reverses MkTimestampOffset. Example: HoursOffset -5 and MinutesOffset 30 give minutes -30
    /// and an offset of -05:30; HoursOffset 0 and MinutesOffset -30 give -00:30. A null input
    /// yields null, meaning no bound.
    /// </summary>
    private static DateTimeOffset? FromTimestampOffset(TimestampOffset to)
    {
      if (to == null)
        return null;

      int minutes = to.HoursOffset < 0 ? -to.MinutesOffset : to.MinutesOffset;
      return new DateTimeOffset(to.Timestamp, new TimeSpan(to.HoursOffset, minutes, 0));
    }

    /// <summary>
    /// An unset minimum or maximum date leaves the matching bound of the new window unset.
    /// </summary>
    private CIMKGTimeWindow GetCIMTimeWindow()
    {
      CIMKGTimeWindow tMin =
        new CIMKGTimeWindow();

      if (TimeWindowMinDate.HasValue)
        tMin.MinTime = MkTimestampOffset(TimeWindowMinDate.Value);

      if (TimeWindowMaxDate.HasValue)
        tMin.MaxTime = MkTimestampOffset(TimeWindowMaxDate.Value);

      return tMin;
    }

    /// <summary>
    /// A missing window clears both dates. Otherwise each bound converts separately, so a window
    /// with only one side gives one null date.
    /// </summary>
    private void UseCIMTimeWindow(CIMKGTimeWindow window)
    {
      if(window == null)
      {
        TimeWindowMinDate = null;
        TimeWindowMaxDate = null;
        return;
      }
      TimeWindowMinDate = FromTimestampOffset(window.MinTime);
      TimeWindowMaxDate = FromTimestampOffset(window.MaxTime);
    }

    /// <summary>
    /// Method used to create a FilteredFindPathsConfiguration instance from cim object.
    /// </summary>
    public static async Task<FilteredFindPathsConfiguration>
      CreateFilteredFindPathsConfigurationAsync(string serviceURI,
                                                CIMWorkspaceConnection workspaceConnection,
                                                List<string> entityTypes,
                                                List<string> relationshipTypes,
                                                CIMFilteredFindPathsConfiguration cimFilteredFindPathsConfiguration)
    {
      // Builds a new instance and fills it from the CIM object. Each origin, destination and path
      // filter becomes a model in instance mode when it has an ID, and in type mode otherwise.
      // Each model is validated and has its property info loaded before it is added. Traversal
      // directions are added next, then the scalar and time settings.
      FilteredFindPathsConfiguration filteredFindPathsConfiguration =
        new FilteredFindPathsConfiguration(serviceURI);

      if (cimFilteredFindPathsConfiguration.OriginEntities != null)
      {
        foreach (var originEntity in cimFilteredFindPathsConfiguration.OriginEntities)
        {
          FilteredFindPaths.EntityInfoModel se = new FilteredFindPaths.EntityInfoModel(workspaceConnection);
          se.IsSourceEntity = true;
          se.Type = originEntity.EntityTypeName;
          se.Id = originEntity.ID;
          se.RestorePropertyFilters(originEntity.PropertyFilterPredicate);

          // A valid ID fixes the row to a single instance, so its type and name are locked.
          // Without one, the row describes a whole type and is checked against entityTypes.
          if (IsValidID(se.Id))
          {
            se.IsInSearchMode = false;
            se.IsInTypeMode = false;
            se.IsTypeEditable = false;
            se.IsNameEditable = false;
            se.IsInInstanceMode = true;

            se.ValidateInstance();
          }
          else
          {
            se.IsInSearchMode = false;
            se.IsInTypeMode = true;
            se.IsTypeEditable = true;
            se.IsNameEditable = true;
            se.IsInInstanceMode = false;

            se.ValidateType(entityTypes);
          }

          // Awaited before the add, so rows enter the list one by one in CIM order, each with its
          // property info already loaded.
          await se.UpdatePropertyInfosAsync(true);

          // IsInSearchMode is false, and a fresh instance has no search row, so each origin is
          // appended in CIM order and marks the configuration changed.
          filteredFindPathsConfiguration.AddSourceEntity(se);
        }
      }

      if (cimFilteredFindPathsConfiguration.DestinationEntities != null)
      {
        foreach (var destinationEntity in cimFilteredFindPathsConfiguration.DestinationEntities)
        {
          FilteredFindPaths.EntityInfoModel de = new FilteredFindPaths.EntityInfoModel(workspaceConnection);
          de.IsSourceEntity = false;
          de.Type = destinationEntity.EntityTypeName;
          de.Id = destinationEntity.ID;
          de.RestorePropertyFilters(destinationEntity.PropertyFilterPredicate);

          if (IsValidID(de.Id))
          {
            de.IsInSearchMode = false;
            de.IsInTypeMode = false;
            de.IsTypeEditable = false;
            de.IsNameEditable = false;
            de.IsInInstanceMode = true;

            de.ValidateInstance();
          }
          else
          {
            de.IsInSearchMode = false;
            de.IsInTypeMode = true;
            de.IsTypeEditable = true;
            de.IsNameEditable = true;
            de.IsInInstanceMode = false;

            de.ValidateType(entityTypes);
          }

          await de.UpdatePropertyInfosAsync(true);

          filteredFindPathsConfiguration.AddTargetEntity(de);
        }
      }

      if (cimFilteredFindPathsConfiguration.PathFilters != null)
      {
        foreach (var cimPathFilter in cimFilteredFindPathsConfiguration.PathFilters)
        {
          PathFilterInfoModel pf = new PathFilterInfoModel(workspaceConnection);
          pf.ItemType = cimPathFilter.ItemType;
          pf.Type = cimPathFilter.ItemTypeName;
          pf.FilterType = (FindPathsFilterType)cimPathFilter.FilterType;
          pf.Id = cimPathFilter.ID;
          pf.RestorePropertyFilters(cimPathFilter.PropertyFilterPredicate);

          if (IsValidID(pf.Id))
          {
            pf.IsInSearchMode = false;
            pf.IsInTypeMode = false;
            pf.IsTypeEditable = false;
            pf.IsNameEditable = false;
            pf.IsInInstanceMode = true;

            pf.ValidateInstance();
          }
          else
          {
            pf.IsInSearchMode = false;
            pf.IsInTypeMode = true;
            pf.IsTypeEditable = true;
            pf.IsNameEditable = true;
            pf.IsInInstanceMode = false;

            // Type-mode path filters are checked against entity or relationship types according to
            // ItemType, as in ValidateConfiguration.
            if (pf.ItemType == ConfigurationItemType.Entity)
              pf.ValidateType(entityTypes);
            else
              pf.ValidateType(relationshipTypes);
          }

          await pf.UpdatePropertyInfosAsync(true);

          filteredFindPathsConfiguration.AddPathFilter(pf);
        }
      }

      if (cimFilteredFindPathsConfiguration.TraversalDirections != null)
      {
        foreach (var cimTraversalDirection in cimFilteredFindPathsConfiguration.TraversalDirections)
        {
          // Traversal directions are always restored in type mode and validated against
          // relationship types; the CIM object carries no instance ID for them.
          TraversalDirectionInfoModel td = new TraversalDirectionInfoModel();
          td.Type = cimTraversalDirection.RelationshipTypeName;
          td.TraversalDirectionType = (TraversalDirectionType)cimTraversalDirection.TraversalDirectionType;
          td.IsInSearchMode = false;
          td.IsInTypeMode = true;
          td.IsTypeEditable = true;
          td.ValidateType(relationshipTypes);

          filteredFindPathsConfiguration.AddTraversalDirection(td);
        }
      }

      // Assigned after the traversal directions are added, because this setter recomputes
      // IsDefault over the list; set earlier, it would find the list empty.
      filteredFindPathsConfiguration.DefaultTraversalDirection =
        (TraversalDirectionType)cimFilteredFindPathsConfiguration.DefaultTraversalDirectionType;

      filteredFindPathsConfiguration.RelationshipCostProperty =
        cimFilteredFindPathsConfiguration.RelationshipCostProperty;

      filteredFindPathsConfiguration.DefaultRelationshipCost =
        cimFilteredFindPathsConfiguration.DefaultRelationshipCost;

      filteredFindPathsConfiguration.NegativeCostConversion =
        (NegativeCostConversion)cimFilteredFindPathsConfiguration.NegativeCostBehaviour;

      filteredFindPathsConfiguration.EntityUsage =
        (EntityUsageType)cimFilteredFindPathsConfiguration.EntityUsage;

      filteredFindPathsConfiguration.PathMode =
        (PathMode)cimFilteredFindPathsConfiguration.PathMode;

      // The int-to-uint casts are unchecked, so a negative CIM value would become a very large
      // uint; for example, -1 becomes 4294967295.
      filteredFindPathsConfiguration.MinPathLength =
        (uint)cimFilteredFindPathsConfiguration.MinPathLength;

      filteredFindPathsConfiguration.MaxPathLength =
        (uint)cimFilteredFindPathsConfiguration.MaxPathLength;

      filteredFindPathsConfiguration.MinPathCost =
        cimFilteredFindPathsConfiguration.MinPathCost;

      filteredFindPathsConfiguration.MaxPathCost =
        cimFilteredFindPathsConfiguration.MaxPathCost;

      filteredFindPathsConfiguration.MaxCountPaths =
        (uint)cimFilteredFindPathsConfiguration.MaxCountPaths;

      filteredFindPathsConfiguration.ClosedPathPolicy =
        (ClosedPathPolicy)cimFilteredFindPathsConfiguration.ClosedPathPolicy;

      // Loads the time filter through the same helpers used for resets, so a missing filter yields
      // the defaults.
      filteredFindPathsConfiguration.UseCIMTimeFilter(cimFilteredFindPathsConfiguration.TimeFilter);

      // Must come last: every setter and add above set HasChanges to true, and a freshly loaded
      // configuration has to start unchanged.
      filteredFindPathsConfiguration.HasChanges = false;

      return filteredFindPathsConfiguration;
    }

    /// <summary>
    /// A string ID counts only when it is non-empty; any other type counts when non-null. Examples:
    /// null and an empty string are invalid, while "abc" and a boxed 42 are valid.
    /// </summary>
    private static bool IsValidID(object ID)
    {
      string s = ID as string;
      if (s != null)
        return !string.IsNullOrEmpty(s);

      return ID != null;
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Recomputes IsDefault for every traversal direction without touching the search row's
    /// direction.
    /// </summary>
    public void UpdateDefaultTraversalDirections()
    {
      UpdateDefaultTraversalDirection(false);
    }

    /// <summary>
    /// Finishes any row the user is still adding or editing in the view, so that a following
    /// Refresh is allowed.
    /// </summary>
    private void CheckPendingEdits(ListCollectionView view)
    {
      if (view.IsAddingNew)
        view.CommitNew();

      if (view.IsEditingItem)
        view.CommitEdit();
    }

    /// <summary>
    /// Runs on the calling thread under the traversal lock. With setSearchRow, the search row first
    /// takes the default direction, so it counts as default too. Each item's IsDefault then becomes
    /// whether its direction equals the default; for example, with default Any, rows set to Forward
    /// and Any get false and true.
    /// </summary>
    private void UpdateDefaultTraversalDirection(bool setSearchRow)
    {
      lock (_traversalDirectionsLock)
      {
        if (setSearchRow)
        {
          TraversalDirectionInfoModel td = _traversalDirections.FirstOrDefault(t => t.IsInSearchMode);
          if (td != null)
            td.TraversalDirectionType = _defaultTraversalDirection;
        }

        Utilities.ForEach(_traversalDirections, (td) => { td.IsDefault = td.TraversalDirectionType == _defaultTraversalDirection; });
      }
    }

    #endregion Private Methods
  }
}
