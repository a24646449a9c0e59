/*
 * Holds the bindable state of the filtered find paths dock pane. Each setter stores into a backing
 * field and raises a change notification by name so bound controls refresh. Several setters also
 * write the chosen value into the current configuration, then re-check whether the find paths
 * command can run and recompute the statistics texts. Assigning CurrentConfiguration spreads every
 * stored setting into the pane's own properties and then puts back the configuration's HasChanges
 * flag, so loading values does not count as an edit. Choosing a configuration entry first saves
 * any unsaved changes of the active configuration and then activates the new one. For date-typed
 * property filters, NewPropertyValue, CurrentDateValue, CurrentOffsetValue and DateValueHelper are
 * kept in step with one another.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.KnowledgeGraph;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal partial class FilteredFindPathsPaneViewModel : DockPane, IKnowledgeGraphQueryCallback
  {
    #region properties

    /// <summary>
    /// Exposes the backing collection instance itself, so bindings see additions and removals
    /// through the collection's own change events rather than through a property notification.
    /// </summary>
    public ObservableCollection<PropertyFilterInfoModel> SelectedPropertyFilters => _selectedPropertyFilters;

    /// <summary>
    /// Text of the warning shown after running the command; setting it does not make it visible,
    /// which is controlled separately by ShowCommandExecutionWarningMessage.
    /// </summary>
    public string CommandExecutionWarningMessage
    {
      get
      {
        return _commandExecutionWarningMessage;
      }
      set
      {
        _commandExecutionWarningMessage = value;
        // The string passed here must match the property name exactly; a rename that misses it
        // leaves the binding without updates and raises no error.
        NotifyPropertyChanged("CommandExecutionWarningMessage");
      }
    }

    /// <summary>
    /// Error text for configuration problems, paired with ShowConfigurationErrorMessage for
    /// visibility.
    /// </summary>
    public string ConfigurationErrorMessage
    {
      get
      {
        return _configurationErrorMessage;
      }
      set
      {
        _configurationErrorMessage = value;
        NotifyPropertyChanged("ConfigurationErrorMessage");
      }
    }

    public bool ShowCommandExecutionWarningMessage
    {
      get
      {
        return _showCommandExecutionWarningMessage;
      }
      set
      {
        _showCommandExecutionWarningMessage = value;
        NotifyPropertyChanged("ShowCommandExecutionWarningMessage");
      }
    }

    public bool ShowConfigurationErrorMessage
    {
      get
      {
        return _showConfigurationErrorMessage;
      }
      set
      {
        _showConfigurationErrorMessage = value;
        NotifyPropertyChanged("ShowConfigurationErrorMessage");
      }
    }

    public bool ShowConfigurationWarningMessage
    {
      get
      {
        return _showConfigurationWarningMessage;
      }
      set
      {
        _showConfigurationWarningMessage = value;
        NotifyPropertyChanged("ShowConfigurationWarningMessage");
      }
    }

    /// <summary>
    /// Setting a configuration loads every stored setting into the pane's properties so the
    /// controls show it.
    /// </summary>
    public FilteredFindPathsConfiguration CurrentConfiguration
    {
      get
      {
        return _currentConfiguration;
      }
      set
      {
        // The field is assigned and the notification raised before the null check, so assigning
        // null clears the reference but leaves every derived pane value (path limits, time window,
        // cost property, mode) as it was.
        _currentConfiguration = value;
        NotifyPropertyChanged("CurrentConfiguration");
        if (_currentConfiguration != null)
        {
          // Snapshot taken before any of the assignments below and put back at the end, so
          // whatever those assignments write back into the configuration leaves its HasChanges as
          // it was before the load.
          bool previousHasChanges = _currentConfiguration.HasChanges;

          // Each helper gets a type selector for which side of the range the stored value belongs
          // to, so one helper serves both the minimum and the maximum.
          SetCurrentPathLength(PathLengthType.Minimum, _currentConfiguration.MinPathLength);
          SetCurrentPathLength(PathLengthType.Maximum, _currentConfiguration.MaxPathLength);

          SetCurrentPathCost(PathCostType.Minimum, _currentConfiguration.MinPathCost);
          SetCurrentPathCost(PathCostType.Maximum, _currentConfiguration.MaxPathCost);

          SetCurrentEventDuration(EventDurationParameterType.Minimum, _currentConfiguration.MinEventDuration);
          SetCurrentEventDuration(EventDurationParameterType.Maximum, _currentConfiguration.MaxEventDuration);

          // Overlap and gap share one helper, told apart by the sequencing parameter type.
          SetCurrentOverlapGapDuration(EventSequencingParameterType.MaxOverlap, _currentConfiguration.MaxOverlap);
          SetCurrentOverlapGapDuration(EventSequencingParameterType.MaxGap, _currentConfiguration.MaxGap);

          // A stored bound is split into the clock reading and its offset for two separate picker
          // properties; DateTimeOffset.DateTime keeps the clock reading unconverted, so an offset
          // of +02:00 ends up only in TimeWindowMinDateOffset as a two-hour TimeSpan.
          if (_currentConfiguration.TimeWindowMinDate is DateTimeOffset minTimeWindow)
          {
            TimeWindowMinDate = minTimeWindow.DateTime;
            TimeWindowMinDateOffset = minTimeWindow.Offset;
          }
          else
          {
            // No stored bound clears both halves so a previous configuration's value does not stay
            // in the picker.
            TimeWindowMinDate = null;
            TimeWindowMinDateOffset = null;
          }

          // Same split as the minimum bound, applied to the upper end of the time window.
          if (_currentConfiguration.TimeWindowMaxDate is DateTimeOffset maxTimeWindow)
          {
            TimeWindowMaxDate = maxTimeWindow.DateTime;
            TimeWindowMaxDateOffset = maxTimeWindow.Offset;
          }
          else
          {
            TimeWindowMaxDate = null;
            TimeWindowMaxDateOffset = null;
          }

          IsTimeFilterEnabled = _currentConfiguration.IsTimeFilterEnabled;
          CurrentClosedPathPolicy = _currentConfiguration.ClosedPathPolicy;

          // With a named cost property, the available list is refreshed around that name and the
          // matching entry is then looked up by name; if no entry has that name, FirstOrDefault
          // yields null and the current cost property becomes null.
          if (!string.IsNullOrEmpty(_currentConfiguration.RelationshipCostProperty))
          {
            string currentCostPropertyName = _currentConfiguration.RelationshipCostProperty;
            RefreshAvailableRelationshipCostProperties(currentCostPropertyName);

            CentralityPropertyInfo currentCostProperty;
            // The available cost properties list is read only under _costPropertiesSync, the same
            // lock used for it elsewhere in this class.
            lock (_costPropertiesSync)
            {
              currentCostProperty = _availableRelationshipCostProperties.FirstOrDefault(cp => cp.Name == currentCostPropertyName);
            }
            CurrentRelationshipCostProperty = currentCostProperty;
          }
          else
          {
            // Without a cost property, the entry whose Name equals the "no property" caption
            // resource is selected, so the list must contain such a placeholder entry or the
            // current cost property ends up null.
            RefreshAvailableRelationshipCostProperties(string.Empty);

            CentralityPropertyInfo noCostProperty;
            lock (_costPropertiesSync)
            {
              noCostProperty = _availableRelationshipCostProperties.FirstOrDefault(cp => cp.Name == Properties.Resources.Ffp_NoPropertySelectionCaption);
            }
            CurrentRelationshipCostProperty = noCostProperty;
          }

          // Path mode is applied after the cost property is set.
          CurrentPathMode = _currentConfiguration.PathMode;

          // Raised once CurrentPathMode is set so that bindings reading these mode properties
          // re-read them against the new mode.
          NotifyPropertyChanged("IsInShortestMode");
          NotifyPropertyChanged("IsInAllMode");
          NotifyPropertyChanged("IsInLeastCostMode");

          // Puts back the flag captured before the loads above.
          _currentConfiguration.HasChanges = previousHasChanges;

          // Prepare the sub-menus for the Time Events and Time Window
          PrepareInitializeTimeMenus();
        }
      }
    }

    /// <summary>
    /// Handler given to the view for dropping items onto the pane.
    /// </summary>
    public FilteredFindPathsDropHandler DropHandler => _dropHandler;

    public CIMWorkspaceConnection WorkspaceConnection => _workspaceConnection;

    public ObservableCollection<RunMenuItemInfoModel> RunMenuItems => _runMenuItems;

    public ObservableCollection<RunMenuItemInfoModel> PreviewAddToMenuItems => _previewAddToMenuItems;

    public ObservableCollection<RunMenuItemInfoModel> PreviewApplyToMenuItems => _previewApplyToMenuItems;

    public ObservableCollection<RunMenuItemInfoModel> InitializeTimeEventsMenuItems => _initializeTimeEventsMenuItems;

    public ObservableCollection<RunMenuItemInfoModel> InitializeTimeWindowMenuItems => _initializeTimeWindowMenuItems;

    public ObservableCollection<InvestigationSearchScope> SupportedSearchScopes => _supportedSearchScopes;

    /// <summary>
    /// Search scope used when looking up items to add.
    /// </summary>
    public InvestigationSearchScope CurrentSearchScope
    {
      get
      {
        return _currentSearchScope;
      }
      set
      {
        _currentSearchScope = value;
        NotifyPropertyChanged("CurrentSearchScope");

        // When the search manager does not yet exist, the value is only kept in the field and is
        // not pushed anywhere.
        if (_itemSearchManager != null)
        {
          _itemSearchManager.SearchScope = _currentSearchScope;
        }
      }
    }

    /// <summary>
    /// Summary texts for the source, target, path filter and traversal direction sections, each set
    /// from outside and only stored and announced here.
    /// </summary>
    public string SourceEntitiesStatisticsText
    {
      get
      {
        return _sourceEntitiesStatisticsText;
      }
      set
      {
        _sourceEntitiesStatisticsText = value;
        NotifyPropertyChanged("SourceEntitiesStatisticsText");
      }
    }

    public string TargetEntitiesStatisticsText
    {
      get
      {
        return _targetEntitiesStatisticsText;
      }
      set
      {
        _targetEntitiesStatisticsText = value;
        NotifyPropertyChanged("TargetEntitiesStatisticsText");
      }
    }

    public string PathFiltersStatisticsText
    {
      get
      {
        return _pathFiltersStatisticsText;
      }
      set
      {
        _pathFiltersStatisticsText = value;
        NotifyPropertyChanged("PathFiltersStatisticsText");
      }
    }

    public string TraversalDirectionsStatisticsText
    {
      get
      {
        return _traversalDirectionsStatisticsText;
      }
      set
      {
        _traversalDirectionsStatisticsText = value;
        NotifyPropertyChanged("TraversalDirectionsStatisticsText");
      }
    }

    /// <summary>
    /// Each section has an error summary and usually a warning summary; the text and its Show flag
    /// below are independent, so setting a summary does not show or hide it.
    /// </summary>
    public string SourceEntitiesErrorsSummary
    {
      get
      {
        return _sourceEntitiesErrorsSummary;
      }
      set
      {
        _sourceEntitiesErrorsSummary = value;
        NotifyPropertyChanged("SourceEntitiesErrorsSummary");
      }
    }

    public string SourceEntitiesWarningsSummary
    {
      get
      {
        return _sourceEntitiesWarningsSummary;
      }
      set
      {
        _sourceEntitiesWarningsSummary = value;
        NotifyPropertyChanged("SourceEntitiesWarningsSummary");
      }
    }

    public string TargetEntitiesErrorsSummary
    {
      get
      {
        return _targetEntitiesErrorsSummary;
      }
      set
      {
        _targetEntitiesErrorsSummary = value;
        NotifyPropertyChanged("TargetEntitiesErrorsSummary");
      }
    }

    public string TargetEntitiesWarningsSummary
    {
      get
      {
        return _targetEntitiesWarningsSummary;
      }
      set
      {
        _targetEntitiesWarningsSummary = value;
        NotifyPropertyChanged("TargetEntitiesWarningsSummary");
      }
    }

    public string PathFiltersErrorsSummary
    {
      get
      {
        return _pathFiltersErrorsSummary;
      }
      set
      {
        _pathFiltersErrorsSummary = value;
        NotifyPropertyChanged("PathFiltersErrorsSummary");
      }
    }

    public string PathFiltersWarningsSummary
    {
      get
      {
        return _pathFiltersWarningsSummary;
      }
      set
      {
        _pathFiltersWarningsSummary = value;
        NotifyPropertyChanged("PathFiltersWarningsSummary");
      }
    }

    public string TraversalDirectionsErrorsSummary
    {
      get
      {
        return _traversalDirectionsErrorsSummary;
      }
      set
      {
        _traversalDirectionsErrorsSummary = value;
        NotifyPropertyChanged("TraversalDirectionsErrorsSummary");
      }
    }

    public string RelationshipCostErrorsSummary
    {
      get
      {
        return _relationshipCostErrorsSummary;
      }
      set
      {
        _relationshipCostErrorsSummary = value;
        NotifyPropertyChanged("RelationshipCostErrorsSummary");
      }
    }

    public string RelationshipCostWarningsSummary
    {
      get
      {
        return _relationshipCostWarningsSummary;
      }
      set
      {
        _relationshipCostWarningsSummary = value;
        NotifyPropertyChanged("RelationshipCostWarningsSummary");
      }
    }

    public string SettingsErrorsSummary
    {
      get
      {
        return _settingsErrorsSummary;
      }
      set
      {
        _settingsErrorsSummary = value;
        NotifyPropertyChanged("SettingsErrorsSummary");
      }
    }

    public string SettingsWarningsSummary
    {
      get
      {
        return _settingsWarningsSummary;
      }
      set
      {
        _settingsWarningsSummary = value;
        NotifyPropertyChanged("SettingsWarningsSummary");
      }
    }

    public string TimeWindowErrorsSummary
    {
      get
      {
        return _timeWindowErrorsSummary;
      }
      set
      {
        _timeWindowErrorsSummary = value;
        NotifyPropertyChanged("TimeWindowErrorsSummary");
      }
    }

    public string TimeEventErrorsSummary
    {
      get
      {
        return _timeEventErrorsSummary;
      }
      set
      {
        _timeEventErrorsSummary = value;
        NotifyPropertyChanged("TimeEventErrorsSummary");
      }
    }

    public string TimeEventWarningsSummary
    {
      get
      {
        return _timeEventWarningsSummary;
      }
      set
      {
        _timeEventWarningsSummary = value;
        NotifyPropertyChanged("TimeEventWarningsSummary");
      }
    }

    /// <summary>
    /// Visibility flags for the per-section error and warning summaries above; each is a plain
    /// stored value with a notification.
    /// </summary>
    public bool ShowSourceEntitiesErrors
    {
      get
      {
        return _showSourceEntitiesErrors;
      }
      set
      {
        _showSourceEntitiesErrors = value;
        NotifyPropertyChanged("ShowSourceEntitiesErrors");
      }
    }

    public bool ShowSourceEntitiesWarnings
    {
      get
      {
        return _showSourceEntitiesWarnings;
      }
      set
      {
        _showSourceEntitiesWarnings = value;
        NotifyPropertyChanged("ShowSourceEntitiesWarnings");
      }
    }

    public bool ShowTargetEntitiesErrors
    {
      get
      {
        return _showTargetEntitiesErrors;
      }
      set
      {
        _showTargetEntitiesErrors = value;
        NotifyPropertyChanged("ShowTargetEntitiesErrors");
      }
    }

    public bool ShowTargetEntitiesWarnings
    {
      get
      {
        return _showTargetEntitiesWarnings;
      }
      set
      {
        _showTargetEntitiesWarnings = value;
        NotifyPropertyChanged("ShowTargetEntitiesWarnings");
      }
    }

    public bool ShowPathFiltersErrors
    {
      get
      {
        return _showPathFiltersErrors;
      }
      set
      {
        _showPathFiltersErrors = value;
        NotifyPropertyChanged("ShowPathFiltersErrors");
      }
    }

    public bool ShowPathFiltersWarnings
    {
      get
      {
        return _showPathFiltersWarnings;
      }
      set
      {
        _showPathFiltersWarnings = value;
        NotifyPropertyChanged("ShowPathFiltersWarnings");
      }
    }

    public bool ShowTraversalDirectionsErrors
    {
      get
      {
        return _showTraversalDirectionsErrors;
      }
      set
      {
        _showTraversalDirectionsErrors = value;
        NotifyPropertyChanged("ShowTraversalDirectionsErrors");
      }
    }

    public bool ShowRelationshipCostErrors
    {
      get
      {
        return _showRelationshipCostErrors;
      }
      set
      {
        _showRelationshipCostErrors = value;
        NotifyPropertyChanged("ShowRelationshipCostErrors");
      }
    }

    public bool ShowRelationshipCostWarnings
    {
      get
      {
        return _showRelationshipCostWarnings;
      }
      set
      {
        _showRelationshipCostWarnings = value;
        NotifyPropertyChanged("ShowRelationshipCostWarnings");
      }
    }

    public bool ShowSettingsErrors
    {
      get
      {
        return _showSettingsErrors;
      }
      set
      {
        _showSettingsErrors = value;
        NotifyPropertyChanged("ShowSettingsErrors");
      }
    }

    public bool ShowSettingsWarnings
    {
      get
      {
        return _showSettingsWarnings;
      }
      set
      {
        _showSettingsWarnings = value;
        NotifyPropertyChanged("ShowSettingsWarnings");
      }
    }

    public bool ShowTimeWindowErrors
    {
      get
      {
        return _showTimeWindowErrors;
      }
      set
      {
        _showTimeWindowErrors = value;
        NotifyPropertyChanged("ShowTimeWindowErrors");
      }
    }

    public bool ShowTimeEventErrors
    {
      get
      {
        return _showTimeEventErrors;
      }
      set
      {
        _showTimeEventErrors = value;
        NotifyPropertyChanged("ShowTimeEventErrors");
      }
    }

    public bool ShowTimeEventWarnings
    {
      get
      {
        return _showTimeEventWarnings;
      }
      set
      {
        _showTimeEventWarnings = value;
        NotifyPropertyChanged("ShowTimeEventWarnings");
      }
    }

    /// <summary>
    /// Separate flags choose whether time window pickers and property filter date values display
    /// milliseconds.
    /// </summary>
    public bool ShowMillisecondsForTimeWindows
    {
      get
      {
        return _showMillisecondsForTimeWindows;
      }
      set
      {
        _showMillisecondsForTimeWindows = value;
        NotifyPropertyChanged("ShowMillisecondsForTimeWindows");
      }
    }

    public bool ShowMillisecondsForPropertyFilters
    {
      get
      {
        return _showMillisecondsForPropertyFilters;
      }
      set
      {
        _showMillisecondsForPropertyFilters = value;
        NotifyPropertyChanged("ShowMillisecondsForPropertyFilters");
      }
    }

    /// <summary>
    /// Candidate values for the path length range; the current selections below write into the
    /// configuration.
    /// </summary>
    public ObservableCollection<NumericItemInfoModel> MinPathLengthItems => _minPathLengthItems;

    public ObservableCollection<NumericItemInfoModel> MaxPathLengthItems => _maxPathLengthItems;

    /// <summary>
    /// Selecting a minimum path length stores it, writes it to the configuration and refreshes
    /// command state and statistics.
    /// </summary>
    public NumericItemInfoModel CurrentMinPathLengthItem
    {
      get
      {
        return _currentMinPathLengthItem;
      }
      set
      {
        _currentMinPathLengthItem = value;
        NotifyPropertyChanged("CurrentMinPathLengthItem");

        // Nothing is written when either side is null, so clearing the selection (for example
        // while the item list is rebuilt) leaves the configuration's stored length unchanged.
        if ((_currentConfiguration != null) && (_currentMinPathLengthItem != null))
        {
          // Value is cast to uint for path lengths, while the cost, duration, overlap and gap
          // setters store Value unconverted.
          _currentConfiguration.MinPathLength = (uint)_currentMinPathLengthItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          // Statistics are recomputed after the command check, and only when the configuration
          // actually received a new value.
          UpdateStatistics();
        }
      }
    }

    /// <summary>
    /// Typed text for the minimum length; it is only stored, so it neither selects an item nor
    /// changes the configuration.
    /// </summary>
    public string CurrentMinPathLengthText
    {
      get
      {
        return _currentMinPathLengthText;
      }
      set
      {
        _currentMinPathLengthText = value;
        NotifyPropertyChanged("CurrentMinPathLengthText");
      }
    }

    /// <summary>
    /// Same write-through as the minimum length, targeting MaxPathLength; no check here compares it
    /// with the minimum.
    /// </summary>
    public NumericItemInfoModel CurrentMaxPathLengthItem
    {
      get
      {
        return _currentMaxPathLengthItem;
      }
      set
      {
        _currentMaxPathLengthItem = value;
        NotifyPropertyChanged("CurrentMaxPathLengthItem");

        if ((_currentConfiguration != null) && (_currentMaxPathLengthItem != null))
        {
          _currentConfiguration.MaxPathLength = (uint)_currentMaxPathLengthItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    /// <summary>
    /// Only stored and announced, like the minimum length text.
    /// </summary>
    public string CurrentMaxPathLengthText
    {
      get
      {
        return _currentMaxPathLengthText;
      }
      set
      {
        _currentMaxPathLengthText = value;
        NotifyPropertyChanged("CurrentMaxPathLengthText");
      }
    }

    /// <summary>
    /// Candidate values for the path cost range.
    /// </summary>
    public ObservableCollection<NumericItemInfoModel> MinPathCostItems => _minPathCostItems;

    public ObservableCollection<NumericItemInfoModel> MaxPathCostItems => _maxPathCostItems;

    /// <summary>
    /// Writes Value straight into MinPathCost when both the configuration and the item are present,
    /// then refreshes command state and statistics.
    /// </summary>
    public NumericItemInfoModel CurrentMinPathCostItem
    {
      get
      {
        return _currentMinPathCostItem;
      }
      set
      {
        _currentMinPathCostItem = value;
        NotifyPropertyChanged("CurrentMinPathCostItem");

        if ((_currentConfiguration != null) && (_currentMinPathCostItem != null))
        {
          _currentConfiguration.MinPathCost = _currentMinPathCostItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    public string CurrentMinPathCostText
    {
      get
      {
        return _currentMinPathCostText;
      }
      set
      {
        _currentMinPathCostText = value;
        NotifyPropertyChanged("CurrentMinPathCostText");
      }
    }

    /// <summary>
    /// Same pattern as the minimum cost, targeting MaxPathCost.
    /// </summary>
    public NumericItemInfoModel CurrentMaxPathCostItem
    {
      get
      {
        return _currentMaxPathCostItem;
      }
      set
      {
        _currentMaxPathCostItem = value;
        NotifyPropertyChanged("CurrentMaxPathCostItem");

        if ((_currentConfiguration != null) && (_currentMaxPathCostItem != null))
        {
          _currentConfiguration.MaxPathCost = _currentMaxPathCostItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    public string CurrentMaxPathCostText
    {
      get
      {
        return _currentMaxPathCostText;
      }
      set
      {
        _currentMaxPathCostText = value;
        NotifyPropertyChanged("CurrentMaxPathCostText");
      }
    }

    /// <summary>
    /// Candidate values for the minimum event duration.
    /// </summary>
    public ObservableCollection<NumericItemInfoModel> MinEventDurationItems => _minEventDurationItems;

    /// <summary>
    /// Writes the chosen duration into MinEventDuration and refreshes command state and statistics;
    /// a null selection leaves the configuration untouched.
    /// </summary>
    public NumericItemInfoModel CurrentMinEventDurationItem
    {
      get
      {
        return _currentMinEventDurationItem;
      }
      set
      {
        _currentMinEventDurationItem = value;
        NotifyPropertyChanged("CurrentMinEventDurationItem");

        if ((_currentConfiguration != null) && (_currentMinEventDurationItem != null))
        {
          _currentConfiguration.MinEventDuration = _currentMinEventDurationItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    public string CurrentMinEventDurationText
    {
      get
      {
        return _currentMinEventDurationText;
      }
      set
      {
        _currentMinEventDurationText = value;
        NotifyPropertyChanged("CurrentMinEventDurationText");
      }
    }

    public ObservableCollection<NumericItemInfoModel> MaxEventDurationItems => _maxEventDurationItems;

    /// <summary>
    /// Same write-through for MaxEventDuration.
    /// </summary>
    public NumericItemInfoModel CurrentMaxEventDurationItem
    {
      get
      {
        return _currentMaxEventDurationItem;
      }
      set
      {
        _currentMaxEventDurationItem = value;
        NotifyPropertyChanged("CurrentMaxEventDurationItem");

        if ((_currentConfiguration != null) && (_currentMaxEventDurationItem != null))
        {
          _currentConfiguration.MaxEventDuration = _currentMaxEventDurationItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    public string CurrentMaxEventDurationText
    {
      get
      {
        return _currentMaxEventDurationText;
      }
      set
      {
        _currentMaxEventDurationText = value;
        NotifyPropertyChanged("CurrentMaxEventDurationText");
      }
    }

    /// <summary>
    /// Candidate values for the maximum overlap between sequenced events.
    /// </summary>
    public ObservableCollection<NumericItemInfoModel> MaxOverlapItems => _maxOverlapItems;

    /// <summary>
    /// Writes into MaxOverlap through the same null-guarded pattern as the other numeric
    /// selections.
    /// </summary>
    public NumericItemInfoModel CurrentMaxOverlapItem
    {
      get
      {
        return _currentMaxOverlapItem;
      }
      set
      {
        _currentMaxOverlapItem = value;
        NotifyPropertyChanged("CurrentMaxOverlapItem");

        if ((_currentConfiguration != null) && (_currentMaxOverlapItem != null))
        {
          _currentConfiguration.MaxOverlap = _currentMaxOverlapItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    public string CurrentMaxOverlapText
    {
      get
      {
        return _currentMaxOverlapText;
      }
      set
      {
        _currentMaxOverlapText = value;
        NotifyPropertyChanged("CurrentMaxOverlapText");
      }
    }

    public ObservableCollection<NumericItemInfoModel> MaxGapItems => _maxGapItems;

    /// <summary>
    /// Writes into MaxGap through the same null-guarded pattern.
    /// </summary>
    public NumericItemInfoModel CurrentMaxGapItem
    {
      get
      {
        return _currentMaxGapItem;
      }
      set
      {
        _currentMaxGapItem = value;
        NotifyPropertyChanged("CurrentMaxGapItem");

        if ((_currentConfiguration != null) && (_currentMaxGapItem != null))
        {
          _currentConfiguration.MaxGap = _currentMaxGapItem.Value;

          // Notify the preview states
          CheckCanExecuteFilteredFindPathCommand();
          UpdateStatistics();
        }
      }
    }

    public string CurrentMaxGapText
    {
      get
      {
        return _currentMaxGapText;
      }
      set
      {
        _currentMaxGapText = value;
        NotifyPropertyChanged("CurrentMaxGapText");
      }
    }

    /// <summary>
    /// Replacing the list swaps the whole collection instance and notifies, so bindings reattach to
    /// the new collection.
    /// </summary>
    public ObservableCollection<FilteredFindPathsConfigurationInfo> ConfigurationInfos
    {
      get
      {
        return _configurationInfos;
      }
      set
      {
        _configurationInfos = value;
        NotifyPropertyChanged("ConfigurationInfos");
      }
    }

    /// <summary>
    /// Switching configurations saves pending changes of the current one before activating the
    /// chosen entry.
    /// </summary>
    public FilteredFindPathsConfigurationInfo CurrentConfigurationInfo
    {
      get
      {
        return _currentConfigurationInfo;
      }
      set
      {
        // A null value is ignored apart from the notification, so the previous entry stays
        // current.
        if (value != null)
        {
          // if there are changes in the current configuration => ask to save the changes
          if (_currentConfiguration != null)
          {
            // Saving happens only when the active configuration reports changes, using the service
            // URI and the active investigation's path, or an empty path when no investigation is
            // active.
            if (_currentConfiguration.HasChanges)
            {
              // KnowledgeGraph invests are already open => save them
              string relativeInvestPath = _activeInvestigation != null ? _activeInvestigation.InvestigationCimPath : string.Empty;
              HandleConfigurationPersistence(_serviceURI, relativeInvestPath, false, false);
            }
          }

          // remember current information
          _currentConfigurationInfo = value;

          // set configuration
          ActivateConfiguration(_currentConfigurationInfo, true);
        }

        // Raised even for null so a binding that pushed null reads back the entry that is still
        // current.
        NotifyPropertyChanged("CurrentConfigurationInfo");
      }
    }

    /// <summary>
    /// Name of a configuration someone asked to load.
    /// </summary>
    public string RequestedConfigurationToLoad
    {
      get
      {
        return _requestedConfigurationToLoad;
      }
      set
      {
        _requestedConfigurationToLoad = value;
        NotifyPropertyChanged("RequestedConfigurationToLoad");

        // Runs on every assignment, including null or a repeat of the same name; the setter does
        // not wait on any result before returning.
        CheckLoadConfigurationRequestAsync();
      }
    }

    /// <summary>
    /// Raw value typed by the user for a property filter.
    /// </summary>
    public object NewPropertyValue
    {
      get
      {
        return _newPropertyValue;
      }
      set
      {
        _newPropertyValue = value;

        // Handle "direct user input" for date & time
        if (IsDateType)
        {
          // For date types the helper parses the input; only the parts it recognises overwrite the
          // date and offset fields, so an input without an offset keeps the previous offset.
          DateValueHelper.UpdateDisplayValue(_newPropertyValue);

          if (DateValueHelper.Date.HasValue)
          {
            _currentDateValue = DateValueHelper.Date.Value;
          }
          if (DateValueHelper.Offset.HasValue)
          {
            _currentOffsetValue = DateValueHelper.Offset.Value;
          }

          // The fields are assigned directly and announced here instead of going through their
          // setters, because those setters would rebuild _newPropertyValue from the fields and
          // overwrite the value just typed.
          NotifyPropertyChanged("CurrentDateValue");
          NotifyPropertyChanged("CurrentOffsetValue");
        }

        NotifyPropertyChanged("NewPropertyValue");
      }
    }

    /// <summary>
    /// Date chosen in the picker; it is always passed to DateValueHelper, and for date-typed
    /// filters it also rebuilds NewPropertyValue.
    /// </summary>
    public DateTime? CurrentDateValue
    {
      get
      {
        return _currentDateValue;
      }
      set
      {
        _currentDateValue = value;
        NotifyPropertyChanged("CurrentDateValue");

        // update date value helper (with regard to display value)
        DateValueHelper.Date = _currentDateValue;
        if (IsDateType && _currentPropertyFilter != null)
        {
          // Timestamp-offset fields need both halves: a date with a +05:30 offset becomes a
          // DateTimeOffset carrying +05:30, and a missing half makes the value null. The
          // DateTimeOffset constructor rejects a date of Utc kind paired with a non-zero offset.
          if (_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeTimestampOffset)
          {
            if (_currentDateValue.HasValue && _currentOffsetValue.HasValue)
            {
              _newPropertyValue = new DateTimeOffset(_currentDateValue.Value, _currentOffsetValue.Value);
            }
            else
            {
              _newPropertyValue = null;
            }
          }
          else
          {
            // Other date types take the date on its own, with no offset.
            _newPropertyValue = _currentDateValue;
          }

          NotifyPropertyChanged("NewPropertyValue");
        }
      }
    }

    /// <summary>
    /// Offset chosen in the picker; it mirrors CurrentDateValue and rebuilds NewPropertyValue the
    /// same way.
    /// </summary>
    public TimeSpan? CurrentOffsetValue
    {
      get
      {
        return _currentOffsetValue;
      }
      set
      {
        _currentOffsetValue = value;
        NotifyPropertyChanged("CurrentOffsetValue");

        // update date value helper (with regard to display value)
        DateValueHelper.Offset = _currentOffsetValue;
        if (IsDateType && _currentPropertyFilter != null)
        {
          if (_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeTimestampOffset)
          {
            if (_currentDateValue.HasValue && _currentOffsetValue.HasValue)
            {
              _newPropertyValue = new DateTimeOffset(_currentDateValue.Value, _currentOffsetValue.Value);
            }
            else
            {
              _newPropertyValue = null;
            }
          }
          else
          {
            _newPropertyValue = _currentDateValue;
          }

          NotifyPropertyChanged("NewPropertyValue");
        }
      }
    }

    public object SelectedPropertyValue
    {
      get
      {
        return _selectedPropertyValue;
      }
      set
      {
        _selectedPropertyValue = value;
        NotifyPropertyChanged("SelectedPropertyValue");
      }
    }

    public int SelectedPropertyIndex
    {
      get
      {
        return _selectedPropertyIndex;
      }
      set
      {
        _selectedPropertyIndex = value;
        NotifyPropertyChanged("SelectedPropertyIndex");
      }
    }

    /// <summary>
    /// Filter currently being edited; it decides whether value entry behaves as date input.
    /// </summary>
    public PropertyFilterInfoModel CurrentPropertyFilter
    {
      get
      {
        return _currentPropertyFilter;
      }
      set
      {
        _currentPropertyFilter = value;
        NotifyPropertyChanged("CurrentPropertyFilter");

        // The helper's field type is updated only for date filters, so after selecting a non-date
        // filter it keeps the previous date filter's field type.
        if (IsDateType && _currentPropertyFilter != null)
        {
          DateValueHelper.UpdateFieldType(_currentPropertyFilter.DataType);
        }
      }
    }

    /// <summary>
    /// True only for the four date and time field types; a null filter counts as not a date.
    /// </summary>
    public bool IsDateType
    {
      get
      {
        return (_currentPropertyFilter != null) &&
               ((_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeDate) ||
                (_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeDateOnly) ||
                (_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeTimeOnly) ||
                (_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeTimestampOffset));
      }
    }

    /// <summary>
    /// Index of the visible settings page.
    /// </summary>
    public int SelectedPage
    {
      get
      {
        return _selectedPage;
      }
      set
      {
        _selectedPage = value;
        NotifyPropertyChanged("SelectedPage");

        // The description is updated only for an index below the page count; with two pages,
        // selecting 2 keeps the old description.
        if (_pages.Count > _selectedPage)
        {
          PageDescription = _pages[_selectedPage].Text;
        }

        // Page 0 shows the general settings and page 1 the time filter; any other index hides
        // both.
        ShowGeneralSettingsPage = (_selectedPage == 0);
        ShowTimeFilterPage = (_selectedPage == 1);
      }
    }

    /// <summary>
    /// Replacing the pages does not refresh PageDescription; that happens only when SelectedPage is
    /// set.
    /// </summary>
    public ObservableCollection<PageHeader> Pages
    {
      get
      {
        return _pages;
      }
      set
      {
        _pages = value;
        NotifyPropertyChanged("Pages");
      }
    }

    public string PageDescription
    {
      get
      {
        return _pageDescription;
      }
      set
      {
        _pageDescription = value;
        NotifyPropertyChanged("PageDescription");
      }
    }

    public bool ShowGeneralSettingsPage
    {
      get
      {
        return _showGeneralSettingsPage;
      }
      set
      {
        _showGeneralSettingsPage = value;
        NotifyPropertyChanged("ShowGeneralSettingsPage");
      }
    }

    public bool ShowTimeFilterPage
    {
      get
      {
        return _showTimeFilterPage;
      }
      set
      {
        _showTimeFilterPage = value;
        NotifyPropertyChanged("ShowTimeFilterPage");
      }
    }

    /// <summary>
    /// Visibility flags for the time window and time event sections and their sub-parts, each only
    /// stored and announced.
    /// </summary>
    public bool ShowTimeWindow
    {
      get
      {
        return _showTimeWindow;
      }
      set
      {
        _showTimeWindow = value;
        NotifyPropertyChanged("ShowTimeWindow");
      }
    }

    public bool ShowTimeEvents
    {
      get
      {
        return _showTimeEvents;
      }
      set
      {
        _showTimeEvents = value;
        NotifyPropertyChanged("ShowTimeEvents");
      }
    }

    public bool ShowTimeEventErrorHandling
    {
      get
      {
        return _showTimeEventErrorHandling;
      }
      set
      {
        _showTimeEventErrorHandling = value;
        NotifyPropertyChanged("ShowTimeEventErrorHandling");
      }
    }

    public bool ShowTimeEventSequencing
    {
      get
      {
        return _showTimeEventSequencing;
      }
      set
      {
        _showTimeEventSequencing = value;
        NotifyPropertyChanged("ShowTimeEventSequencing");
      }
    }

    /// <summary>
    /// Helper backing the time window minimum date picker.
    /// </summary>
    public DateTimePickerHelper TimeWindowMinDateValueHelper => _timeWindowMinDateValueHelper;

    #endregion properties
  }
}
