/*
 * Acts as the view model of a dock pane that listens to the device location service and turns
 * incoming NMEA snapshots into bindable state: connection status, satellite counts, average SNR
 * and a list of tracked satellites keyed by Id. The constructor builds four detail items, and the
 * pane initializes, uninitializes and resets each of them along with itself; only the selected
 * item is handed each accepted snapshot. Logging to a feature class is started and stopped through
 * two relay commands that run on QueuedTask, call the listener service and publish started or
 * stopped events. InitializeAsync registers the listener and subscribes to source changes, and
 * UninitializeAsync undoes both after uninitializing the items.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Core.DeviceLocation.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  public class DeviceLocationContentProvider : DockPane, IDeviceLocationServiceListener, IDeviceLocationLogger
  {
    /// <summary>
    /// Lets UpdateProperties be queued on the UI dispatcher through BeginInvoke with the snapshot
    /// as its single argument.
    /// </summary>
    private delegate void UpdatePropertiesDelegate(NMEASnapshot ss);

    private bool _hasActiveDeviceLocation = false;

    private bool _isDeviceConnected = false;

    private LocationDetailsItem _selectedSharkFinItem;

    /// <summary>
    /// Holds the last queued UpdateProperties call; while it is Pending or Executing, newer
    /// snapshots schedule nothing, so at most one property update waits at a time and the counts of
    /// the snapshots in between are dropped.
    /// </summary>
    private DispatcherOperation _dispatcherOperation;

    public static string DAMLID { get => $"esri_mapping_deviceLocationInfoDockPane"; }

    #region public accessors

    public bool HasActiveDeviceLocation
    {
      get => _hasActiveDeviceLocation;
      set
      {
        SetProperty(ref _hasActiveDeviceLocation, value, () => HasActiveDeviceLocation);
      }
    }

    public LocationDetailsItem SelectedSharkFinItem
    {
      get => _selectedSharkFinItem;
      set => SetProperty(ref _selectedSharkFinItem, value, () => SelectedSharkFinItem);
    }

    public ObservableCollection<LocationDetailsItem> SharkFinItems
    {
      get => _sharkFinItems;
      set
      {
        SetProperty(ref _sharkFinItems, value, () => SharkFinItems);
      }
    }

    private string _connectionStatusString = string.Empty;
    public string ConnectionStatusString
    {
      get => _connectionStatusString;
      set => SetProperty(ref _connectionStatusString, value, () => ConnectionStatusString);
    }

    public bool IsDeviceConnected
    {
      get => _isDeviceConnected;
      set => SetProperty(ref _isDeviceConnected, value, () => IsDeviceConnected);
    }

    private int? _satellitesInView = 0;
    public int? SatellitesInView
    {
      get => _satellitesInView;
      set => SetProperty(ref _satellitesInView, value, () => SatellitesInView);
    }

    private int? _satellitesInUse = 0;
    public int? SatellitesInUse
    {
      get => _satellitesInUse;
      set => SetProperty(ref _satellitesInUse, value, () => SatellitesInUse);
    }

    /// <summary>
    /// Edited from the listener callback only through the Ex methods, with one entry per satellite
    /// Id.
    /// </summary>
    private ThreadSafeObservableCollection<SatelliteVehicle> _satellites = new ThreadSafeObservableCollection<SatelliteVehicle>();
    public ThreadSafeObservableCollection<SatelliteVehicle> Satellites
    {
      get { return _satellites; }
    }

    /// <summary>
    /// Shows NotApplicable until a snapshot carries both the in-use and the in-view count.
    /// </summary>
    private string _satellitesUsedVisible = DeviceLocationRes.NotApplicable;
    public string SatellitesUsedVisibleCount
    {
      get => _satellitesUsedVisible;
      set => SetProperty(ref _satellitesUsedVisible, value, () => SatellitesUsedVisibleCount);
    }

    private string _averageSNR = DeviceLocationRes.NotApplicable;
    public string AverageSNR
    {
      get => _averageSNR;
      set => SetProperty(ref _averageSNR, value, () => AverageSNR);
    }

    private ObservableCollection<LocationDetailsItem> _sharkFinItems = new ObservableCollection<LocationDetailsItem>();
    private RelayCommand _startLoggingCmd;
    private RelayCommand _stopLoggingCmd;
    public RelayCommand StartLoggingCmd
    {
      get
      {
        return _startLoggingCmd;
      }
    }

    public RelayCommand StopLoggingCmd
    {
      get
      {
        return _stopLoggingCmd;
      }
    }

    private ItemInfoValue _outputFeatureClass;
    public ItemInfoValue OutputFeatureClass
    {
      get => _outputFeatureClass;
      set
      {
        SetProperty(ref _outputFeatureClass, value, () => OutputFeatureClass);
        // This check runs even when SetProperty saw no change: a null or empty catalog path shows
        // the prompt to pick a feature class, and any other path resets the elapsed-time text to
        // 00:00:00.
        if (string.IsNullOrEmpty(_outputFeatureClass.catalogPath))
        {
          LogDataStatusMessage = DeviceLocationRes.LogDataToFeatureClass;
        }
        else
        {
          LogDataStatusMessage = $"{DeviceLocationRes.LogDataElapsedTime} 00:00:00";
        }
      }
    }

    private bool _isBusyLoggingData;
    public bool IsBusyLoggingData
    {
      get => _isBusyLoggingData;
      set => SetProperty(ref _isBusyLoggingData, value, () => IsBusyLoggingData);
    }

    private string _logDataStatusMessage = DeviceLocationRes.LogDataToFeatureClass;
    public string LogDataStatusMessage
    {
      get { return _logDataStatusMessage; }
      set => SetProperty(ref _logDataStatusMessage, value, () => LogDataStatusMessage);
    }

    #endregion public accessors

    public DeviceLocationContentProvider()
      : base()
    {
      UpdateCaption();

      // The log data item is kept in a field as well, because OnStartLogging reads its sample
      // interval settings; items are added in list order and the first one added becomes the
      // initial selection.
      _logDataViewModel = new LogDataViewModel(this);
      _sharkFinItems.Add(new DeviceLocationInformationViewModel(this));
      _sharkFinItems.Add(new SatelliteStrengthViewModel(this));
      _sharkFinItems.Add(new SatelliteLocationsViewModel(this));
      _sharkFinItems.Add(_logDataViewModel);

      _selectedSharkFinItem = _sharkFinItems.FirstOrDefault();

      // Start can execute only when an output path is set and no logging is running, and stop only
      // while logging; both predicates read the backing fields directly.
      _startLoggingCmd = new RelayCommand(async () => await OnStartLogging(), () => !string.IsNullOrEmpty(_outputFeatureClass.catalogPath) && !_isBusyLoggingData);
      _stopLoggingCmd = new RelayCommand(async () => await OnStopLogging(), () => _isBusyLoggingData);
    }

    ~DeviceLocationContentProvider()
    {
      // The finalizer passes true, which skips disconnecting the commands; they are disconnected
      // only when Dispose is called with its default of false.
      Dispose(true);
    }

    internal void Dispose(bool garbageCollection = false)
    {
      if (!garbageCollection)
      {
        _startLoggingCmd?.Disconnect();
        _stopLoggingCmd?.Disconnect();
      }
    }

    private void UpdateCaption()
    {
      Caption = DeviceLocationRes.LocationDetailsPaneTitle;
    }

    protected async internal override Task InitializeAsync()
    {
      await base.InitializeAsync();
      // The listener is registered first, then the pane follows source changes;
      // HasActiveDeviceLocation is true only when a location source is configured in user
      // settings.
      await DeviceLocationService.InternalInstance.AddLocationServiceListener(this);

      DeviceLocationSourceChangedEvent.Subscribe(OnLocationSourceChanged);
      HasActiveDeviceLocation = (DeviceLocationService.InternalInstance.UserSettings.DeviceLocationSource != null);
      _sharkFinItems.ToList().ForEach(x => x.Initialize());
    }

    protected async internal override Task UninitializeAsync()
    {
      // Items are uninitialized before the listener is removed, the reverse of InitializeAsync,
      // where they are initialized last.
      _sharkFinItems.ToList().ForEach(x => x.Uninitialize());
      await DeviceLocationService.InternalInstance.RemoveLocationServiceListener(this);

      DeviceLocationSourceChangedEvent.Unsubscribe(OnLocationSourceChanged);
      await base.UninitializeAsync();
    }

    private void OnLocationSourceChanged(DeviceLocationSourceChangedEventArgs args)
    {
      HasActiveDeviceLocation = (DeviceLocationService.InternalInstance.UserSettings.DeviceLocationSource != null);
      ResetData();
      UpdateCaption();

      // Registering again after a source change lets the pane receive data from the new source;
      // the returned task is not awaited, so the handler returns before registration finishes.
      DeviceLocationService.InternalInstance.AddLocationServiceListener(this);
    }

    /// <summary>
    /// Clears the summary strings and the satellite list and resets every item; SatellitesInUse and
    /// SatellitesInView keep their last values until the next update.
    /// </summary>
    private void ResetData()
    {
      AverageSNR = DeviceLocationRes.NotApplicable;
      SatellitesUsedVisibleCount = DeviceLocationRes.NotApplicable;
      _satellites.ClearEx();
      _sharkFinItems.ToList().ForEach(x => x.ResetData());
    }

    /// <summary>
    /// Runs on the UI dispatcher. For example, 8 satellites in use and 12 in view are passed as 8
    /// and 12 to SatellitesUsedVisibleStringFormat, and if either count is null the text is
    /// NotApplicable. An average SNR of 35.5 becomes "35.5000" through the F4 format.
    /// </summary>
    private void UpdateProperties(NMEASnapshot ss)
    {
      IsDeviceConnected = true;
      ConnectionStatusString = DeviceLocationRes.ConnectionStatusConnected;
      SatellitesInUse = ss.NumSatelliteVehiclesInUse;
      SatellitesInView = ss.NumSatelliteVehiclesInView;

      if (SatellitesInUse.HasValue && SatellitesInView.HasValue)
      {
        SatellitesUsedVisibleCount = string.Format(DeviceLocationRes.SatellitesUsedVisibleStringFormat, SatellitesInUse.Value, SatellitesInView.Value);
      }
      else
      {
        SatellitesUsedVisibleCount = DeviceLocationRes.NotApplicable;
      }

      AverageSNR = (ss.AverageSNR.HasValue ? ss.AverageSNR.Value.ToString("F4") : DeviceLocationRes.NotApplicable);
    }

    /// <summary>
    /// Does nothing if logging is already running. With UseSampleInterval off, the interval and the
    /// PE code are both 0. Any exception from StartLogging ends the task with no state changed, and
    /// a non-empty result string is shown as a message instead of starting. Only an empty result
    /// sets the busy flag, disables the log data item, records the start time and publishes the
    /// started event.
    /// </summary>
    private Task OnStartLogging()
    {
      if (IsBusyLoggingData)
      {
        return Task.CompletedTask;
      }

      return QueuedTask.Run(() =>
      {
        double sampleInterval = (_logDataViewModel.UseSampleInterval ? _logDataViewModel.SampleIntervalValue : 0.0);
        int pecode = _logDataViewModel.UseSampleInterval ? _logDataViewModel.SelectedSampleIntervalUnit.PECode : 0;

        string startLoggingResult = string.Empty;
        try
        {
          var outputFeatureClass = OutputFeatureClass;
          // The value is copied into a local so it can be passed by ref; whatever StartLogging
          // writes back into that local is not stored in OutputFeatureClass.
          startLoggingResult = CoreModule.Current.DeviceLocationListenerService.StartLogging(ref outputFeatureClass, sampleInterval, pecode);
        }
        catch (Exception)
        {
          // Catch all for when device is disconnected
          return;
        }

        if (!string.IsNullOrEmpty(startLoggingResult))
        {
          MessageBox.Show(startLoggingResult, DeviceLocationRes.LogDataPaneTitle);
          return;
        }

        IsBusyLoggingData = true;
        _logDataViewModel.IsEnabled = false;
        _logDataStartingTime = DateTime.Now;

        DeviceLocationLoggingStartedEvent.Publish(new System.EventArgs());
      });
    }

    internal Task OnStopLogging()
    {
      if (!IsBusyLoggingData)
      {
        return Task.CompletedTask;
      }

      // The status text and flags are reset before StopLogging is called, and the stopped event is
      // published last; the method does nothing when no logging is running.
      return QueuedTask.Run(() =>
      {
        LogDataStatusMessage = $"{DeviceLocationRes.LogDataElapsedTime} 00:00:00";
        IsBusyLoggingData = false;
        _logDataViewModel.IsEnabled = true;
        CoreModule.Current.DeviceLocationListenerService.StopLogging();
        DeviceLocationLoggingStoppedEvent.Publish(new System.EventArgs());
      });
    }

    void IDeviceLocationServiceListener.OnDeviceLocationFieldChange(NMEASnapshot snapshot)
    {
      // Snapshots are ignored while the pane is hidden, so the satellite list and counts keep the
      // values from the last snapshot that was handled.
      if (!IsVisible)
      {
        return;
      }

      if (snapshot == null)
      {
        return;
      }

      // The snapshot is a complete "new" snapshot so we can just update
      //  our local copy of the SVs.
      int numSVsInView = snapshot.NumSatelliteVehiclesInView.HasValue ? snapshot.NumSatelliteVehiclesInView.Value : 0;
      // Records every Id seen in this snapshot so satellites that are no longer reported can be
      // dropped afterwards; a null or zero in-view count skips the loop entirely.
      List<int> satellitesFromSanpshot = new List<int>();

      if (numSVsInView > 0)
      {
        foreach (var sv in snapshot.SatelliteVehicles)
        {
          // A satellite that is already tracked is updated in place, which keeps its entry in the
          // bound collection.
          var existing = _satellites.FirstOrDefaultEx(x => x.Id == sv.Id);
          if (existing != null)
          {
            existing.Update(sv.Elevation, sv.Azimuth, sv.SignalToNoiseRatio);
          }
          else
          {
            _satellites.AddEx(new SatelliteVehicle(sv));
          }

          satellitesFromSanpshot.Add(sv.Id);
        }
      }

      // Remove any extra SVs we don't need
      if (_satellites.CountEx > 0 && numSVsInView < _satellites.CountEx)
      {
        // We maintain a copy of the existing SVs and we check if any of them weren't
        //  seen in the snapshot.  If they are not included in the snapshot then they
        //  need removed.
        List<SatelliteVehicle> satellitesToRemove = new List<SatelliteVehicle>();
        // Removal is checked only when more satellites are tracked than are in view. For example,
        // with 9 tracked and 8 in view, the single tracked Id missing from the snapshot is
        // collected here and then removed below, so the collection is never changed while
        // ForEachEx walks it.
        _satellites.ForEachEx(x =>
        {
          if (!satellitesFromSanpshot.Contains(x.Id))
          {
            satellitesToRemove.Add(x);
          }
        });

        // So anything that was found to be missing from the snapshot is removed
        //  from the existing satellites.
        if (satellitesToRemove.Count > 0)
        {
          foreach (var sr in satellitesToRemove)
          {
            _satellites.RemoveEx(sr);
          }
        }
      }

      // Schedules a UI update only when no earlier one is still waiting or running.
      bool ok = true;
      if (_dispatcherOperation != null)
      {
        if (_dispatcherOperation.Status == DispatcherOperationStatus.Pending || _dispatcherOperation.Status == DispatcherOperationStatus.Executing)
        {
          ok = false;
        }
      }

      if (ok)
      {
        _dispatcherOperation = System.Windows.Application.Current.Dispatcher.BeginInvoke(new UpdatePropertiesDelegate(UpdateProperties), snapshot);
      }

      // The selected item gets the snapshot directly on the listener's calling thread, not through
      // the dispatcher.
      SelectedSharkFinItem?.OnDeviceLocationFieldChange(snapshot);

      if (_isBusyLoggingData)
      {
        // Elapsed time is measured from _logDataStartingTime. For example, 1 hour, 2 minutes and 5
        // seconds renders as 01:02:05 after the label.
        var elapsedTimeSpan = DateTime.Now.Subtract(_logDataStartingTime);
        LogDataStatusMessage = DeviceLocationRes.LogDataElapsedTime + elapsedTimeSpan.ToString(@"hh\:mm\:ss", CultureInfo.CurrentCulture);
      }
    }

    void IDeviceLocationServiceListener.OnDeviceLocationConnectionStateChange(esriStreamingConnectionState connState)
    {
      // Only the Open and Ready states count as connected; every other state shows the
      // disconnected status.
      var isConnected = false;
      string status = DeviceLocationRes.ConnectionStatusDisconnected;

      if (connState == esriStreamingConnectionState.esriStreamingConnectionOpen
        || connState == esriStreamingConnectionState.esriStreamingConnectionReady)
      {
        status = DeviceLocationRes.ConnectionStatusConnected;
        isConnected = true;
      }

      IsDeviceConnected = isConnected;

      // IsDeviceConnected is set on the calling thread, while the status string is set through a
      // blocking Dispatcher.Invoke on the UI thread.
      System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
      {
        ConnectionStatusString = status;
      }));
    }

    private LogDataViewModel _logDataViewModel;

    #region Logging Runtime API

    public bool IsLogging => IsBusyLoggingData;

    public FeatureClass QueryLoggingTarget()
    {
      // Throws when called on the wrong thread; it returns null when the listener service reports
      // a zero handle for the current output, and otherwise wraps the handle in a FeatureClass.
      Interop.ThrowOnWrongThread();

      var outputFeatureClass = _outputFeatureClass;
      var loggingDestinationHandle = CoreModule.Current.DeviceLocationListenerService.QueryLoggingDestinationHandle(ref outputFeatureClass);
      if (loggingDestinationHandle == System.IntPtr.Zero)
      {
        return null;
      }

      return Interop.CreateWrapperOnDataHandle<FeatureClass>(loggingDestinationHandle, false);
    }

    #endregion Logging Runtime API

    /// <summary>
    /// Starts at construction time and is overwritten each time logging starts successfully.
    /// </summary>
    private DateTime _logDataStartingTime = DateTime.Now;
  }
}
