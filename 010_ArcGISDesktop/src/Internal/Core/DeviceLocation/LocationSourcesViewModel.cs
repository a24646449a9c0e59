/*
 * Options page view model for choosing a serial-port GNSS receiver as the device location source
 * and setting an accuracy threshold with a display unit. InitializeAsync reads the stored user
 * settings, builds items for the machine's COM ports and reselects the stored port, then detects
 * GNSS status on a background task. It adds devices reporting Ready to LocationDevices and only
 * then starts WMI plug-and-play watchers that add or remove devices as hardware changes.
 * CommitAsync turns the page state into new DeviceLocationUserSettings and re-initializes the
 * provider only when something differs. Uninitialize disposes on a background task held in a
 * static field, and the next detection pass waits for it. Background and WMI threads check
 * _isDisposed and the shared _bps cancellation before touching shared state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows.Input;
using System.Runtime;
using System.Management;
using System.Runtime.Versioning;
using System.IO.Ports;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  public class LocationSourcesViewModel : Page
  {
    /// <summary>
    /// Set once by Dispose; background detection, WMI handlers and the port loop check it to stop
    /// early.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// Fallback unit code used whenever no usable display unit is selected or found.
    /// </summary>
    private const int _meterUnitPECode = 9001;

    #region Commands

    private RelayCommand _helpCmd;
    private RelayCommand _addGNSSComPortCmd;
    private RelayCommand _showSystemSettingsCmd;
    private RelayCommand _showLocationSourcePropertiesCmd;

    //ICommands
    public ICommand HelpCmd { get { return _helpCmd; } }
    public ICommand ShowSystemSettingsCmd { get { return _showSystemSettingsCmd; } }
    public ICommand ShowLocationSourcePropertiesCmd { get { return _showLocationSourcePropertiesCmd; } }
    public ICommand AddGNSSComPortCmd { get { return _addGNSSComPortCmd; } }

    #endregion

    private LocationSourceItemViewModel _selectedLSVM;
    private Task _loadGNSSDevicesTask;

    public LocationSourcesViewModel()
    {
      _helpCmd = new RelayCommand(() => OnShowHelp());

      _showSystemSettingsCmd = new RelayCommand(() => OnShowSystemSettings());

      // Properties can only be shown for a real device, not for the None entry or when nothing is
      // selected.
      _showLocationSourcePropertiesCmd = new RelayCommand(async () => await OnShowLocationSourceProperties(),
        () => { return (_selectedLSVM != null && _selectedLSVM != _noneLSVM); });

      // Enabled only after LoadSerialPorts or a WMI event has counted at least one COM port.
      _addGNSSComPortCmd = new RelayCommand(async () => await OnAddGNSSComPort(),
        () => { return _numComPortsOnMachine > 0; });

      // Snapshot of the map linear units offered as choices for the accuracy threshold unit.
      _linearUnits = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.ToList();
    }

    ~LocationSourcesViewModel()
    {
      Dispose(true);
    }

    /// <summary>
    /// Teardown order matters: the flag goes first so running loops bail out, detection is
    /// cancelled and awaited before the watchers and items are disposed. A second call does
    /// nothing.
    /// </summary>
    internal void Dispose(bool garbageCollection = false)
    {
      if (_isDisposed) return;
      _isDisposed = true;

      _bps?.CancellationTokenSource?.Cancel();

      // Blocks until the background detection pass has exited, so it cannot add items or start
      // watchers after teardown.
      _loadGNSSDevicesTask?.Wait();

      SubscribeToPlugAndPlayDeviceEvents(false);

      _locationDevices?.ForEachEx(x => x.Dispose(garbageCollection));

      // Commands are disconnected only on an explicit dispose, not when called from the finalizer.
      if (!garbageCollection)
      {
        _helpCmd?.Disconnect(); 
        _showSystemSettingsCmd?.Disconnect();
        _showLocationSourcePropertiesCmd?.Disconnect();
        _addGNSSComPortCmd?.Disconnect();
      }
    }

    protected internal override async Task CommitAsync()
    {
      _selectedLSVM?.Dispose(false);

      await base.CommitAsync();

      var settings = DeviceLocationService.InternalInstance.UserSettings;

      // Choosing the None entry saves a null source, which means no location device.
      var locationSource = SelectedLocationDevice == _noneLSVM ? null : SelectedLocationDevice?.SerialPortInfo;

      var opts = new DeviceLocationUserSettings(settings);

      // Falls back to the meter code when no unit is selected or the selected unit has no
      // LinearUnit.
      opts.AccuracyThresholdUnit = _selectedaccuracyThresholdUnit?.LinearUnit != null ? _selectedaccuracyThresholdUnit.PECode : _meterUnitPECode;
      opts.DeviceLocationSource = locationSource;
      // The threshold is stored in meters, so the value typed in the selected unit is converted,
      // e.g. a threshold entered in a non-meter unit is saved as its meter equivalent.
      opts.DeviceLocationProperties.AccuracyThreshold = DeviceLocationUtil.ToMeters(_accuracyThreshold, opts.AccuracyThresholdUnit);

      // The provider is re-initialized only when the source or its properties differ from the
      // current settings, so an unchanged commit leaves a running stream alone.
      if (DeviceLocationUtil.IsDeviceLocationSourceModified(opts) 
        || DeviceLocationUtil.IsDeviceLocationPropertiesModified(opts))
      {
        await DeviceLocationService.InternalInstance.ReInitLocationProvider(opts);
      }
    }

    protected internal override void Uninitialize()
    {
      base.Uninitialize();

      // Disposal runs off the UI thread at high priority; the task is kept in the static
      // _disposeTask so a later page's detection can wait for it.
      _disposeTask = BackgroundTask.Run(TaskPriority.high, () => Dispose(), _bps.Progressor);
    }
    
    private static Task _disposeTask;

    /// <summary>
    /// Sentinel "no device" entry. It is added to the list first and compared by reference
    /// throughout.
    /// </summary>
    private NoneLocationSourceViewModel _noneLSVM = new NoneLocationSourceViewModel();

    private bool _isBusyDetectingDevices;

    /// <summary>
    /// Shared progressor whose cancellation token Dispose cancels and which is passed to every
    /// DetectGNSSStatus call.
    /// </summary>
    private BackgroundProgressorSource _bps = new BackgroundProgressorSource(p => {});

    /// <summary>
    /// Number of COM ports last seen; it gates AddGNSSComPortCmd and is refreshed by
    /// LoadSerialPorts and both WMI handlers.
    /// </summary>
    private int _numComPortsOnMachine;
    /// <summary>
    /// COM port of the currently configured serial source, passed to items and dialogs as
    /// ActiveComPort.
    /// </summary>
    private string _currentlyStreamingComPort = string.Empty;
    /// <summary>
    /// Class GUIDs compared against a removed device's ClassGuid in DeviceRemovedEvent; only those
    /// two classes trigger removal.
    /// </summary>
    private readonly string _usbClassID = "{4d36e978-e325-11ce-bfc1-08002be10318}";
    private readonly string _bluetoothClassID = "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}";

    protected internal override async Task InitializeAsync()
    {
      // Set before any await so the page shows busy until DetectGNSSDevicesAsync clears it on the
      // dispatcher.
      IsBusyDetectingDevices = true;

      await base.InitializeAsync();

      _locationDevices.AddEx(_noneLSVM);

      var settings = DeviceLocationService.InternalInstance.UserSettings;

      if (settings.DeviceLocationSource == null)
      {
        SelectedLocationDevice = _noneLSVM;
      }

      // Looks up the stored unit code, then the meter code; unit can still be null, in which case
      // meters are used for the conversion below.
      var unit = _linearUnits.FirstOrDefault(p => p.PECode == settings.AccuracyThresholdUnit);

      if (unit == null)
      {
        unit = _linearUnits.FirstOrDefault(p => p.PECode == _meterUnitPECode);
      }

      SelectedAccuracyThresholdUnit = unit;

      // Converts the stored meter threshold into the selected display unit for editing.
      AccuracyThreshold = DeviceLocationUtil.FromMeters(settings.DeviceLocationProperties.AccuracyThreshold,
                                                        unit != null 
                                                        ? unit.PECode 
                                                        : _meterUnitPECode);

      //load serial devices and setup for the custom port
      var devices = await LoadSerialPorts();

      var sources = devices;

      var portProperties = DeviceLocationService.InternalInstance.UserSettings.DeviceLocationSource as SerialPortInfo;
      if (portProperties != null)
      {
        // Matches the stored port to a fresh port item by COM name, ignoring case, and copies the
        // stored serial settings onto it before selecting it.
        var portInfo = sources.FirstOrDefault(x => x.SerialPortInfo != null 
          && !string.IsNullOrEmpty(x.SerialPortInfo.ComPort) 
          && string.Equals(x.SerialPortInfo.ComPort, portProperties.ComPort, StringComparison.InvariantCultureIgnoreCase));

        if (portInfo != null && portInfo != _noneLSVM)
        {
          portInfo.SerialPortInfo.CopyFrom(portProperties);
          SelectedLocationDevice = portInfo;
        }
      }

      // The selected device is listed at once, without waiting for GNSS detection.
      if (SelectedLocationDevice != null)
      {
        _locationDevices.AddEx(SelectedLocationDevice);
      }

      if (SelectedLocationDevice == null)
      {
        SelectedLocationDevice = _noneLSVM;
      }

      // Set after all initial assignments so that only user changes of the selected device mark
      // the page modified.
      isSelectedLocationDeviceInitialized = true;

      // Clears the modified state raised by the AccuracyThreshold and unit setters during loading.
      IsModified = false;

      if (FrameworkApplication.TestMode)
      {
        //lets do this synchronously for automated tests
        DetectGNSSDevicesAsync(sources);
        return;
      }

      // Normal path: detection runs on a background task, kept so Dispose can wait for it.
      _loadGNSSDevicesTask = BackgroundTask.Run(TaskPriority.high, () => DetectGNSSDevicesAsync(sources), _bps.Progressor);
    }

    /// <summary>
    /// Reads a port's default baud rate from the property set keyed by port name, whose value is a
    /// nested set holding "BAUDRATE". Returns 0 for a missing port, set or key, and the caller then
    /// keeps the item's default.
    /// </summary>
    private int DefaultBaudRate(string commport, INativePropertySet nativePropSet)
    {
      if (string.IsNullOrEmpty(commport) || nativePropSet == null)
      {
        return 0;
      }

      if (nativePropSet != null && nativePropSet.ContainsKey(commport))
      {
        //props for the com port
        var cp = nativePropSet.GetValue(commport) as INativePropertySet;
        if (cp != null)
        {
          if (cp.ContainsKey("BAUDRATE"))
          {
            // A value that cannot convert throws here; LoadSerialPorts catches it and returns the
            // items built so far.
            return Convert.ToInt32(cp.GetValue("BAUDRATE"));
          }
        }
      }
      return 0;
    }

    /// <summary>
    /// Builds one item per detected port name with any desktop default baud rate applied. Any
    /// exception, or disposal mid-loop, returns the items collected so far, possibly none.
    /// </summary>
    private async Task<List<LocationSourceItemViewModel>> LoadSerialPorts()
    {
      List<LocationSourceItemViewModel> sources = new List<LocationSourceItemViewModel>();

      try
      {
        var currentLS = DeviceLocationService.InternalInstance.UserSettings.DeviceLocationSource;
        var serialLS = currentLS as SerialPortDeviceLocationSource;
        if (serialLS != null)
        {
          _currentlyStreamingComPort = serialLS.ComPort;
        }

        // Reset before detection so an empty or failed port query leaves the add command disabled.
        _numComPortsOnMachine = 0;

        var ports = DeviceLocationService.InternalInstance.DetectorService.GetPortNames();

        if (ports == null || ports.Length == 0) return sources;

        _numComPortsOnMachine = ports.Length;

        var lls = CoreModule.Current.DeviceLocationListenerService;

        //query desktop for the device default configs
        var nativePropSet = await QueuedTask.Run(() => { return lls.QuerySerialPortDefaultConfigs(ports); });

        foreach (var port in ports)
        {
          var serialSource = DeviceLocationUtil.CreateSerialPortInfo(port, null);
          if (serialSource == null)
            continue;

          if (_isDisposed)
            return sources;

          var bauds = DefaultBaudRate(port, nativePropSet);
          if (bauds > 0)
          {
            serialSource.BaudRate = bauds;
          }

          sources.Add(new LocationSourceItemViewModel(serialSource) { ActiveComPort = _currentlyStreamingComPort });
        }
      }
      catch {}

      return sources;
    }

    /// <summary>
    /// Runs synchronously on the calling thread despite its name. It checks GNSS status for all
    /// candidate ports in parallel, lists those reporting Ready, and then hands back to the UI
    /// thread.
    /// </summary>
    private void DetectGNSSDevicesAsync(List<LocationSourceItemViewModel> sources)
    {
      //called in parallel by async tasks
      if (_isDisposed)
        return;

      if (sources == null || sources.Count == 0) return;

      try
      {
        //wait for the last task to finish
        if (_disposeTask != null && !_disposeTask.IsCompleted)
        {
          // Waits for a previous page's background Dispose, so the old watchers are gone before
          // new ones start.
          _disposeTask.Wait();
        }
        _disposeTask = null;

        // Each source probes its port in parallel, sharing _bps so Dispose can cancel the probes.
        Parallel.ForEach(sources, ld => ld.DetectGNSSStatus(_bps));

        foreach (var ld in sources)
        {
          if (_isDisposed)
            break;

          if (ld.DeviceStatus == GNSSStatus.Ready)
          {
            _locationDevices.AddEx(ld);
          }
        }
      }
      catch { }
      finally
      {
        // Runs even when detection threw, so the busy flag is cleared and the watchers are started
        // unless the page was disposed.
        if (!_isDisposed)
        {
          Application.Current.Dispatcher.Invoke(() =>
          {
            IsBusyDetectingDevices = false;
            SubscribeToPlugAndPlayDeviceEvents(true);
          });
        }
      }
    }

    #region System and IO Events

    /// <summary>
    /// WMI event watchers that poll every 2 seconds for plug-and-play devices being created or
    /// deleted.
    /// </summary>
    private ManagementEventWatcher _pnpInsertWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'"));
    private ManagementEventWatcher _pnpRemoveWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'"));

    /// <summary>
    /// true attaches the handlers and starts both watchers, skipped once disposed or cancelled;
    /// false detaches, stops and disposes them and is called from Dispose.
    /// </summary>
    private void SubscribeToPlugAndPlayDeviceEvents(bool subscribe = true)
    {
      if (subscribe)
      {
        if (_isDisposed || (_bps?.CancellationTokenSource != null && _bps.CancellationTokenSource.IsCancellationRequested))
          return;

        _pnpInsertWatcher.EventArrived += DeviceInsertedEvent;
        _pnpInsertWatcher.Start();

        _pnpRemoveWatcher.EventArrived += DeviceRemovedEvent;
        _pnpRemoveWatcher.Start();
      }
      else
      {
        _pnpInsertWatcher.EventArrived -= DeviceInsertedEvent;
        _pnpInsertWatcher.Stop();
        _pnpInsertWatcher.Dispose();

        _pnpRemoveWatcher.EventArrived -= DeviceRemovedEvent;
        _pnpRemoveWatcher.Stop();
        _pnpRemoveWatcher.Dispose();
      }
    }

    /// <summary>
    /// Runs on a WMI thread for any plug-and-play arrival. It refreshes the port count, finds
    /// serial ports whose DeviceID is not yet listed, probes them and lists those reporting Ready
    /// on the dispatcher.
    /// </summary>
    private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
    {
      if (_isDisposed) return;

      List<LocationSourceItemViewModel> newSourcesToDetect = new List<LocationSourceItemViewModel>();
      try
      {
        Application.Current.Dispatcher.Invoke(() => IsBusyDetectingDevices = true);

        var currentComPorts = SerialPort.GetPortNames()?.Distinct()?.ToArray();
        if (currentComPorts != null)
        {
          _numComPortsOnMachine = currentComPorts.Length;
        }

        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM WIN32_SerialPort"))
        {
          //search for new devices
          var devices = searcher.Get()?.OfType<ManagementBaseObject>()?.ToList();
          // Returning here still passes through the finally block, so the busy flag is cleared.
          if (devices == null || devices.Count == 0)
            return;

          foreach (var dev in devices)
          {
            string deviceId = dev.GetPropertyValue("DeviceID") as string;

            // Existing items are matched by COM port name, ignoring case; only unmatched ports
            // become candidates.
            var source = _locationDevices.FirstOrDefaultEx(x => string.Equals(x.SerialPortInfo.ComPort, deviceId, StringComparison.InvariantCultureIgnoreCase));

            if (source == null)
            {
              var serSource = DeviceLocationUtil.CreateSerialPortInfo(dev, null);
              if (serSource == null)
                continue;

              source = new LocationSourceItemViewModel(serSource, true);

              newSourcesToDetect.Add(source);
            }
          }
        }  

        // New candidates are probed one after another on the WMI thread, not in parallel.
        newSourcesToDetect.ForEach(x => x.DetectGNSSStatus(_bps));
      }
      catch { }
      finally
      {
        if (!_isDisposed)
        {
          Application.Current.Dispatcher.Invoke(() =>
          {
            IsBusyDetectingDevices = false;

            if (newSourcesToDetect.Count > 0)
            {
              foreach (var x in newSourcesToDetect)
              {
                if (x.DeviceStatus == GNSSStatus.Ready)
                {
                  _locationDevices.AddEx(x);
                }
              }
            }
          });
        }
      }
    }

    /// <summary>
    /// Runs on a WMI thread. A listed device is removed only when the deleted entity's class GUID
    /// is one of the two class fields and its PNPDeviceID matches exactly.
    /// </summary>
    private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
    {
      if (_isDisposed) return;

      try
      {
        var obj = e.NewEvent["TargetInstance"] as ManagementBaseObject;
        if (obj == null) return;

        string classGuid = obj["ClassGuid"] as string;

        if (string.Equals(classGuid, _usbClassID, StringComparison.InvariantCulture)
          || string.Equals(classGuid, _bluetoothClassID, StringComparison.InvariantCulture))
        {
          string pnpDeviceId = obj["PNPDeviceID"] as string;
          if (!string.IsNullOrEmpty(pnpDeviceId))
          {
            var remove = _locationDevices.FirstOrDefaultEx(x => x.SerialPortInfo.PNPDeviceId == pnpDeviceId);
            if (remove != null)
            {
              // Removing the selected device falls back to None, which marks the page modified
              // once initialized.
              if (remove == SelectedLocationDevice)
              {
                SelectedLocationDevice = _noneLSVM;
              }
              _locationDevices.RemoveEx(remove);
            }
          }
        }
      }
      catch { }

      // The port count is refreshed even if the lookup above threw or matched nothing.
      var currentComPorts = SerialPort.GetPortNames()?.Distinct()?.ToArray();
      if (currentComPorts != null)
      {
        _numComPortsOnMachine = currentComPorts.Length;
      }
    }

    #endregion

    private void OnShowSystemSettings()
    {
      try
      {
        //open bluetooth settings
        Process.Start(new ProcessStartInfo
        {
          FileName = Path.Combine(Environment.SystemDirectory, "cmd.exe"),
          WindowStyle = ProcessWindowStyle.Hidden,
          UseShellExecute = false,
          CreateNoWindow = true,
          Arguments = "/C start ms-settings:bluetooth"
        });
      }
      catch { }
    }

    private void OnShowHelp()
    {
      FrameworkApplication.ShowHelpTopic("120002605");
    }

    /// <summary>
    /// Edits the selected device's serial settings in a modal dialog and writes them back only when
    /// the dialog returns true.
    /// </summary>
    private async Task OnShowLocationSourceProperties()
    {
      //show properties
      LocationSourceItemViewModel lsvm = SelectedLocationDevice;

      if (lsvm == null) return;

      var propVM = new LocationSourceConfigurationViewModel() { ActiveComPort = _currentlyStreamingComPort };
      await propVM.Initialize(lsvm.SerialPortInfo, null);

      DialogManager.ShowDialog(propVM, this, null);

      if (propVM.DialogResult.HasValue)
      {
        if (propVM.DialogResult.Value)
        {
          lsvm.SerialPortInfo.BaudRate = propVM.SelectedBaudRate;
          lsvm.SerialPortInfo.DataBits = propVM.SelectedDataBits;
          lsvm.SerialPortInfo.Parity = propVM.SelectedParity;
          lsvm.SerialPortInfo.StopBits = propVM.SelectedStopBits;
          lsvm.SerialPortInfo.SpatialReferenceXml = propVM.SpatialReferenceXml;
          // The antenna height unit goes straight into the shared user settings, not into the
          // page, and the height is then stored in meters using that unit.
          DeviceLocationService.InternalInstance.UserSettings.AntennaHeightUnit = propVM.SelectedAntennaHeightUnit?.LinearUnit != null 
                                                    ? propVM.SelectedAntennaHeightUnit.PECode 
                                                    : _meterUnitPECode;
          lsvm.SerialPortInfo.AntennaHeight = DeviceLocationUtil.ToMeters(propVM.AntennaHeight,
                                                                          DeviceLocationService.InternalInstance.UserSettings.AntennaHeightUnit);

          // The page is marked modified only if the dialog reports a change.
          if (propVM.IsModified)
          {
            lsvm.IsModified = true;
            IsModified = true;
          }
        }
      }
      // Disposed after the dialog closes, whatever its result.
      propVM.Dispose();
    }

    /// <summary>
    /// Offers a dialog listing all currently detected ports so the user can add a port by hand. The
    /// chosen port is listed, configured, forced Ready and selected.
    /// </summary>
    private async Task OnAddGNSSComPort()
    {
      if (_numComPortsOnMachine < 1) return;

      try
      {
        var devices = await LoadSerialPorts();
        List<SerialPortInfo> sources = new List<SerialPortInfo>();
        foreach (var d in devices)
        {
          if (d == _noneLSVM) continue;
          // The dialog receives new SerialPortInfo objects built from each item's info rather than
          // the item objects themselves.
          sources.Add(new SerialPortInfo(d.SerialPortInfo));
        }

        //update port properties if the current port with props already exists a com port in the list.
        if (SelectedLocationDevice != null && SelectedLocationDevice != _noneLSVM)
        {
          var curComPort = SelectedLocationDevice.SerialPortInfo.ComPort;
          var sl = sources.FirstOrDefault(x => !string.IsNullOrEmpty(x.ComPort) && string.Equals(x.ComPort, curComPort, StringComparison.InvariantCultureIgnoreCase));
          if (sl != null)
          {
            sl.CopyFrom(SelectedLocationDevice.SerialPortInfo);
          }
        }

        var propVM = new LocationSourceConfigurationViewModel() { ActiveComPort = _currentlyStreamingComPort };
        await propVM.Initialize(null, sources);
        DialogManager.ShowDialog(propVM, this, null);
        if (propVM.DialogResult.HasValue)
        {
          if (propVM.DialogResult.Value)
          {
            // Reuses an existing list entry for the chosen COM name, ignoring case, and otherwise
            // adds a new one.
            var spi = _locationDevices.FirstOrDefaultEx(x => string.Equals(x.SerialPortInfo.ComPort, propVM.SelectedSerialPortInfo.ComPort, StringComparison.InvariantCultureIgnoreCase));
            if (spi == null)
            {
              spi = new LocationSourceItemViewModel(propVM.SelectedSerialPortInfo) { ActiveComPort = _currentlyStreamingComPort };
              _locationDevices.AddEx(spi);
            }

            spi.IsUserAddedDevice = true;
            spi.SerialPortInfo.BaudRate = propVM.SelectedBaudRate;
            spi.SerialPortInfo.DataBits = propVM.SelectedDataBits;
            spi.SerialPortInfo.Parity = propVM.SelectedParity;
            spi.SerialPortInfo.StopBits = propVM.SelectedStopBits;
            spi.SerialPortInfo.SpatialReferenceXml = propVM.SpatialReferenceXml;
            // Marked Ready without probing, so a user-added port is selectable even when detection
            // did not find it.
            spi.DeviceStatus = GNSSStatus.Ready;
            ((DeviceLocationService)(object)DeviceLocationService.Instance).UserSettings.AntennaHeightUnit = propVM.SelectedAntennaHeightUnit?.LinearUnit != null 
                                                    ? propVM.SelectedAntennaHeightUnit.PECode 
                                                    : _meterUnitPECode;
            spi.SerialPortInfo.AntennaHeight = DeviceLocationUtil.ToMeters(propVM.AntennaHeight,
                                                                           ((DeviceLocationService)(object)DeviceLocationService.Instance).UserSettings.AntennaHeightUnit);
            SelectedLocationDevice = spi;
            spi.IsModified = propVM.IsModified;
            // The page is always marked modified here, since the selection and the settings
            // changed.
            IsModified = true;
          }
        }
        propVM.Dispose();
      }
      catch { }
    }

    public ThreadSafeObservableCollection<LocationSourceItemViewModel> LocationDevices
    {
      get { return _locationDevices; }
      set
      {
        SetProperty(ref _locationDevices, value, () => LocationDevices);
      }
    }
    /// <summary>
    /// Bound device list, changed from background and WMI threads; the None entry is added first.
    /// </summary>
    private ThreadSafeObservableCollection<LocationSourceItemViewModel> _locationDevices = new ThreadSafeObservableCollection<LocationSourceItemViewModel>();

    private bool isSelectedLocationDeviceInitialized;

    public LocationSourceItemViewModel SelectedLocationDevice
    {
      get { return _selectedLSVM; }
      set
      {
        // Marks the page modified only on an actual change after initialization.
        if (SetProperty(ref _selectedLSVM, value, () => SelectedLocationDevice))
        {
          if (isSelectedLocationDeviceInitialized)
          {
            IsModified = true;
          }
        }
      }
    }

    private double _accuracyThreshold;

    public double AccuracyThreshold
    {
      get { return _accuracyThreshold; }
      set
      {
        // Any real change to the threshold marks the page modified, including the assignment
        // during InitializeAsync, which is reset afterwards.
        if (SetProperty(ref _accuracyThreshold, value, () => AccuracyThreshold))
          IsModified = true;
      }
    }

    private LinearDisplayUnit _selectedaccuracyThresholdUnit;
    private List<LinearDisplayUnit> _linearUnits;

    public List<LinearDisplayUnit> LinearUnits
    {
      get { return _linearUnits; }
    }

    public LinearDisplayUnit SelectedAccuracyThresholdUnit
    {
      get { return _selectedaccuracyThresholdUnit; }
      // Same modified rule as AccuracyThreshold; CommitAsync uses this unit's PE code to convert
      // the threshold to meters.
      set { if (SetProperty(ref _selectedaccuracyThresholdUnit, value, () => SelectedAccuracyThresholdUnit))
          IsModified = true; }
    }

    public bool IsBusyDetectingDevices
    {
      get { return _isBusyDetectingDevices; }
      // Background paths set this through the dispatcher, not directly from their own threads.
      internal set
      {
        SetProperty(ref _isBusyDetectingDevices, value, () => IsBusyDetectingDevices);
      }
    }
  }
}
