/*
 * Holds the query settings for the network elements explorer (travel mode, time usage, day of
 * week, calendar date, time of day and time reference) and turns them back into a
 * NetworkQuerySettingsData value. Initialize copies a data value into the bound properties, builds
 * the travel mode list sorted by context type and then name, and records that value as
 * ActiveModelDataValue. After a write-back, UpdateActiveModelDataValue rebuilds a data value from
 * the current properties and reports whether it differs from the recorded one. TimeUsage drives
 * the derived Uses flags, which are announced again whenever it changes. Each travel mode is
 * wrapped in TravelModeContextViewModel, which shows a localized label for the None context type.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;


namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  #region TravelModeContextViewModel
  public sealed class TravelModeContextViewModel : ViewModelBase
  {
    public TravelModeContextViewModel(TravelModeContextData data)
    {
      Model = data;
    }

    #region public properties
    /// <summary>
    /// Model
    /// </summary>
    public TravelModeContextData TMContextData => (TravelModeContextData)Model;
    public TravelModeContextType TMContextType => TMContextData.ContextType;
    public string Name => TMContextData.Name;
    public string DisplayName
    {
      get
      {
        // A None context shows the localized none label rather than its stored name, so the
        // no-travel-mode choice reads the same whatever name the data carries.
        if (TMContextType == TravelModeContextType.None)
          return NetworkElementsExploreDockPaneViewRes.NetworkQuerySettings_TravelMode_None;
        return Name;
      }
    }
    #endregion
  }
  #endregion

  #region NetworkQuerySettingsViewModel
  /// <summary>
  /// Wraps <see cref="NetworkQuerySettingsData"/> for UIs in the "Network Elements" Explore dockpane
  /// </summary>
  public sealed class NetworkQuerySettingsViewModel : PropertyChangedBase
  {
    #region private fields
    #region backing properties
    private TravelModeContextViewModel _travelModeContext;
    private NASynchronizeUsageType _timeUsage;
    private DayOfWeek _dayOfWeek;
    private DateTime _calendarDate;
    private DateTime _timeOfDay;
    private NATimeReferenceUsageFlag _timeReferenceUsage;
    private bool _isFilterSet;
    #endregion

    /// <summary>
    /// Created once in the constructor and disconnected in the finalizer; each run flips
    /// IsFilterSet.
    /// </summary>
    private readonly RelayCommand _toggleIsFilterSetCmd;

    #region candidates
    private ObservableCollection<TravelModeContextViewModel> _tmContextCandidates;
    private ObservableCollection<NASynchronizeUsageType> _timeUsageCandidates;
    private ObservableCollection<NATimeReferenceUsageFlag> _timeReferenceUsageCandidates;
    private ObservableCollection<DayOfWeek> _daysOfWeek;
    #endregion
    #endregion

    #region constructors
    /// <summary>
    /// Passes the default NetworkQuerySettingsData, with no travel mode array and no time
    /// reference.
    /// </summary>
    public NetworkQuerySettingsViewModel() : this(default) { }

    public NetworkQuerySettingsViewModel(NetworkQuerySettingsData networkQuerySettingsData,
      TravelModeContextData[] travelModeContextDataArray = null,
      bool canUseTimeReference = false)
    {
      // Initialize fills the settings and the travel mode candidates. The time usage, time
      // reference and day lists below are fixed and built only here, so a later call to Initialize
      // does not rebuild them.
      Initialize(networkQuerySettingsData, travelModeContextDataArray, canUseTimeReference);

      // candidates
      var tuCandidates = new NASynchronizeUsageType[]
      {
        NASynchronizeUsageType.None,
        NASynchronizeUsageType.CustomDateAndTimeOfDay,
        NASynchronizeUsageType.DayOfWeek,
        NASynchronizeUsageType.Today,
        NASynchronizeUsageType.Now
      };
      TimeUsageCandidates = new ObservableCollection<NASynchronizeUsageType>(tuCandidates);

      var trCandidates = new NATimeReferenceUsageFlag[]
      {
        NATimeReferenceUsageFlag.DateTimeIsLocal,
        NATimeReferenceUsageFlag.DateTimeIsUTC
      };
      TimeReferenceUsageCandidates = new ObservableCollection<NATimeReferenceUsageFlag>(trCandidates);

      // NAEnumConverter is asked for the days of the week starting from Monday.
      DaysOfWeek = new ObservableCollection<DayOfWeek>(
        NAEnumConverter.DaysOfWeek(DayOfWeek.Monday));

      // Commands
      _toggleIsFilterSetCmd = new RelayCommand(() => { IsFilterSet = !IsFilterSet; }, () => true, true, true);
    }

    /// <summary>
    /// Can be called again to load another data value. It overwrites every setting, replaces
    /// ActiveModelDataValue and builds a fresh travel mode list, but leaves IsFilterSet as it was.
    /// </summary>
    internal void Initialize(NetworkQuerySettingsData networkQuerySettingsData,
      TravelModeContextData[] travelModeContextDataArray = null,
      bool canUseTimeReference = false)
    {
      // initialize private fields
      ActiveModelDataValue = networkQuerySettingsData;
      TimeUsage = networkQuerySettingsData.TimeUsage;
      DayOfWeek = networkQuerySettingsData.DayOfWeek;
      CalendarDate = networkQuerySettingsData.CalendarDate;
      TimeOfDay = networkQuerySettingsData.TimeOfDay;
      CanUseTimeReference = canUseTimeReference;
      // CanUseTimeReference raises no change notice of its own, and the TimeUsage setter announces
      // UsesTimeReference only when TimeUsage actually changes, so it is announced here.
      NotifyPropertyChanged(nameof(UsesTimeReference));
      TimeReferenceUsage = networkQuerySettingsData.TimeReferenceUsage;

      // Travel mode candidates
      var activeTM = networkQuerySettingsData.FindMatchedTravelMode(travelModeContextDataArray);
      // A null array gives an empty list, so no travel mode is selected.
      var tmContextCandidates = travelModeContextDataArray?.Select(tmd => new TravelModeContextViewModel(tmd)).ToList();
      if (tmContextCandidates == null)
        tmContextCandidates = new List<TravelModeContextViewModel>();

      var qTravelModeContexts = tmContextCandidates;
      // The match index refers to the array's original order, so the selection is taken before
      // sorting; the chosen object stays the same after the list is reordered. A negative index
      // means no match and leaves the selection null.
      TravelModeContext = (activeTM >= 0) ? qTravelModeContexts[activeTM] : null;

      // Sorted
      qTravelModeContexts.Sort(
        (a, b) =>
        {
          // Orders by the underlying value of the context type first and then by name, ignoring
          // case, so "walk" and "Walk" of the same type compare equal.
          if (a.TMContextType < b.TMContextType)
            return -1;
          if (a.TMContextType > b.TMContextType)
            return 1;

          // Casing be damned!
          return StringComparer.InvariantCultureIgnoreCase.Compare(a.Name, b.Name);
        });

      TravelModeContextCandidates = new ObservableCollection<TravelModeContextViewModel>(qTravelModeContexts);
    }

    /// <summary>
    /// Disconnects the toggle command when the view model is finalized.
    /// </summary>
    ~NetworkQuerySettingsViewModel()
    {
      _toggleIsFilterSetCmd.Disconnect();
    }
    #endregion

    #region public properties
    public TravelModeContextViewModel TravelModeContext
    {
      get => _travelModeContext;
      set => SetProperty(ref _travelModeContext, value, () => TravelModeContext);
    }

    public NASynchronizeUsageType TimeUsage
    {
      get => _timeUsage;
      set
      {
        // The dependent flags are announced again only when the value really changes.
        if (SetProperty(ref _timeUsage, value, () => TimeUsage))
        {
          NotifyPropertyChanged(nameof(IsTimeAware));
          NotifyPropertyChanged(nameof(UsesDayOfWeek));
          NotifyPropertyChanged(nameof(UsesCalendarDate));
          NotifyPropertyChanged(nameof(UsesTimeOfDay));
          NotifyPropertyChanged(nameof(UsesTimeReference));
        }
      }
    }

    /// <summary>
    /// ViewModel's model value as of the last call / set to <see cref="UpdateActiveModelDataValue"/>.  Used to 
    /// determine whether the model is, in fact, dirty.
    /// </summary>
    public NetworkQuerySettingsData ActiveModelDataValue { get; set; }

    #region candidates
    public ObservableCollection<TravelModeContextViewModel> TravelModeContextCandidates
    {
      get => _tmContextCandidates;
      set => SetProperty(ref _tmContextCandidates, value, () => TravelModeContextCandidates);
    }
    public ObservableCollection<NASynchronizeUsageType> TimeUsageCandidates
    {
      get => _timeUsageCandidates;
      set => SetProperty(ref _timeUsageCandidates, value, () => TimeUsageCandidates);
    }
    public ObservableCollection<NATimeReferenceUsageFlag> TimeReferenceUsageCandidates
    {
      get => _timeReferenceUsageCandidates;
      set => SetProperty(ref _timeReferenceUsageCandidates, value, () => TimeReferenceUsageCandidates);
    }
    public ObservableCollection<DayOfWeek> DaysOfWeek
    {
      get => _daysOfWeek;
      set => SetProperty(ref _daysOfWeek, value, () => DaysOfWeek);
    }
    #endregion

    public DayOfWeek DayOfWeek
    {
      get => _dayOfWeek;
      set => SetProperty(ref _dayOfWeek, value, () => DayOfWeek);
    }

    public DateTime CalendarDate
    {
      get => _calendarDate;
      set => SetProperty(ref _calendarDate, value, () => CalendarDate);
    }

    public DateTime TimeOfDay
    {
      get => _timeOfDay;
      set => SetProperty(ref _timeOfDay, value, () => TimeOfDay);
    }

    public NATimeReferenceUsageFlag TimeReferenceUsage
    {
      get => _timeReferenceUsage;
      set => SetProperty(ref _timeReferenceUsage, value, () => TimeReferenceUsage);
    }

    /// <summary>
    /// NotSpecified counts as not time aware, the same as None.
    /// </summary>
    public bool IsTimeAware => ((TimeUsage != NASynchronizeUsageType.None) && (TimeUsage != NASynchronizeUsageType.NotSpecified));
    
    public bool UsesDayOfWeek => (TimeUsage == NASynchronizeUsageType.DayOfWeek);
    public bool UsesCalendarDate => (TimeUsage == NASynchronizeUsageType.CustomDateAndTimeOfDay);
    /// <summary>
    /// Time of day applies to a custom date, to a day of week and to Today. Now does not use it.
    /// </summary>
    public bool UsesTimeOfDay => (UsesDayOfWeek || UsesCalendarDate || (TimeUsage == NASynchronizeUsageType.Today));
    internal bool CanUseTimeReference { get; set; }
    public bool UsesTimeReference => (IsTimeAware && CanUseTimeReference);

    public bool IsFilterSet
    {
      get => _isFilterSet;
      set => SetProperty(ref _isFilterSet, value, () => IsFilterSet);
    }

    public ICommand ToggleIsFilterSetCmd => _toggleIsFilterSetCmd;
    #endregion

    #region public methods

    /// <summary>
    /// Call after write-back has succeeded.
    /// </summary>
    /// <returns><c>true</c> if model value has changed (and <see cref="ActiveModelDataValue"/> updated).</returns>
    /// <remarks>
    /// Call <see cref="UpdateActiveModelDataValue"/> in write-back callback.
    /// </remarks>
    internal bool UpdateActiveModelDataValue()
    {
      // For example, if only TimeOfDay changed since the last call, the new value differs,
      // replaces ActiveModelDataValue and true is returned; a second call with no edits in between
      // returns false.
      var md = QueryNextModelDataValue();
      if (!md.Equals(ActiveModelDataValue))
      {
        ActiveModelDataValue = md;
        return true;
      }
      return false;
    }

    private NetworkQuerySettingsData QueryNextModelDataValue()
    {
      // With no travel mode selected, the stored context type is None and the stored name is
      // empty.
      return new NetworkQuerySettingsData(
        TravelModeContext?.TMContextType ?? TravelModeContextType.None,
        TravelModeContext?.Name ?? string.Empty,
        TimeUsage,
        DayOfWeek,
        CalendarDate,
        TimeOfDay,
        TimeReferenceUsage);
    }
    #endregion
  }
  #endregion
}
