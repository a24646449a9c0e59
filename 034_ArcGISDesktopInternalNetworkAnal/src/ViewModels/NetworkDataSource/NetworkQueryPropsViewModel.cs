/*
 * Backs a view of network query properties: it holds the temporal settings and the travel mode
 * choice behind a NetworkQueryPropsData and turns edits back into a new one. The constructor seeds
 * view state from the given data. InitializeTravelModeContext then fills the per-source travel
 * mode lists and a per-layer temporal lookup. The active source type picks one travel mode among
 * network dataset, layer, custom and none; while the layer source is active, cached layer temporal
 * data can overwrite the temporal values and set the edit flags through
 * UpdateTemporalSettingsFromLayerProperties. UpdateActiveModel builds a fresh
 * NetworkQueryPropsData from the current properties and keeps it only when QueryAlteredFields
 * reports a difference.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
  /// <summary>
  /// Setters use SetProperty, whose boolean result tells whether the value changed; the extra
  /// notifications and refreshes in several setters run only on that true result.
  /// </summary>
  public sealed class NetworkQueryPropsViewModel : PropertyChangedBase
  {
    /// <summary> Convenience parameterless constructor. </summary>
    public NetworkQueryPropsViewModel() : this(NetworkQueryPropsData.DefaultFactory) { }

    /// <summary> This constructor leaves the viewmodel in an invalid state. </summary>
    /// <remarks> The caller must call either one of the remaining Initialize methods to arrive at a valid state. </remarks>
    public NetworkQueryPropsViewModel(NetworkQueryPropsData nqpd)
    {
    	// Must be set first, because InitializeQueryProps reads its TemporalPropsData right away
    	// and a null value fails there with NullReferenceException.
    	ActiveNetworkQueryPropsData = nqpd;

      // Runs before the candidate lists and the command are built; it touches only temporal and
      // travel mode state, none of which depends on them.
      InitializeQueryProps();

      // Initialize observableCollection's with the needed content.
      var usageTypes = new NASynchronizeUsageType[] { NASynchronizeUsageType.None, NASynchronizeUsageType.CustomDateAndTimeOfDay, NASynchronizeUsageType.DayOfWeek, NASynchronizeUsageType.Today, NASynchronizeUsageType.Now };
      // These choice lists are built once here; InitializeQueryProps and ClearTravelModeContext
      // never replace them.
      SynchronizeUsageCandidates = new ThreadSafeObservableCollection<NASynchronizeUsageType>(usageTypes);

      var timeReferenceTypes = new NATimeReferenceUsageFlag[]{NATimeReferenceUsageFlag.GeneralTimeInputsAreLocal, NATimeReferenceUsageFlag.GeneralTimeInputsAreUTC};
      TimeReferenceUsageCandidates = new ThreadSafeObservableCollection<NATimeReferenceUsageFlag>(timeReferenceTypes);

      DaysOfWeek = new ThreadSafeObservableCollection<DayOfWeek>(NAEnumConverter.DaysOfWeek(DayOfWeek.Monday));

      // The execute action re-checks CanToggleTravelModeFilter, so an invocation while the command
      // is disabled, such as with the None travel mode active, changes nothing.
      _toggleIsTravelModeFilterSetCmd = new RelayCommand(() => { if (CanToggleTravelModeFilter()) { IsTravelModeFilterSet = !IsTravelModeFilterSet; } }, () => CanToggleTravelModeFilter(), true, true);
    }

    /// <summary> Returns the viewmodel to its initial state (clears all user modifications). </summary>
    internal void InitializeQueryProps()
    {
  		var ndpd = ActiveNetworkQueryPropsData;

      // Setting this to false also raises a change for UsesTimeReference, which stays false until
      // a caller sets this back to true.
      CanSupportUseTimeReference = false;

      (SynchronizeUsage, DayOfWeek, CalendarDate, TimeOfDay, TimeReferenceUsage) = new NetworkQueryTemporalPropsData(ndpd.TemporalPropsData).ToTuple();

      // Afterwards the source type is None and only the None travel mode exists, so
      // UpdateActiveModel at this point would build data with a None travel mode context.
      ClearTravelModeContext();
    }

    /// <summary> Clear the travelmode context of the collections. </summary>
    internal void ClearTravelModeContext()
    {
      NetworkDatasetSourcedTravelModes = new ThreadSafeObservableCollection<TravelModeQueryContextViewModel>();
      ActiveTravelModeFromNetworkDataset = null;

      LayerSourcedTravelModes = new ThreadSafeObservableCollection<TravelModeQueryContextViewModel>();
      ActiveTravelModeFromLayer = null;

      CustomSourceTravelMode = null;
      // The None entry is kept non-null so that None stays selectable, since
      // ActiveTravelModeSourceType refuses any type whose travel mode is null.
      NoneSourceTravelMode = new TravelModeQueryContextViewModel(new TravelModeQueryContextData(NDTravelModeContextSourceType.None));

      // Accepted because NoneSourceTravelMode was just made non-null.
      ActiveTravelModeSourceType = NDTravelModeContextSourceType.None;

      // The datas are left alone.
    }

    /// <summary> Initialize the viewmodel collections with the data content of the given candidates. </summary>
    /// <remarks> Must be called after an InitializeQueryProps call. </remarks>
    internal void InitializeTravelModeContext(TravelModeQueryContextDataCandidatesSet tmqctxtStateCandidatesSet, int indexOfActiveDataFromND, int indexOfActiveDataFromLayer)
    {
      // The source type comes from the stored data, not from the current property, so this call
      // restores the saved choice.
      var activeSourceType = ActiveNetworkQueryPropsData.TravelModeContextSourceType;

      // A null candidate list is treated as empty.
      var travelModesFromNetworkDataset = (tmqctxtStateCandidatesSet.TravelModeDatasFromNetworkDataset ?? []).Select(tmd => new TravelModeQueryContextViewModel(tmd)).ToList();
      // The index is resolved before sorting, so it refers to the candidates' input order; a
      // negative index means no active item, and an index past the end throws
      // ArgumentOutOfRangeException.
      TravelModeQueryContextViewModel activeTravelModeFromND = indexOfActiveDataFromND >= 0 ? travelModesFromNetworkDataset[indexOfActiveDataFromND] : null;
      // Only the network dataset list is sorted; the layer list keeps its input order.
      travelModesFromNetworkDataset.Sort((a, b) => TravelModeQueryContextData.SortCompare(a.ContextData, b.ContextData));
      NetworkDatasetSourcedTravelModes = new ThreadSafeObservableCollection<TravelModeQueryContextViewModel>(travelModesFromNetworkDataset);
      ActiveTravelModeFromNetworkDataset = activeTravelModeFromND;

      var travelModesFromLayer = (tmqctxtStateCandidatesSet.TravelModeDatasFromLayer ?? []).Select(tmd => new TravelModeQueryContextViewModel(tmd)).ToList();
      TravelModeQueryContextViewModel activeTravelModeFromLayer = indexOfActiveDataFromLayer >= 0 ? travelModesFromLayer[indexOfActiveDataFromLayer] : null;
      LayerSourcedTravelModes = new ThreadSafeObservableCollection<TravelModeQueryContextViewModel>(travelModesFromLayer);
      // If the source type is already Layer, this setter refreshes temporal settings against the
      // previous lookup dictionary; the explicit refresh at the end repeats it with the new one.
      ActiveTravelModeFromLayer = activeTravelModeFromLayer;

      // A custom travel mode exists only when the stored source type is Custom; otherwise
      // CustomSourceTravelMode is null and Custom cannot be selected.
      var customSourceTravelMode = activeSourceType == NDTravelModeContextSourceType.Custom ? new TravelModeQueryContextViewModel(tmqctxtStateCandidatesSet.TravelModeDataFromCustom) : null;
      CustomSourceTravelMode = customSourceTravelMode;

      var noneSourceTravelMode = new TravelModeQueryContextViewModel(tmqctxtStateCandidatesSet.TravelModeDataFromNone);
      NoneSourceTravelMode = noneSourceTravelMode;

      // Ignored when the travel mode for this type is null, for example Layer with
      // indexOfActiveDataFromLayer of -1; the source type then keeps its earlier value, which is
      // None right after InitializeQueryProps.
      ActiveTravelModeSourceType = activeSourceType;

      // Entries are later looked up by the active layer's SourceLayerPath, so a layer's temporal
      // data is found only under that path.
      LookupTemporalQuerySettingsFromLayerDatas = LayerSourcedNetworkQueryTemporalPropsData.ToDictionary(tmqctxtStateCandidatesSet.LayerSourcedTemporalPropsDatas);

      // Needed because the source type setter refreshes only on an actual change and, in any case,
      // ran before this lookup was assigned.
      UpdateTemporalSettingsFromLayerProperties();
    }

    ~NetworkQueryPropsViewModel()
    {
      // Disconnects the toggle command when the garbage collector finalizes this object.
      _toggleIsTravelModeFilterSetCmd.Disconnect();
    }
    /// <summary>
    /// The last accepted data; UpdateActiveModel replaces it only when a rebuilt copy differs from
    /// it.
    /// </summary>
    public NetworkQueryPropsData ActiveNetworkQueryPropsData { get; set; }

    public NDTravelModeContextSourceType ActiveTravelModeSourceType
    {
        get => _activeTravelModeSourceType;
        // A type is accepted only when ActiveTravelModeFromSourceType returns non-null for it, and
        // a refused value is dropped without notice. A real change refreshes the layer-derived
        // temporal state, because a layer candidate exists only while the source is Layer.
        set { if (ActiveTravelModeFromSourceType(value) != null && SetProperty(ref _activeTravelModeSourceType, value)) UpdateTemporalSettingsFromLayerProperties(); }
    }
    NDTravelModeContextSourceType _activeTravelModeSourceType = NDTravelModeContextSourceType.None;
    /// <summary>
    /// Can still be null if the chosen source's travel mode was set to null after its type was
    /// accepted, which is why CanToggleTravelModeFilter and UpdateActiveModel check for null.
    /// </summary>
    internal TravelModeQueryContextViewModel ActiveTravelMode => ActiveTravelModeFromSourceType(ActiveTravelModeSourceType);

    internal TravelModeQueryContextViewModel ActiveTravelModeFromSourceType(NDTravelModeContextSourceType ndtmSourceType)
    {
      switch (ndtmSourceType)
      {
        case NDTravelModeContextSourceType.NetworkDataset:  return ActiveTravelModeFromNetworkDataset;
        case NDTravelModeContextSourceType.Layer:           return ActiveTravelModeFromLayer;
        case NDTravelModeContextSourceType.Custom:          return CustomSourceTravelMode;
        case NDTravelModeContextSourceType.None:            return NoneSourceTravelMode;
        // Unlisted values fall back to the None travel mode.
        default:                                            return NoneSourceTravelMode;
      }
    }

    // Only referenced by this class.
    internal Dictionary<string, LayerSourcedNetworkQueryTemporalPropsData> LookupTemporalQuerySettingsFromLayerDatas { get => _lookupTemporalQuerySettingsFromLayerDatas; set => SetProperty(ref _lookupTemporalQuerySettingsFromLayerDatas, value); }
    /// <summary>
    /// Stays null until InitializeTravelModeContext; while null no layer candidate is found and
    /// ResetTemporalSettingsFromLayerProperties returns early.
    /// </summary>
    Dictionary<string, LayerSourcedNetworkQueryTemporalPropsData> _lookupTemporalQuerySettingsFromLayerDatas = null;

    public TravelModeQueryContextViewModel ActiveTravelModeFromNetworkDataset { get => _activeTravelModeFromNetworkDataset; set => SetProperty(ref _activeTravelModeFromNetworkDataset, value); }
    TravelModeQueryContextViewModel _activeTravelModeFromNetworkDataset = null;

    /// <summary>
    /// The refresh runs only while the layer source is active, as only then can the selected
    /// layer's cached temporal data become a candidate.
    /// </summary>
    public TravelModeQueryContextViewModel ActiveTravelModeFromLayer { get => _activeTravelModeFromLayer; set { if (SetProperty(ref _activeTravelModeFromLayer, value) && ActiveTravelModeSourceType == NDTravelModeContextSourceType.Layer) UpdateTemporalSettingsFromLayerProperties(); } }
    TravelModeQueryContextViewModel _activeTravelModeFromLayer = null;

    public TravelModeQueryContextViewModel CustomSourceTravelMode { get => _customSourceTravelMode; set => SetProperty(ref _customSourceTravelMode, value); }
    TravelModeQueryContextViewModel _customSourceTravelMode = null;

    public TravelModeQueryContextViewModel NoneSourceTravelMode { get => _noneSourceTravelMode; set => SetProperty(ref _noneSourceTravelMode, value); }
    TravelModeQueryContextViewModel _noneSourceTravelMode = null;

    public ThreadSafeObservableCollection<TravelModeQueryContextViewModel> NetworkDatasetSourcedTravelModes { get => _networkDatasetSourcedTravelModes; set => SetProperty(ref _networkDatasetSourcedTravelModes, value); }
    ThreadSafeObservableCollection<TravelModeQueryContextViewModel> _networkDatasetSourcedTravelModes = null;

    public ThreadSafeObservableCollection<TravelModeQueryContextViewModel> LayerSourcedTravelModes { get => _layerSourcedTravelModes; set => SetProperty(ref _layerSourcedTravelModes, value); }
    ThreadSafeObservableCollection<TravelModeQueryContextViewModel> _layerSourcedTravelModes = null;

    /// <summary> The type of NetworkQueryProps that support to mark a temporal input as relative to a source. </summary>
    /// <remarks> setting CanSupportUseTimeReference causes NotifyPropertyChanged("UsesTimeReference"). </remarks>
    internal bool CanSupportUseTimeReference { get => _canSupportUseTimeReference; set { if (SetProperty(ref _canSupportUseTimeReference, value)) { NotifyPropertyChanged(nameof(UsesTimeReference)); } } }
    bool _canSupportUseTimeReference = false;

    /// <summary>Type of collection of temporal data to synchronize on.</summary>
    /// <remarks> setting SynchronizeUsage causes many NotifyPropertyChanged calls. </remarks>
    public NASynchronizeUsageType SynchronizeUsage { get => _synchronizeUsage; set { if (SetProperty(ref _synchronizeUsage, value)) { NotifyPropertyChanged(nameof(IsTimeAware)); NotifyPropertyChanged(nameof(UsesDayOfWeek)); NotifyPropertyChanged(nameof(UsesCalendarDate)); NotifyPropertyChanged(nameof(UsesTimeOfDay)); NotifyPropertyChanged(nameof(UsesToday)); NotifyPropertyChanged(nameof(UsesTimeReference)); } } }
    NASynchronizeUsageType _synchronizeUsage = NASynchronizeUsageType.None;

    /// <summary>
    /// Both None and Now count as not time aware, so of the five candidates only
    /// CustomDateAndTimeOfDay, DayOfWeek and Today give true.
    /// </summary>
    public bool IsTimeAware => SynchronizeUsage != NASynchronizeUsageType.None && SynchronizeUsage != NASynchronizeUsageType.Now;

    public bool UsesDayOfWeek => SynchronizeUsage == NASynchronizeUsageType.DayOfWeek;

    public bool UsesCalendarDate => SynchronizeUsage == NASynchronizeUsageType.CustomDateAndTimeOfDay;

    /// <summary>
    /// Among the five candidates this is true for exactly the same three usages as IsTimeAware.
    /// </summary>
    public bool UsesTimeOfDay => UsesCalendarDate || UsesDayOfWeek || UsesToday;

    public bool UsesToday => SynchronizeUsage == NASynchronizeUsageType.Today;

    /// <summary>
    /// Needs both conditions; InitializeQueryProps resets CanSupportUseTimeReference to false.
    /// </summary>
    public bool UsesTimeReference => CanSupportUseTimeReference && IsTimeAware;

    /// <summary>Available members for Type of collection of temporal data to synchronize on.</summary>
    public ThreadSafeObservableCollection<NASynchronizeUsageType> SynchronizeUsageCandidates
    {
      get => _synchronizeUsageUsageCandidates;
      set => SetProperty(ref _synchronizeUsageUsageCandidates, value);
    }
    ThreadSafeObservableCollection<NASynchronizeUsageType> _synchronizeUsageUsageCandidates = null;

    /// <summary>Available members for use when UsesTimeReference is true.</summary>
    public ThreadSafeObservableCollection<NATimeReferenceUsageFlag> TimeReferenceUsageCandidates
    {
      get => _timeReferenceUsageCandidates;
      set => SetProperty(ref _timeReferenceUsageCandidates, value);
    }
    ThreadSafeObservableCollection<NATimeReferenceUsageFlag> _timeReferenceUsageCandidates = null;

    /// <summary>Available members for use when UsesDayOfWeek is true.</summary>
    public ThreadSafeObservableCollection<DayOfWeek> DaysOfWeek { get => _daysOfWeek; set => SetProperty(ref _daysOfWeek, value); }
    ThreadSafeObservableCollection<DayOfWeek> _daysOfWeek = null;

    /// <summary>Used when UsesDayOfWeek is true</summary>
    public DayOfWeek DayOfWeek { get => _dayOfWeek; set => SetProperty(ref _dayOfWeek, value); }
    DayOfWeek _dayOfWeek = default;

    /// <summary>Used when UsesCalendarDate is true</summary>
    public DateTime CalendarDate { get => _calendarDate; set => SetProperty(ref _calendarDate, value); }
    DateTime _calendarDate = default;

    /// <summary>Used when UsesTimeOfDay is true</summary>
    public DateTime TimeOfDay { get => _timeOfDay; set => SetProperty(ref _timeOfDay, value); }
    DateTime _timeOfDay = default;

    /// <summary>Used when UsesTimeReference is true</summary>
    public NATimeReferenceUsageFlag TimeReferenceUsage { get => _timeReferenceUsage; set => SetProperty(ref _timeReferenceUsage, value); }
    NATimeReferenceUsageFlag _timeReferenceUsage = default;

    /// <summary>Whether the TravelMode context is used as a filter parameter in the query.</summary>
    public bool IsTravelModeFilterSet { get => _isTravelModeFilterSet; set => SetProperty(ref _isTravelModeFilterSet, value); }
    bool _isTravelModeFilterSet = false;

    /// <summary>Use TemporalSettingsFromLayer.</summary>
    /// <remarks> setting UseTemporalSettingsFromLayer causes UpdateTemporalSettingsFromLayerProperties(). </remarks>
    public bool UseTemporalSettingsFromLayer { get => _useTemporalSettingsFromLayer; set { if (SetProperty(ref _useTemporalSettingsFromLayer, value) && ActiveTravelModeSourceType == NDTravelModeContextSourceType.Layer) UpdateTemporalSettingsFromLayerProperties(); } }
    /// <summary>
    /// Defaults to true, so a valid layer candidate applies its temporal values as soon as the
    /// layer source becomes active.
    /// </summary>
    bool _useTemporalSettingsFromLayer = true;

    /// <summary>Whether property 'UseTemporalSettingsFromLayer' is modifiable.</summary>
    public bool CanModifyUseTemporalSettingsFromLayer { get => _canModifyUseTemporalSettingsFromLayer; set => SetProperty(ref _canModifyUseTemporalSettingsFromLayer, value); }
    /// <summary>
    /// Defaults to false, matching the state with no layer candidate, where
    /// UpdateTemporalSettingsFromLayerProperties also writes false.
    /// </summary>
    bool _canModifyUseTemporalSettingsFromLayer = false;

    /// <summary>Whether property 'CalendarDate' is modifiable.</summary>
    public bool CanModifyCalendarDate { get => _canModifyCalendarDate; set => SetProperty(ref _canModifyCalendarDate, value); }
    bool _canModifyCalendarDate = true;

    /// <summary>Whether property 'TimeOfDay' is modifiable.</summary>
    public bool CanModifyTimeOfDay { get => _canModifyTimeOfDay; set => SetProperty(ref _canModifyTimeOfDay, value); }
    bool _canModifyTimeOfDay = true;

    /// <summary>Whether properties 'SynchronizeUsage' and 'TimeReferenceUsage' are modifiable.</summary>
    public bool CanModifyDefaultTemporalSettings { get => _canModifyDefaultTemporalSettings; set => SetProperty(ref _canModifyDefaultTemporalSettings, value); }
    bool _canModifyDefaultTemporalSettings = true;

    /// <summary>Command toggles the 'IsTravelModeFilterSet' property (callable when same is enabled). </summary>
    public ICommand ToggleIsTravelModeFilterSetCmd => _toggleIsTravelModeFilterSetCmd;
    readonly RelayCommand _toggleIsTravelModeFilterSetCmd;

    /// <summary>Whether the command 'ToggleIsTravelModeFilterSetCmd' should be enabled. </summary>
    bool CanToggleTravelModeFilter()
    {
      // Enabled only for a non-null active travel mode whose own context source is not None, so
      // the None entry always disables the toggle.
      var ctxt = ActiveTravelMode;
      if (ctxt == null) return false;
      return ctxt.ContextSourceType != NDTravelModeContextSourceType.None;
    }

    /// <summary> Create a new active model from the viewmodel properties' values. Return true when an actual change did in fact occur. </summary>
    internal bool UpdateActiveModel(bool logAction = false)
    {
      // Falls back to a fresh None context when there is no active travel mode.
      var tmData = ActiveTravelMode?.ContextData ?? new TravelModeQueryContextData(NDTravelModeContextSourceType.None);
      // Source type and layer path come from the travel mode data, while the temporal part comes
      // from the current view properties, whether they were typed by the user or copied from a
      // layer.
      var nqpd = new NetworkQueryPropsData(tmData.ContextSourceType, tmData.SourceLayerPath, TravelModeQueryContextData.QueryTravelModeContextSchema(tmData), new NetworkQueryTemporalPropsData(SynchronizeUsage, DayOfWeek, CalendarDate, TimeOfDay, TimeReferenceUsage));
      var alteredProps = nqpd.QueryAlteredFields(ActiveNetworkQueryPropsData);
      // An empty list from QueryAlteredFields means the previous data is kept and false is
      // returned.
      var noChangeDetected = !alteredProps.Any();
      if (!noChangeDetected)
      {
        ActiveNetworkQueryPropsData = nqpd;

        if (logAction)
        {
          var joinedAlteredProps = string.Join(" ", alteredProps);
          // For example, a layer source with time awareness and two altered fields A and B yields
          // the text TravelModeContextSourceType.Layer TimeAware.True Altered.A B.
          var logInfo = $"{nameof(NetworkQueryPropsData.TravelModeContextSourceType)}.{nqpd.TravelModeContextSourceType} TimeAware.{nqpd.IsTimeAware} Altered.{joinedAlteredProps}";
          UserExperienceImprovementLog.Log(UserExperienceEventType.Park, "naxplore.UpdateActiveModel", logInfo);
        }
      }
      return !noChangeDetected;
    }

    /// <summary> Returns the candidate value for this carrier's properties. </summary>
    /// <remarks> Explicitly returns null when activeTravelModeSourceType != 'Layer'. </remarks>
    LayerSourcedNetworkQueryTemporalPropsData? QueryCandidateTemporalSettingsFromLayerData()
    {
      LayerSourcedNetworkQueryTemporalPropsData? candidate = null;
      if (ActiveTravelModeSourceType == NDTravelModeContextSourceType.Layer)
      {
        var layerPath = ActiveTravelModeFromLayer?.ContextData.SourceLayerPath ?? string.Empty;
        // An entry counts only when it exists and reports a valid source layer; invalid entries
        // are treated as absent.
        if (LookupTemporalQuerySettingsFromLayerDatas != null && LookupTemporalQuerySettingsFromLayerDatas.TryGetValue(layerPath, out var nqtpd) && nqtpd.IsSourceLayerValid)
        {
          candidate = nqtpd;
        }
      }
      return candidate;
    }

    /// <summary> Query the Layer and replace the cached data with the result. </summary>
    internal void ResetTemporalSettingsFromLayerProperties(LayerSourcedNetworkQueryTemporalPropsData nqtpd)
    {
      // Invalid data, a source other than Layer, or no lookup yet all leave the cache untouched.
      if (!nqtpd.IsSourceLayerValid || ActiveTravelModeSourceType != NDTravelModeContextSourceType.Layer || LookupTemporalQuerySettingsFromLayerDatas == null) return;

      var layerPath = ActiveTravelModeFromLayer?.ContextData.SourceLayerPath ?? string.Empty;
      // Without a path for the active layer nothing is cached.
      if (string.IsNullOrEmpty(layerPath)) return;

      // Determine whether there's a change of state before proceeding.
      var candidate = QueryCandidateTemporalSettingsFromLayerData();
      if (candidate.HasValue)
      {
        var candidateValue = candidate.Value;
        // Only the two lock flags are compared, so new data that differs just in its temporal
        // values is not stored; with no valid existing entry the new data is always stored.
        if (nqtpd.HasLockedTimeOfDay == candidateValue.HasLockedTimeOfDay && nqtpd.HasLockedCalendarDate == candidateValue.HasLockedCalendarDate) // no change.
        {
          return;
        }
      }

      // We have a change of state - perform this last as it triggers updates to the viewmodel.
      LookupTemporalQuerySettingsFromLayerDatas[layerPath] = nqtpd;

      // The entry just stored is valid and keyed by the active layer's path, so it becomes the
      // candidate read here.
      UpdateTemporalSettingsFromLayerProperties();
    }

    /// <summary> Update the control properties UseTemporalSettingsFromLayer, CanModifyUseTemporalSettingsFromLayer, CanModifyDefaultTemporalSettings to reflect the current state of the cached values and potential specifications from layer keyed by sourceLayerURI. </summary>
    private void UpdateTemporalSettingsFromLayerProperties()
    {
      // With no candidate the toggle is locked and every other flag allows editing, while the
      // temporal values are left as they are.
      var candidate = QueryCandidateTemporalSettingsFromLayerData();

      var useTemporalSettingsFromLayer = UseTemporalSettingsFromLayer;

      // Apply the candidate where appropriate.
      bool canModifyUseTemporalSettingsFromLayer = false;
      bool canModifyDefaultTemporalSettings = true;
      bool canModifyCalendarDate = true;
      bool canModifyTimeOfDay = true;
      if (candidate.HasValue)
      {
        var nqtpd = candidate.Value;
        canModifyUseTemporalSettingsFromLayer = true;
        canModifyDefaultTemporalSettings = !useTemporalSettingsFromLayer;
        // Example: a candidate with HasLockedCalendarDate true and HasLockedTimeOfDay false while
        // UseTemporalSettingsFromLayer is true gives CanModifyDefaultTemporalSettings false,
        // CanModifyCalendarDate false and CanModifyTimeOfDay true, and the layer's values replace
        // the current ones; with the toggle off, all three flags are true and the values stay.
        canModifyCalendarDate = !useTemporalSettingsFromLayer || nqtpd.HasLockedCalendarDate == false;
        canModifyTimeOfDay = !useTemporalSettingsFromLayer || nqtpd.HasLockedTimeOfDay == false;

        // The copy goes through the property setters, so SynchronizeUsage raises its dependent
        // notifications; turning the toggle off later does not restore the earlier values.
        if (useTemporalSettingsFromLayer)
        {
          (SynchronizeUsage, DayOfWeek, CalendarDate, TimeOfDay, TimeReferenceUsage) = nqtpd.TemporalPropsData.ToTuple();
        }
      }

      // All four flags are written on every call, so locks set from an earlier candidate are
      // cleared once no candidate remains, for example after switching away from the layer source.
      CanModifyUseTemporalSettingsFromLayer = canModifyUseTemporalSettingsFromLayer;
      CanModifyDefaultTemporalSettings = canModifyDefaultTemporalSettings;
      CanModifyCalendarDate = canModifyCalendarDate;
      CanModifyTimeOfDay = canModifyTimeOfDay;
    }
  }
}
