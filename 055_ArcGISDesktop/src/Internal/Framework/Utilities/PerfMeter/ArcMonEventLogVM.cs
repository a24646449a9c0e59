/*
 * Backs a diagnostics pane that shows the native event log, keeps it current and filters it. On
 * activation it reads the whole log file into one collection while the native log lock is held,
 * then registers itself so each new event is pushed to Invoke. Level and text filters, and column
 * sorting, fill a second, sorted collection on a background task. While loading or filtering, the
 * view is bound to a one-item placeholder collection. All three collections are guarded by _lock,
 * which OnCreate also hands to WPF, so OnCreate must run before any background fill.
 * OnActivateTab(true) starts loading; OnActivateTab(false) saves settings and tears everything
 * down.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Utilities.PerfMeter;
using ArcGIS.Desktop.Internal.Framework.Diagnostics;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using Properties = ArcGIS.Desktop.Framework.Properties;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>
  /// Implements IGenericAsyncCallback so the native library can call Invoke with each new event's
  /// text after EventLogRegisterAMHook(this).
  /// </summary>
  internal class ArcMonEventLogVM : PropertyChangedBase, IArcMonPane, IGenericAsyncCallback
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void AccessInLockCallback();
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DllImport("DADFLib.dll")]
    internal static extern void EventLogAccessInLock(AccessInLockCallback cb);
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DllImport("DADFLib.dll")]
    internal static extern bool EventLogRegisterAMHook([MarshalAs(UnmanagedType.Interface)]IGenericAsyncCallback cb);
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DllImport("DADFLib.dll")]
    internal static extern bool EventLogUnregisterAMHook();
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DllImport("DADFLib.dll")]
    static extern bool EventLogClear();
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DllImport("DADFLib.dll")]
    static extern void EventLogGetPath([MarshalAs(UnmanagedType.BStr)] out string s);

    /// <summary>
    /// Debounce delay, in milliseconds as DelayedInvoker takes it, for filter reprocessing and for
    /// the selection detail update.
    /// </summary>
    const int cDelay = 400;
    /// <summary>
    /// Longer debounce before the current filter text is added to the recent searches list.
    /// </summary>
    const int cDelayRememberFilter = 1500;
    /// <summary>
    /// Above this many loaded events, OnRefresh switches to manual mode and stops pushed events.
    /// </summary>
    const int cMaxCountForAutoRefresh = 100000;

    RefreshMode _refreshMode = RefreshMode.auto;
    string _filterText = string.Empty;
    DelayedInvoker _delayedInvokerFilter = new DelayedInvoker(cDelay);
    DelayedInvoker _delayedInvokerSelChange = new DelayedInvoker(cDelay);
    DelayedInvoker _delayedInvokerRememberFilter = new DelayedInvoker(cDelayRememberFilter);
    RefreshMode _lastRefreshMode;
    PerfRelayCommand _clearFilterCommand;
    PerfRelayCommand _copySelectionCommand;
    PerfRelayCommand _copyAllCommand;
    PerfRelayCommand _clearLogCommand;
    PerfRelayCommand _refreshCommand;
    PerfRelayCommand _jumpToTaskCommand;
    PerfRelayCommand _jumpToHttpCommand;

    /// <summary>
    /// Every parsed event in file and arrival order.
    /// </summary>
    ObservableLogCollection<LogEventVM> _logContent = new ObservableLogCollection<LogEventVM>();
    /// <summary>
    /// Events passing the level and text filters, kept sorted so Invoke can binary-search new
    /// arrivals into place.
    /// </summary>
    SortableObservableCollection<LogEventVM> _filteredLogContent = new SortableObservableCollection<LogEventVM>();
    /// <summary>
    /// Holds only the placeholder event; the view shows it while a load or filter pass is running.
    /// </summary>
    ObservableCollection<LogEventVM> _transitionContent = new ObservableCollection<LogEventVM>();

    Task<bool> _loadFromFileTask;
    string _logFilePath = string.Empty;

    Task<bool> _processFilterTask;
    /// <summary>
    /// Volatile so the background filter loop sees a cancel set from the UI thread.
    /// </summary>
    volatile bool _processFilterCancelFlag;
    int _refreshCounter;
    /// <summary>
    /// Starts at -1 so the first ready refresh always raises EventCount.
    /// </summary>
    int _lastEventCount = -1;
    object _lock = new object();
    bool _warnEnabled = true;
    bool _infoEanbled = true;
    bool _debugEnabled = false;
    /// <summary>
    /// True while no column sort is set; with no filter as well, the view binds straight to
    /// _logContent.
    /// </summary>
    bool _sortDisabled = true;
    bool _active;

    SortableObservableCollection<LogEventVM> _selectedItems;
    ObservableCollection<string> _recentList = new ObservableCollection<string>();

    public enum RunState
    {
      startup,
      loading,
      filtering,
      ready
    }

    RunState _runState;

    /// <summary>
    /// Saved settings are read through the property setters, which may change the native log level.
    /// OnFilterChanged does nothing yet because the pane is inactive.
    /// </summary>
    public ArcMonEventLogVM()
    {
      // The level is captured before the saved settings are applied; if it was Debug, Debug stays
      // checked whatever was saved.
      var tempLevel = EventLog.EventLogGetLogLevel();

      PersistRecentSearches(true);
      PersistFilterSettings(true);

      if (tempLevel == EventType.Debug)
        _debugEnabled = true;

      _clearFilterCommand = new PerfRelayCommand(
      () => { FilterText = string.Empty; },
      () => { return HasFilterText; });
      _copyAllCommand = new PerfRelayCommand(
      () => { OnCopyAll(); },
      () => { return true; });
      _copySelectionCommand = new PerfRelayCommand(
        () => { CopySelectItemsToClipboard(); },
        () => { return (_selectedItems != null && _selectedItems.Count > 0) && NotBusy; });
      // Clears the native log and both local lists under _lock, so a pushed event cannot land
      // halfway through.
      _clearLogCommand = new PerfRelayCommand(
        () =>
        {
          lock (_lock)
          {
            EventLogClear();
            _refreshMode = RefreshMode.reset;
            _filteredLogContent.Clear();
            _logContent.Clear();
          }
        },
        () => { return NotBusy; });
      _refreshCommand = new PerfRelayCommand(
        () => { OnRefresh(true); },
        () => { return NotBusy; });

      // prime selections.
      var transitionEvent = new LogEventVM(true);
      _transitionContent.Add(transitionEvent);
    }

    string GetCurrentLogFilePath()
    {
      // Also refreshes the cached _logFilePath, which the File.Open call in the loader reuses.
      EventLogGetPath(out _logFilePath);
      return _logFilePath;
    }

    LogEventVM ParseEventEntry(string entry)
    {
      var evt = new LogEventVM(false);
      evt.Parse(entry);
      return evt;
    }

    /// <summary>
    /// Raising LogContent makes the view re-query GetActiveLog, which switches between the
    /// placeholder, filtered and full collections.
    /// </summary>
    void SetRunState(RunState mode)
    {
      _runState = mode;
      NotifyPropertyChanged(nameof(LogContent));
      NotifyPropertyChanged(nameof(NotBusy));
      NotifyPropertyChanged(nameof(EventCount));
    }

    /// <summary>
    /// A caller arriving while a load is running gets the same task, so two loads never run at
    /// once.
    /// </summary>
    Task<bool> LoadLogfileContentAsync()
    {
      if (_loadFromFileTask != null && _loadFromFileTask.IsCompleted == false)
        return _loadFromFileTask; // already running

      _loadFromFileTask = Task.Run(() =>
      {
        // hold while we process the file.
        EventLogAccessInLock(() =>
        {
          lock (_lock)
          {
            try
            { // important to disable notifications.
              // Notifications stay off during the bulk add and are always switched back on in the
              // finally block, even after an exception.
              _logContent.EnableNotifications(false);
              if (File.Exists(GetCurrentLogFilePath()))
              {
                // FileShare.ReadWrite allows the file to be opened while another handle is still
                // writing to it.
                using (FileStream fs = File.Open(_logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                  StreamReader reader = new StreamReader(fs);
                  // synch it up.
                  _refreshMode = RefreshMode.reset;
                  _logContent.Clear();
                  bool eventStart = false;
                  string entry = string.Empty;
                  string line = string.Empty;
                  // An entry starts at a line beginning with two spaces then "<Event " and ends at
                  // a line beginning "  </Event>". Lines in between are joined with CRLF and the
                  // result is trimmed. Lines outside an entry are ignored, so a three-line event
                  // becomes one three-line string.
                  while ((line = reader.ReadLine()) != null)
                  {
                    if (line.StartsWith("  <Event "))
                      eventStart = true;
                    if (eventStart)
                    {
                      entry += line;
                      entry += "\r\n";
                    }
                    if (line.StartsWith("  </Event>"))
                    {
                      entry = entry.Trim();
                      _logContent.Add(ParseEventEntry(entry));
                      entry = string.Empty;
                      eventStart = false;
                    }
                  }
                  reader.Close();
                  fs.Close();
                }
              }
            }
            catch (Exception )
            {
              
            }
            finally
            {
              _logContent.EnableNotifications(true);
            }
          }

          // call to the dadf library to register the change.
          EventLogRegisterAMHook(this);
        });

        // Task.Run unwraps this inner task, so the load always completes with true, even after a
        // swallowed failure.
        return Task.FromResult(true);
      });

      return _loadFromFileTask;
    }

    #region properties to drive view.

    public string FilterText
    {
      set
      {
        if (_filterText != value)
        {
          var clear = _filterText;
          _filterText = value;
          NotifyPropertyChanged(nameof(FilterText));
          // The XOR is true only when the text goes from empty to non-empty or back. That is when
          // HasFilterText, and so the clear command's state, changes; "a" to "ab" raises nothing.
          if (String.IsNullOrEmpty(clear) ^ String.IsNullOrEmpty(_filterText))
            _clearFilterCommand.RaiseChanged();
          OnFilterChanged();
        }
      }
      get { return _filterText; }
    }

    #region Selection

    public void OnSelectionChanged(IList selectedItems)
    {
      // An empty selection keeps the previous one, so _selectedItems is never left empty once set.
      if (selectedItems == null || selectedItems.Count == 0)
        return;

      _selectedItems = new SortableObservableCollection<LogEventVM>(selectedItems.Cast<LogEventVM>());
     _selectedItems.Sort();

      // Debounced so fast selection changes rebuild the XML detail only once.
      _delayedInvokerSelChange.Invoke( async () =>
      {
        NotifyPropertyChanged(nameof(SelectedItemXML));
      });

      _jumpToTaskCommand?.RaiseChanged();
      _jumpToHttpCommand?.RaiseChanged();
    }

    /// <summary>
    /// Stored as "w,i,d" with 1 or 0 for each level, for example "1,1,0". A saved value without
    /// exactly three parts is ignored, and a failure during read or save is swallowed.
    /// </summary>
    private void PersistFilterSettings(bool read = false)
    {
      if (read)
      {
        try
        {
          string savedSettings = Properties.Settings.Default.LogLevelFilterSettings;
          if (!string.IsNullOrEmpty(savedSettings))
          {
            string[] arr = savedSettings.Split(',');
            if (arr.Length == 3)
            {
              WarnEnabled = (arr[0] == "1");
              InfoEnabled = (arr[1] == "1");
              DebugEnabled = (arr[2] == "1");
            }
          }
        }
        catch
        {
        }
        return;
      }

      string s = string.Format("{0},{1},{2}", _warnEnabled ? '1' : '0', _infoEanbled ? '1' : '0', _debugEnabled ? '1' : '0');
      try
      {
        Properties.Settings.Default.LogLevelFilterSettings = s;
        Properties.Settings.Default.Save();
      }
      catch
      {
      }
    }
    /// <summary>
    /// Reading replaces the in-memory list with the stored one, creating empty storage first if
    /// there is none. Writing replaces the stored collection with a copy of _recentList.
    /// </summary>
    private void PersistRecentSearches(bool read = false)
    {
      if (read)
      {
        _recentList.Clear();
        try
        {
          var searchStorage = Properties.Settings.Default.DiagMonitorSearches;
          if (searchStorage == null)
            searchStorage = Properties.Settings.Default.DiagMonitorSearches = new StringCollection();
          foreach (var entry in searchStorage)
            _recentList.Add(entry);
        }
        catch
        {
        }
        NotifyPropertyChanged(nameof(RecentFilters));
        return;
      }

      try
      {
        var searchStorage = Properties.Settings.Default.DiagMonitorSearches;
        searchStorage = Properties.Settings.Default.DiagMonitorSearches = new StringCollection();
        foreach (var entry in _recentList)
          searchStorage.Add(entry);
        Properties.Settings.Default.Save();
      }
      catch
      {
      }
    }

    /// <summary>
    /// The native level becomes Warning only when Warn is the only level checked. Unchecking a
    /// level never lowers the native level.
    /// </summary>
    public bool WarnEnabled
    {
      set
      {
        if (_warnEnabled != value)
        {
          _warnEnabled = value;
          if (_warnEnabled && !_infoEanbled && !_debugEnabled)
            EventLog.EventLogSetLogLevel(EventType.Warning);
          NotifyPropertyChanged(nameof(WarnEnabled));
          OnFilterChanged();
        }
      }
      get { return _warnEnabled; }
    }

    /// <summary>
    /// Checking Info sets the native level to Information unless Debug is also checked.
    /// </summary>
    public bool InfoEnabled
    {
      set
      {
        if (_infoEanbled != value)
        {
          _infoEanbled = value;

          if (_infoEanbled && !_debugEnabled)
            EventLog.EventLogSetLogLevel(EventType.Information);

          NotifyPropertyChanged(nameof(InfoEnabled));
          OnFilterChanged();
        }
      }
      get { return _infoEanbled; }
    }

    public bool DebugEnabled
    {
      set
      {
        if (_debugEnabled != value)
        {
          _debugEnabled = value;
          if(_debugEnabled)
            EventLog.EventLogSetLogLevel(EventType.Debug);
          NotifyPropertyChanged(nameof(DebugEnabled));
          OnFilterChanged();
        }
      }
      get { return _debugEnabled; }
    }

    /// <summary>
    /// True when a level the native log currently records is unchecked, or filter text exists. With
    /// level Information, an unchecked Debug does not count, since Debug events are not recorded.
    /// Any other level falls through to the text check.
    /// </summary>
    bool IsFiltered()
    {
      var level = EventLog.EventLogGetLogLevel();
      switch (level)
      {
        case EventType.Debug:
          {
            if (_debugEnabled == false || _infoEanbled == false || _warnEnabled == false) return true;
          }
          break;
        case EventType.Information:
          {
            if (_infoEanbled == false || _warnEnabled == false) return true;
          }
          break;
        case EventType.Warning:
          {
            if (_warnEnabled == false) return true;
          }
          break;
      }

      if (!String.IsNullOrEmpty(_filterText)) return true;
      return false;
    }

    public bool NotBusy
    {
      get { return _runState != RunState.loading && _runState != RunState.filtering; }
    }

    public ObservableCollection<string> RecentFilters
    {
      get
      {
        return _recentList;
      }
    }

    public ICollection<LogEventVM> LogContent
    {
      get
      {
        return GetActiveLog();
      }
    }

    /// <summary>
    /// The placeholder wins while busy. Otherwise the filtered list is used whenever filtering or
    /// sorting is on.
    /// </summary>
    private ICollection<LogEventVM> GetActiveLog()
    {
      if (_runState == RunState.loading || _runState == RunState.filtering)
        return _transitionContent;
      if (IsFiltered() || _sortDisabled == false)
        return _filteredLogContent;
      return _logContent;
    }
    #endregion

    #endregion

    #region Event Lifestyle

    /// <summary>
    /// Deactivating saves the recent searches and level settings before Shutdown clears everything.
    /// </summary>
    public void OnActivateTab(bool isActive)
    {
      _active = isActive;
      if (isActive)
      {
        Startup();
      }
      else
      {
        PersistRecentSearches();
        PersistFilterSettings();
        Shutdown();
      }
    }

    async Task Startup()
    {
      // A second activation during a load returns at once.
      if (_runState == RunState.loading)
        return;

      SetRunState(RunState.loading);
      await LoadLogfileContentAsync(); // blocking full log into the collection.
      SetRunState(RunState.ready);
      // Runs after the state is ready so the full list can be filtered and sorted.
      await OnFilterChanged(); // account for any content, filtering, sorting.
      // A task id stored by SelectTaskID before loading is searched for only now that the content
      // exists.
      if (TaskID != 0)
        SelectTask();
    }

    void Shutdown()
    {
      // The hook is dropped first so no pushed events arrive while the lists are cleared.
      EventLogUnregisterAMHook();
      SetRunState(RunState.startup);

      if (_processFilterTask != null)
      {
        // Cancels any filter pass and blocks until it finishes, because that pass still adds to
        // _filteredLogContent.
        _processFilterCancelFlag = true;
        _processFilterTask.Wait();
      }
      lock (_lock)
      {
        _logContent.Clear();
        _filteredLogContent.Clear();
        _loadFromFileTask = null;

        // clean up the stringtable just because
        LogEventVM.ClearStringTable();
      }
    }

    public FrameworkElement OnCreate()
    {
      ArcMonEventLog page = new ArcMonEventLog() { DataContext = this };
      // Passing _lock lets WPF take the same lock when it reads collections that background
      // threads change.
      BindingOperations.EnableCollectionSynchronization(_logContent, _lock);
      BindingOperations.EnableCollectionSynchronization(_filteredLogContent, _lock);
      BindingOperations.EnableCollectionSynchronization(_transitionContent, _lock);

      return page;
    }

    public void OnDestroy()
    {
      EventLogAccessInLock(() =>
      {
        EventLogUnregisterAMHook();
      });
    }

    /// <summary>
    /// Timer-style refreshes are ignored while the tab is hidden.
    /// </summary>
    public void OnRefresh()
    {
      if (_active == false)
        return;
      OnRefresh(false);
    }

    public async void OnRefresh(bool force)
    {
      _refreshCounter++;
      // The mode is chosen again on every call: 100001 loaded events gives manual and 100000 gives
      // auto. Only a change of mode updates the caption and the hook.
      _refreshMode = _logContent.Count > cMaxCountForAutoRefresh ? RefreshMode.manual : RefreshMode.auto;

      // just because counters
      if (_lastRefreshMode != _refreshMode)
      {
        _lastRefreshMode = _refreshMode;
        string newCaption = _refreshMode == RefreshMode.manual ? Properties.Resources.Log : Properties.Resources.AutoRefreshCaption;
        PerfMeterWindow.PerfWindow.UpdateTabCaption(this, newCaption);

        if (_refreshMode == RefreshMode.manual)
        {
          // The Refresh call stands in for a full reload here.
          _logContent.Refresh(); // update to reset scroll.. rather than perform we just refresh.

          EventLogAccessInLock(() =>
          {
            EventLogUnregisterAMHook();
          });
        }
        else
        {
          EventLogAccessInLock(() =>
          {
            EventLogRegisterAMHook(this);
          });
        }

        NotifyPropertyChanged(nameof(EventCount));
        NotifyPropertyChanged(nameof(AutoRefreshVisibility));
        NotifyPropertyChanged(nameof(RefreshVisibility));
      }

      // In manual mode nothing is pushed, so the file is reloaded and refiltered, but only when
      // the call is forced.
      if (_refreshMode != RefreshMode.auto) // if not pushing events, then we do work
      {
        if (!force)
          return;  // and get out unless forced.

        SetRunState(RunState.loading);
        _refreshCommand.RaiseChanged();
        await LoadLogfileContentAsync(); // blocking 
        SetRunState(RunState.ready);
        _refreshCommand.RaiseChanged();
        OnFilterChanged();
      }

      // otherwise update the counts if they've changed.
      if (_runState == RunState.ready)
      {
        // this is a little debatable.
        int count = (IsFiltered() || _sortDisabled == false) ? _filteredLogContent.Count : _logContent.Count;
        if (count != _lastEventCount)
        {
          _lastEventCount = count;
          NotifyPropertyChanged(nameof(EventCount));
        }
      }
    }

    /// <summary>
    /// Called by the native library for each new event. It is ignored unless the pane is active and
    /// in auto mode.
    /// </summary>
    public void Invoke([MarshalAs(UnmanagedType.LPWStr)] string text)
    {
      if (_refreshMode != RefreshMode.auto || _active == false)
        return;
      lock (_lock)
      {
        text = text.Trim();
        var evt = ParseEventEntry(text);
        _logContent.Add(evt);

        // A new event joins the filtered list only when that list is the one being shown and the
        // event passes the filter.
        if (_runState == RunState.ready && (IsFiltered() || _sortDisabled == false) && IsFilterMatch(evt))
        {
          // BinarySearch returns the complement of the insert point when no equal item exists, so
          // either way the list stays in sort order.
          int index = _filteredLogContent.BinarySearch(evt);
          if (index < 0)
            _filteredLogContent.Insert(~index, evt);
          else
            _filteredLogContent.Insert(index, evt);
        }
      }
    }

    #endregion

    #region Command and State.

    /// <summary>
    /// Counts whichever collection GetActiveLog would return once ready.
    /// </summary>
    public string EventCount
    {
      get
      {
        if (IsFiltered() || _sortDisabled == false)
          return string.Format(Properties.Resources.Events, _filteredLogContent.Count.ToString());
        else
          return string.Format(Properties.Resources.Events, _logContent.Count.ToString());
      }
    }

    public Visibility AutoRefreshVisibility
    {
      get
      {
        if (_refreshMode == RefreshMode.manual)
          return Visibility.Hidden;
        return Visibility.Visible;
      }
    }

    public Visibility RefreshVisibility
    {
      get
      {
        if (_refreshMode != RefreshMode.manual)
          return Visibility.Hidden;
        return Visibility.Visible;
      }
    }

    public bool HasFilterText { get { return !string.IsNullOrEmpty(_filterText); } }

    public ICommand ClearFilterCommand { get { return _clearFilterCommand; } }
    
    public ICommand CopyCommand { get { return _copySelectionCommand; } }

    public ICommand CopyAllCommand { get { return _copyAllCommand; } }

    void OnCopyAll()
    {
      string copyXML = string.Empty;
      try
      {
        // do this manually to avoid array allocation to the full list.
        foreach (var item in LogContent)
        {
          if (item == null)
            continue;
          string xml = item.ToXML();
          copyXML += xml + "\r\n";
        }
        Clipboard.SetText(copyXML);
      }catch
      {
      }
    }

    public ICommand ClearCommand { get { return _clearLogCommand; } }

    public ICommand RefreshCommand { get { return _refreshCommand; } }

    async Task OnFilterChanged()
    {
      if (_active == false)
        return;

      // With nothing filtered and no sort, the full list is shown directly and no pass is needed.
      if (IsFiltered() == false && _sortDisabled == true)
      {
        SetRunState(RunState.ready);
        return;
      }

      // cancel the current filter.
      _processFilterCancelFlag = true;
      lock (_lock)
      {
        _filteredLogContent.Clear();
      }
      await _delayedInvokerFilter.Invoke(async () =>
      {
        SetRunState(RunState.filtering);
        _refreshCommand.RaiseChanged();
        await ProcessFilter();
        SetRunState(RunState.ready);
        _refreshCommand.RaiseChanged();
      }
      );

      _delayedInvokerRememberFilter.Invoke(() =>
      {
        // Only text longer than one character is remembered. New text goes to the front, and the
        // list is capped at 30 by dropping the oldest entry.
        if (!string.IsNullOrEmpty(_filterText) && _filterText.Length > 1)
        {
          if (!_recentList.Contains(_filterText))
          {
            _recentList.Insert(0, _filterText);
          }
          if (_recentList.Count > 30)
          {
            _recentList.RemoveAt(_recentList.Count - 1);
          }
          NotifyPropertyChanged(nameof(RecentFilters));
        }
      });

    }

    /// <summary>
    /// Returns a task that yields true if any event matched, or false when nothing is filtered or
    /// the pass was cancelled.
    /// </summary>
    Task<bool> ProcessFilter()
    {
      bool matchFound = false;
      if (IsFiltered() == false && _sortDisabled == true)
        return Task.FromResult(false);

      _processFilterCancelFlag = false;
      _processFilterTask = Task.Run(() =>
      {
        // The first pass scans a snapshot of the count without the lock, so pushed events are not
        // blocked for the whole scan.
        int count = _logContent.Count;
        for (int i = 0; i < count; ++i)
        {
          // test cancel flag.
          if (_processFilterCancelFlag == true)
            return false;

          var evt = _logContent[i];
          if (IsFilterMatch(evt))
          {
            _filteredLogContent.Add(evt);
            matchFound = true;
          }
        }

        // now sync up anything that was added to the _logContent while processing.
        lock (_lock)
        {
          // pickup any thrown events
          for (int i = count; i < _logContent.Count; ++i)
          {
            if (_processFilterCancelFlag == true)
              return false;

            var evt = _logContent[i];
            if (IsFilterMatch(evt))
            {
              _filteredLogContent.Add(evt);
              matchFound = true;
            }
          }

          // proper sort
          Sort();
        }

        return matchFound;
      });
      return _processFilterTask;
    }

    /// <summary>
    /// The event's type is checked against the unchecked levels first, then the event must contain
    /// the filter text.
    /// </summary>
    bool IsFilterMatch(LogEventVM evt)
    {
      var eventtype = evt.TypeIndex;
      if (_debugEnabled == false && eventtype == EventType.Debug) return false;
      if (_infoEanbled == false && eventtype == EventType.Information) return false;
      if (_warnEnabled == false && eventtype == EventType.Warning) return false;
      if (!evt.Contains(_filterText))
        return false;
      return true;
    }

    void CopySelectItemsToClipboard()
    {
      if (_selectedItems == null || _selectedItems.Count == 0)
        return;

      string copyXML = string.Empty;
      try
      {
        foreach (var item in _selectedItems)
        {
          string xml = item.ToXML();
          copyXML += xml + "\r\n";

        }
        Clipboard.SetText(copyXML);
      }catch
      {
      }
    }

    /// <summary>
    /// Details are shown only for exactly one selected item; otherwise the text is empty.
    /// </summary>
    public string SelectedItemXML
    {
      get
      {
        if (_selectedItems == null || _selectedItems.Count != 1) // less than 0, or more than 1 selection.
          return "";
        var evt = _selectedItems[0];
        if (evt != null)
          return evt.ToXML();
        return string.Empty;
      }
    }

    public void ConfigureSort(LogEventVM.SortColumn sortCol, SortOrder order)
    {
      // Sorting counts as off only with no column, no order and no active filter.
      _sortDisabled = sortCol == LogEventVM.SortColumn.none && order == SortOrder.unspecified && !IsFiltered();
      LogEventVM.ConfigureSort(sortCol, order, _sortDisabled == false);
      OnFilterChanged();
    }

    void Sort()
    {
      // The filtered list is sorted only when LogEventVM reports that a sort is configured.
      if (LogEventVM.IsSorted == false)
        return;

      _filteredLogContent.Sort();
    }

    #endregion

    #region Jumps

    LogEventVM _selectedItem;
    public LogEventVM SelectedItem
    {
      set
      {
        if (_selectedItem != value)
        {
          _selectedItem = value;
          NotifyPropertyChanged(nameof(SelectedItem));
        }
      }
      get { return _selectedItem; }
    }

    long TaskID = 0;
    /// <summary>
    /// Only stores the id; Startup looks for it after loading.
    /// </summary>
    internal async void SelectTaskID(long taskID)
    {
      TaskID = taskID;
    }

    /// <summary>
    /// Selects the first shown event with the stored task id, or shows a warning if there is none.
    /// The id is then cleared so the search runs once.
    /// </summary>
    void SelectTask()
    {
      SelectedItem = null;
      foreach (var evt in LogContent)
      {
        if (evt == null)
          continue;
        if (evt.TaskSequenceID == TaskID)
        {
          SelectedItem = evt;
          break;
        }
      }
      if (SelectedItem == null)
        MessageBox.Show(PerfMeterWindow.PerfWindow,
          Properties.Resources.NoItemFound,
          Properties.Resources.WarningCaption,
          MessageBoxButton.OK);

      TaskID = 0;
    }

    /// <summary>
    /// Created on first use. It is enabled when the first selected event has a nonzero task id.
    /// </summary>
    public ICommand JumpToTaskCommand
    {
      get
      {
        if (_jumpToTaskCommand == null)
        {
          _jumpToTaskCommand = new PerfRelayCommand(
            () => { JumpToTask(); },
            () =>
            {
              if (_selectedItems?.Count > 0)
              {
                var evt = _selectedItems[0];
                if (evt != null && evt.TaskSequenceID != 0)
                  return true;
              }
              return false;
            });
        }
        return _jumpToTaskCommand;
      }
    }

    /// <summary>
    /// Sends the first selected event's task id to PerfMeterVM.Current.SelectTask.
    /// </summary>
    void JumpToTask()
    {
      if (_selectedItems != null && _selectedItems[0] != null)
      {
        var evtVM = (_selectedItems[0]);
        if (evtVM != null)
        {
          long taskid = evtVM.TaskSequenceID;
          PerfMeterVM.Current.SelectTask(taskid);
        }
      }
    }

    /// <summary>
    /// Uses the same enable rule as JumpToTaskCommand, based on the first selected event's task id.
    /// </summary>
    public ICommand JumpToHttpCommand
    {
      get
      {
        if (_jumpToHttpCommand == null)
        {
          _jumpToHttpCommand = new PerfRelayCommand(
            () => { JumpToHttp(); },
            () =>
            {
              if (_selectedItems?.Count > 0)
              {
                var evt = _selectedItems[0];
                if (evt != null && evt.TaskSequenceID != 0)
                  return true;
              }
              return false;
            });
        }
        return _jumpToHttpCommand;
      }
    }

    /// <summary>
    /// Sends the first selected event's task id to PerfMeterVM.Current.ActivateHttp.
    /// </summary>
    void JumpToHttp()
    {
      if (_selectedItems != null && _selectedItems[0] != null)
      {
        var evtVM = (_selectedItems[0]);
        if (evtVM != null)
        {
          long taskid = evtVM.TaskSequenceID;
          PerfMeterVM.Current.ActivateHttp(taskid);
        }
      }
    }
    #endregion
  }
}
