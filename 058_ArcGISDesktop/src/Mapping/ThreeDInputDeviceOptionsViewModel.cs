/*
 * Backs an options page for 3D input devices: it edits the stereo cursor Z settings, picks a mouse
 * model, and maps that model's buttons to commands. Field initializers first read values from the
 * stored user settings. The constructor then reloads the shared display settings, takes a
 * snapshot, and replaces the stereo cursor fields from them. InitializeAsync builds the list of
 * command choices and starts a half-second timer that polls for the connected device. Button edits
 * go straight into the module's device manager, while CommitAsync writes settings, the serialized
 * mapping and the display profile only when the page is modified. Uninitialize resets the device
 * manager when the page closes without a commit.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.M3D;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Setters follow one pattern: SetProperty returns true only when the value actually changes, and
  /// only then is IsModified raised. Assigning an equal value therefore leaves the page unmodified,
  /// and CommitAsync then saves nothing.
  /// </summary>
  internal class ThreeDInputDeviceOptionsViewModel : Page
  {
    #region Constructor
    public ThreeDInputDeviceOptionsViewModel()
    {
        _displaySettings = DisplaySettings.Instance;
        // The shared display settings are loaded before the snapshot below is taken, so the
        // snapshot and the fields seeded afterwards start from the same values.
        _displaySettings.LoadFromProfile(false, true);
        //memento
        _originalDisplaySettings = new DisplaySettingsProperties();
        _originalDisplaySettings.InitSettings(_displaySettings);

        // pull from the "model" - not from settings; we want to enforce settings are loaded into the display settings class
        _useDefaultStereoCursorZDelta = _displaySettings.UseDefaultStereoCursorZDelta;
        _stereoCursorZDelta = _displaySettings.StereoCursorZDelta;
        _stereoCursorZDeltaUnitsPECode = _displaySettings.StereoCursorZDeltaUnitsPECode;
        _stereoCursorZAccelerationFactor = _displaySettings.StereoCursorZAccelerationFactor;
        // Only these five stereo cursor values are replaced here. _mouseType and
        // _stereoMouseInvertWheelScrolling keep what their initializers read from
        // Settings.Default, because field initializers run before the constructor body.
        _stereoCursorZDecelerationFactor = _displaySettings.StereoCursorZDecelerationFactor;
    }
    #endregion

    #region Private fields

    private DisplaySettings _displaySettings;
    private DisplaySettingsProperties _originalDisplaySettings;

    /// <summary>
    /// The stored integer is cast without a range check. An undefined value is replaced by
    /// StealthS4 the first time the MouseType getter runs.
    /// </summary>
    private MouseType _mouseType = (MouseType)Settings.Default.Default3DMouseType;
    private bool _useDefaultStereoCursorZDelta = Settings.Default.UseDefaultStereoCursorZDelta;
    private double _stereoCursorZDelta = Settings.Default.StereoCursorZDelta;
    private int _stereoCursorZDeltaUnitsPECode = Settings.Default.StereoCursorZDeltaUnitsPECode;
    private double _stereoCursorZAccelerationFactor = Settings.Default.StereoCursorZAccelerationFactor;
    private double _stereoCursorZDecelerationFactor = Settings.Default.StereoCursorZDecelerationFactor;
    private bool _stereoMouseInvertWheelScrolling = Settings.Default.StereoMouseInvertWheelScrolling;

    /// <summary>
    /// Being static, this field is shared by every instance of the page. InitializeAsync overwrites
    /// it with a new timer, and Uninitialize stops whichever timer it holds at that moment.
    /// </summary>
    private static DispatcherTimer _timer;
    private IViewerService _viewerService;
    /// <summary>
    /// Set only when CommitAsync actually saves. Uninitialize reads it to decide whether unsaved
    /// device manager edits must be discarded.
    /// </summary>
    private bool _isCommitted;
    private string _connectedDevice;
    private Dictionary<int, string> _stereoCursorZDeltaUnitOptions;

    private Dictionary<MouseType, string> _mouseTypes;
    private Entry _selectedMBtnEntry;
    private CustomizeCommand _selectedCustomizeCommand;
    /// <summary>
    /// Stays null until UserAddedStereoMouseCommandIDs is first read, which fills it from the
    /// stored command list.
    /// </summary>
    private StringCollection _userAddedStereoMouseCommandIDs = null;
    /// <summary>
    /// The device ID seen on the previous timer tick. It starts at 0, so the first tick counts as a
    /// change whenever a device is present.
    /// </summary>
    private uint _connectedDevID = 0;

    #endregion

    #region Public properties

    public bool StereoCursorSettingsIsExpanded { get; private set; } = true;

    private string _selectedMBFnID = string.Empty;

    public bool ShowStereoMouseInvertWheelOpt { get; private set; }

    public bool UseDefaultStereoCursorZDelta
    {
      get { return _useDefaultStereoCursorZDelta; }
      set
      {
        if (SetProperty(ref _useDefaultStereoCursorZDelta, value, () => UseDefaultStereoCursorZDelta))
        {
          IsModified = true;
        }
      }
    }

    public double StereoCursorZDelta
    {
      get { return _stereoCursorZDelta; }
      set
      {
        if (SetProperty(ref _stereoCursorZDelta, value, () => StereoCursorZDelta))
        {
          IsModified = true;
        }
      }
    }

    public int StereoCursorZDeltaUnitsPECode
    {
      get { return _stereoCursorZDeltaUnitsPECode; }
      set
      {
        if (SetProperty(ref _stereoCursorZDeltaUnitsPECode, value, () => StereoCursorZDeltaUnitsPECode))
        {
          IsModified = true;
        }
      }
    }

    public double StereoCursorZAccelerationFactor
    {
      get { return _stereoCursorZAccelerationFactor; }
      set
      {
        if (SetProperty(ref _stereoCursorZAccelerationFactor, value, () => StereoCursorZAccelerationFactor))
        {
          IsModified = true;
        }
      }
    }

    public double StereoCursorZDecelerationFactor
    {
      get { return _stereoCursorZDecelerationFactor; }
      set
      {
        if (SetProperty(ref _stereoCursorZDecelerationFactor, value, () => StereoCursorZDecelerationFactor))
        {
          IsModified = true;
        }
      }
    }

    public bool StereoMouseInvertWheelScrolling
    {
      get { return _stereoMouseInvertWheelScrolling; }
      set
      {
        if (SetProperty(ref _stereoMouseInvertWheelScrolling, value, () => StereoMouseInvertWheelScrolling))
        {
          IsModified = true;
        }
      }
    }

    public MouseType MouseType
    {
      get
      {
        // The fallback writes the field directly without raising a change notification. For
        // example, a stored value outside the enum shows StealthS4, but the page is not marked
        // modified by this.
        if (!Enum.IsDefined(typeof(MouseType), _mouseType))
          _mouseType = MouseType.StealthS4;
        return _mouseType;
      }
      set
      {
        if (SetProperty(ref _mouseType, value, () => MouseType))
        {
          // The button map and the picture both depend on the model, so bound views must re-read
          // them whenever the model changes.
          NotifyPropertyChanged("MouseButtonMapping");
          NotifyPropertyChanged("MouseImageSource");
          IsModified = true;
        }
      }
    }

    public string ConnectedDevice
    {
      get
      {
        return _connectedDevice;
      }
      set
      {
        SetProperty(ref _connectedDevice, value, () => ConnectedDevice);
      }
    }

    public ImageSource MouseImageSource
    {
      get
      {
        // Each model has its own resource key. A model without a branch here, or a resource that
        // is missing or not an ImageSource, yields null.
        if (MouseType == MouseType.StealthS1)
          return Application.Current.Resources["StealthMouseS1-340"] as ImageSource;
        else if (MouseType == MouseType.StealthS2)
          return Application.Current.Resources["StealthMouseS2-340"] as ImageSource;
        else if (MouseType == MouseType.StealthS3)
          return Application.Current.Resources["StealthMouseS3-340"] as ImageSource;
        else if (MouseType == MouseType.StealthS4)
          return Application.Current.Resources["StealthMouseS4-340"] as ImageSource;
        else if (MouseType == MouseType.SoftMouse)
          return Application.Current.Resources["SoftMouse-340"] as ImageSource;
        return null;
      }
    }

    public Dictionary<int, string> StereoCursorZDeltaUnitOptions
    {
      get
      {
        // Built once on first read. Keys are the linear units' PE codes and values their plural
        // names. Dictionary.Add throws if two units share a code.
        if (_stereoCursorZDeltaUnitOptions == null)
        {
          _stereoCursorZDeltaUnitOptions = new Dictionary<int, string>();
          foreach (var displayUnit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
          {
            _stereoCursorZDeltaUnitOptions.Add(displayUnit.PECode, displayUnit.DisplayNamePlural);
          }
        }
        return _stereoCursorZDeltaUnitOptions;
      }
    }

    public Dictionary<MouseType, string> MouseTypes
    {
      get
      {
        if (_mouseTypes == null)
        {
          _mouseTypes = new Dictionary<MouseType, string>();
          _mouseTypes.Add(MouseType.StealthS1, NavigationOptionsViewRes.StealthS1);
          _mouseTypes.Add(MouseType.StealthS2, NavigationOptionsViewRes.StealthS2);
          _mouseTypes.Add(MouseType.StealthS3, NavigationOptionsViewRes.StealthS3);
          _mouseTypes.Add(MouseType.StealthS4, NavigationOptionsViewRes.StealthS4);
          _mouseTypes.Add(MouseType.SoftMouse, NavigationOptionsViewRes.SoftMouse);
        }
        return _mouseTypes;
      }
    }

    public List<Entry> MouseButtonMapping
    {
      get
      {
        // The four Stealth models collapse to one DevType, so they share a single button map. A
        // model mapping to a type the device manager doesn't hold returns null.
        DevType devType = GetDeviceType(MouseType);

        if (MappingModule.Current.DeviceManager.Devices.Keys.Contains(devType))
        {
          // ToList creates a new list on every read, so a binding refreshed by a
          // MouseButtonMapping notification receives a fresh list.
          return MappingModule.Current.DeviceManager.Devices[devType].ButMap.Values.ToList();
        }

        return null;
      }
    }

    public Entry SelectedMBtnEntry
    {
      get { return _selectedMBtnEntry; }
      set 
      { 
        if (SetProperty(ref _selectedMBtnEntry, value, () => SelectedMBtnEntry))
        {
           // Picking an entry only shows its current function. The entry's CID becomes
           // SelectedMBFnID, and because the CID then equals the found option's ID, the setter
           // below leaves the device unchanged. A null entry or a null CID gives the empty ID.
           SelectedMBFnID = _selectedMBtnEntry?.CID ?? string.Empty;

        }
      }
    }

    public ObservableCollection<BtnFnItem> MouseButtonFunctionOptions { get; private set; }

    public string SelectedMBFnID
    {
      get { return _selectedMBFnID; }
      set
      {
        if (SetProperty(ref _selectedMBFnID, value, () => SelectedMBFnID))
        {
          // An ID missing from the options yields null, and then nothing is reconfigured. Example:
          // a button showing the redo command is set to the undo ID, the option is found, the IDs
          // differ, and the button is rewritten. Choosing the blank option rewrites it with an
          // empty ID and the None caption.
          var newValue = MouseButtonFunctionOptions.Where(o => o.ID == _selectedMBFnID).FirstOrDefault();          
          // update only when the id belongs to a plugin
          if (_selectedMBtnEntry != null && newValue != null && _selectedMBtnEntry.CID != newValue.ID)
          {            
            // The change goes into the device manager at once, not at commit. Closing the page
            // uncommitted relies on Uninitialize reinitializing the manager to drop it.
            MappingModule.Current.DeviceManager.ConfigureButton(GetDeviceType(MouseType), _selectedMBtnEntry.BID, newValue.ID, newValue.Caption, newValue.SmallImage, newValue.TooltipHeading, newValue.Tooltip, EntryCode.None);
            IsModified = true;
          }
        }
      }
    }

    internal CustomizeCommand SelectedCommand
    {
      get { return _selectedCustomizeCommand; }
      set
      {
        // A reference comparison, so assigning the same command object again does nothing.
        if (value != _selectedCustomizeCommand)
        {
          _selectedCustomizeCommand = value;
          // Setting SelectedMBFnID first may already reconfigure the button, if that ID is among
          // the options. The next call then configures the button again from the full command.
          SelectedMBFnID = value.ID;
          MappingModule.Current.DeviceManager.ConfigureButton(GetDeviceType(MouseType), _selectedMBtnEntry.BID, SelectedCommand, EntryCode.None);
          // Commands not yet offered are appended to the options and recorded as user-added.
          // Commit stores that record, and the next InitializeAsync lists them again.
          if (MouseButtonFunctionOptions.FirstOrDefault(x => x.ID == SelectedMBFnID) == null)
          {
            MouseButtonFunctionOptions.Add(BtnFnItem.Create(SelectedMBFnID));
            if (!UserAddedStereoMouseCommandIDs.Contains(SelectedMBFnID))
            {
              UserAddedStereoMouseCommandIDs.Add(SelectedMBFnID);
            }
          }
          IsModified = true;
        }
      }
    }

    private StringCollection UserAddedStereoMouseCommandIDs
    {
      get
      {
        // Built once, as a separate collection copied item by item from the stored list. Additions
        // made here reach Settings.Default only when CommitAsyncInternal assigns the collection
        // back.
        if (_userAddedStereoMouseCommandIDs == null)
        {
          _userAddedStereoMouseCommandIDs = new StringCollection();
          var stereMouseCommands = Settings.Default.StereoMouseCommandsList;
          if (stereMouseCommands != null)
          {
            foreach (var id in stereMouseCommands)
            {
              _userAddedStereoMouseCommandIDs.Add(id);
            }
          }
        }

        return _userAddedStereoMouseCommandIDs;
      }
    }

    #endregion

    #region Init

    protected async override Task InitializeAsync()
    {
      // Built-in command IDs offered for button mapping. After the blank entry, they appear in
      // this order.
      List<string> stereoCommands = new List<string>()
      {
        //Draw Toolbar
        "esri_core_undoButton",
        "esri_core_redoButton",

        //Map Nav Toolbar
        "esri_mapping_snappingToggleButton",
        "esri_mapping_selectByRectangleTool",
        "esri_mapping_fixedZoomOutButton",
        "esri_mapping_fixedZoomInButton",
        "esri_mapping_prevExtentButton",
        "esri_mapping_nextExtentButton",

        // Edit Tab
        "esri_editing_ShowCreateFeaturesBtn",
        "esri_editing_ShowEditFeaturesBtn",
        "esri_editing_EditVerticesModifyFeature",
        "esri_editing_EditVerticesMove",
        "esri_editing_FinishSketch",
        "esri_editing_ClearSketch",
        // contextual	
        "esri_editing_SplitCommand",
        "esri_editing_ReshapeCommand",
        "esri_editing_SketchAutoCompletePolygonTool",
        "esri_editing_SquareAndFinishCommand",
        "esri_editing_SaveEditsBtn",
        // vertex snap +edit		
        "esri_editing_SnapToMidpointContextMenuItem",
        "esri_editing_SnapToEndpointContextMenuItem",
        "esri_editing_SnapToVertexContextMenuItem",
        "esri_editing_SnapToEdgeContextMenuItem",
        "esri_editing_InsertVertexContextMenuItem",
        "esri_editing_DeleteVertexContextMenuItem",
        
        //Raster Tab
        "esri_datasourcesraster_stereoZoomToModelButton",
        "esri_datasourcesraster_stereoModelSelectorButton",
        "esri_datasourcesraster_stereoLoadPreviousModelButton",
        "esri_datasourcesraster_stereoLoadNextModelButton",
        "esri_datasourcesraster_stereoLoadBestModelAutoButton",
        "esri_datasourcesraster_stereoSwapModelImagesButton",
        "esri_datasourcesraster_stereoOverviewButton",
        "esri_datasourcesraster_stereoMagnifierButton",
        
        //Keys
        "esri_mapping_inputKeyStereoLookAtMapCenter",
        "esri_mapping_inputKeyStereoXParallaxAdjustment",
        "esri_mapping_inputKeyStereoResetParallax",
        "esri_mapping_inputKeyStereoCursorZAdjustment",
        "esri_mapping_inputKeyStereoToggleAllFeatureDisplay",
        "esri_mapping_inputKeyStereoSnapCursorToGround",
        "esri_mapping_inputKeyStereoToggleFixedCursorMode",
        "esri_mapping_inputKeyStereoToggleCursorGroundSnap",
        "esri_mapping_inputKeyStereoOverrideFixedCursorMode",
        "esri_mapping_inputKeySketchMoveToCursorZ",
        "esri_mapping_inputKeySketchMoveCursorToZ",
        "esri_mapping_inputKeyFullRefresh"
      };

      // User-added IDs are appended after the built-in ones. An ID already in the list is skipped,
      // so it appears only once.
      var userStereoMouseCommands = Settings.Default.StereoMouseCommandsList;
      if (userStereoMouseCommands != null)
      {
        foreach (var cmd in userStereoMouseCommands)
        {
          if (!stereoCommands.Contains(cmd))
          {
            stereoCommands.Add(cmd);
          }
        }
      }

      //Get a list of available Map Functions for the button mapping
      MouseButtonFunctionOptions = new ObservableCollection<BtnFnItem>();
      // Create("") keeps an empty ID and the None caption. Picking this entry clears a button's
      // command.
      MouseButtonFunctionOptions.Add(BtnFnItem.Create(""));//fill blank
      foreach (var id in stereoCommands)
      {
        MouseButtonFunctionOptions.Add(BtnFnItem.Create(id));
      }

      NotifyPropertyChanged("MouseButtonMapping");

      // A new timer is created on the current dispatcher at background priority. It ticks every
      // half second, and each initialization replaces the previous timer in the static field.
      _timer = new DispatcherTimer(TimeSpan.FromSeconds(0.5), DispatcherPriority.Background, _timer_Tick
      , Dispatcher.CurrentDispatcher);

      _timer.Start();

      await base.InitializeAsync();
    }

    private void _timer_Tick(object sender, EventArgs e)
    {
      // The label is chosen from the device ID on every tick. Any ID other than the three known
      // ones clears the label.
      var devID = DeviceManager.DeviceID;

      if (devID == (uint)DeviceIDType.Stealth)
        ConnectedDevice = NavigationOptionsViewRes.StealthDetected;
      else if (devID == (uint)DeviceIDType.SoftMouse)
        ConnectedDevice = NavigationOptionsViewRes.SoftMouseDetected;
      else if (devID == (uint)DeviceIDType.StealthV)
        ConnectedDevice = NavigationOptionsViewRes.StealthVDetected;
      else
        ConnectedDevice = "";

      // Only a change that involves StealthV triggers the Stealth device's post-initialization.
      // Example: Stealth to StealthV, or StealthV to no device (0), calls it, while Stealth to
      // SoftMouse does not.
      if (_connectedDevID != devID)
      {
        if (_connectedDevID == (uint)DeviceIDType.StealthV || devID == (uint)DeviceIDType.StealthV)
        {
          // An attempt to fix the issue with "breathing mouse cursor" when switching between Stealth and StealthV
          if (MappingModule.Current.DeviceManager.Devices.TryGetValue(DevType.Stealth, out Device device))
          {
            device.PostInitialization();
          }
        }
      }
      // Updated on every tick, so changes are detected between consecutive ticks only.
      _connectedDevID = devID;
    }

    #endregion

    #region Commit
    protected async override Task CommitAsync()
    {
      // When nothing is modified, nothing is saved and _isCommitted stays false. Uninitialize then
      // reinitializes the device manager if the manager reports changes.
      if (IsModified)
      {
        _isCommitted = true;
        await CommitAsyncInternal();
      }
      return;
    }

    /// <summary>
    /// Each chained assignment writes a value into both the display settings object and the user
    /// settings. The device manager's custom command records, the profile and the graphics system
    /// are saved afterwards, in that order.
    /// </summary>
    internal async Task CommitAsyncInternal()
    {
      // save the stereo props in user settings
      Settings.Default.UseDefaultStereoCursorZDelta = _displaySettings.UseDefaultStereoCursorZDelta = UseDefaultStereoCursorZDelta;
      Settings.Default.StereoCursorZDelta = _displaySettings.StereoCursorZDelta = StereoCursorZDelta;
      Settings.Default.StereoCursorZDeltaUnitsPECode = _displaySettings.StereoCursorZDeltaUnitsPECode = StereoCursorZDeltaUnitsPECode;
      Settings.Default.StereoCursorZAccelerationFactor = _displaySettings.StereoCursorZAccelerationFactor = StereoCursorZAccelerationFactor;
      Settings.Default.StereoCursorZDecelerationFactor = _displaySettings.StereoCursorZDecelerationFactor = StereoCursorZDecelerationFactor;
      // Uses the same JSON text that the export command writes to a file.
      Settings.Default.StereoMouseButtonMapping = MappingModule.Current.DeviceManager.Serialize();
      Settings.Default.Default3DMouseType = (int)MouseType;
      // Stores the lazily built collection itself, including any commands added during this
      // session.
      Settings.Default.StereoMouseCommandsList = UserAddedStereoMouseCommandIDs;

      MappingModule.Current.DeviceManager.SaveCustomCommandRecords();
      _displaySettings.SaveToProfile();
      await _displaySettings.SaveToGraphicsSystemAsync(Progressor.None);
    }

    /// <summary>
    /// Example: StealthS3 gives DevType.Stealth and SoftMouse gives DevType.SoftMouse. Any other
    /// value stays Unknown, which MouseButtonMapping and RestoreCmd then find no device for.
    /// </summary>
    internal DevType GetDeviceType(MouseType mouseType)
    {
      DevType devType = DevType.Unknown;
       if (mouseType == MouseType.StealthS1 || mouseType == MouseType.StealthS2 ||
        mouseType == MouseType.StealthS3 || mouseType == MouseType.StealthS4)
      {
        devType = DevType.Stealth;
      }
      else if (mouseType == MouseType.SoftMouse)
      {
        devType = DevType.SoftMouse;
      }
      return devType;

    }
    #endregion

    #region Helper

    /// <summary>
    /// Runs whether or not the page was committed. Button edits were already applied to the device
    /// manager, so they are undone by reinitializing it only when no commit happened and the
    /// manager reports changes.
    /// </summary>
    protected override void Uninitialize()
    {
      _helpCmd?.Disconnect();
      _displaySettings?.LoadFromProfile(true, true);

      // Stopping the timer ends device polling once the page goes away.
      _timer?.Stop();  

      if (!_isCommitted && MappingModule.Current.DeviceManager.IsModified)
        MappingModule.Current.DeviceManager.Initialize();
    }

    /// <summary>
    /// The lookup result is cached. If the lookup returns null, it is tried again on the next call.
    /// </summary>
    private IViewerService FindViewerService()
    {
      if (_viewerService == null)
        _viewerService = ServiceManager.Find<IMapControlViewerService>() as IViewerService;

      return _viewerService;
    }
    #endregion

    #region Commands

    /// <summary>
    /// Holds the display data for one selectable button function: command ID, caption, small image
    /// and tooltips.
    /// </summary>
    internal class BtnFnItem
    {
      internal static BtnFnItem Create(string id = "")
      {
        BtnFnItem item = new BtnFnItem();

        // The plugin lookup runs only for a non-empty ID. When no wrapper is found, the item keeps
        // an empty ID and the None caption, just like the blank item.
        var commandWrapper = !string.IsNullOrEmpty(id) ? FrameworkApplication.GetPlugInWrapper(id, true) : null;
        if (commandWrapper != null)
        {
          item.ID = id;
          item.Caption = commandWrapper.Caption;
          item.SmallImage = commandWrapper.SmallImage;
          item.Tooltip = commandWrapper.Tooltip;
          item.TooltipHeading = commandWrapper.TooltipHeading;
        }

        return item;
      }

      public BtnFnItem()
      {}

      public string ID { get; private set; } = string.Empty;

      public string Caption { get; internal set; } = RasterLayerRes.None;

      public object SmallImage { get; private set; }

      public string Tooltip { get; private set; }

      public string TooltipHeading { get; private set; }

    }



    public ICommand HelpCmd
    {
      get
      {
        // Created once, on first read, and always executable.
        return _helpCmd ?? (_helpCmd = new RelayCommand(() =>
        {
          FrameworkApplication.ShowHelpTopic("--FIXME--");
        }, () =>
        {
          return true;
        }, false, false));
      }
    }

    public ICommand RestoreCmd
    {
      get
      {
        if (_restoreCmd == null)
        {
          _restoreCmd = new RelayCommand(() =>
            {
              // Restore re-runs Init on the current model's device. Both the page and the manager
              // are flagged as modified, so a commit saves the result and an uncommitted close
              // reinitializes the manager. A model with no device does nothing.
              if (MappingModule.Current.DeviceManager.Devices.TryGetValue(GetDeviceType(MouseType), out Device dev))
              {
                dev.Init();
                IsModified = true;
                MappingModule.Current.DeviceManager.IsModified = true;
                NotifyPropertyChanged("MouseButtonMapping");
              }
            }, () => true,  false, true);
        }
        return _restoreCmd;
      }
    }
    private RelayCommand _helpCmd;
    private RelayCommand _restoreCmd;
    private RelayCommand _importCmd;
    public ICommand ImportButtonMappingCmd
    {
      get
      {
        if (_importCmd == null)
        {
          _importCmd = new RelayCommand(() => InvokeImportCmd(), () => true, false, false);
        }
        return _importCmd;
      }
    }

    private RelayCommand _exportCmd;
    public ICommand ExportButtonMappingCmd
    {
      get
      {
        if (_exportCmd == null)
        {
          _exportCmd = new RelayCommand(() => InvokeExportCmd(), () => true, false, false);
        }
        return _exportCmd;
      }
    }

    private void InvokeImportCmd()
    {
      var file = GetFile(NavigationOptionsViewRes.ThreeDButtonMappingImport, false);

      if (string.IsNullOrEmpty(file))
        return;

      // Any answer other than Yes cancels the import before the file is read.
      var result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(NavigationOptionsViewRes.ThreeDButtonMappingOverwriteWarning, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, MessageBoxButton.YesNo);
      if (result != MessageBoxResult.Yes) return;

      try
      {
        var json = File.ReadAllText(file);
        // The page is marked modified only when the device manager accepts the JSON. A read
        // failure or a file the device manager refuses ends the import with an error message.
        if (MappingModule.Current.DeviceManager.Deserialize(json))
        {
          IsModified = true;
          MappingModule.Current.DeviceManager.IsModified = true;
          NotifyPropertyChanged("MouseButtonMapping");
        }
        else
          throw new InvalidDataException();

      }
      catch (Exception ex)
      {
        // Read errors and rejected JSON both end up here and show the exception message.
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID);
      }

    }

    private void InvokeExportCmd()
    {
      try
      {

        // A cancelled dialog returns an empty path, which ends the export without writing.
        var file = GetFile(NavigationOptionsViewRes.ThreeDButtonMappingExport, true);
        if (string.IsNullOrEmpty(file))
          return;
        var json = MappingModule.Current.DeviceManager.Serialize();
        // WriteAllText replaces the contents of an existing file at that path.
        File.WriteAllText(file, json);

      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID);
      }
    }

    /// <summary>
    /// Shows the browse dialog filtered to .json files, in save or open mode, starting in the
    /// Documents folder. That folder is created if it doesn't exist. Returns the full path, or an
    /// empty string when the dialog is dismissed.
    /// </summary>
    private string GetFile(string title, bool isSaveMode)
    {
      string initialLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
      if (!Directory.Exists(initialLocation))
        Directory.CreateDirectory(initialLocation);

      initialLocation = Path.GetFullPath(initialLocation);

      var browseProjectFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      browseProjectFilter.BrowsingFilesMode = true;
      browseProjectFilter.FileExtension = ".json";
      browseProjectFilter.Name = NavigationOptionsViewRes.ThreeDButtonMappingFilterName;

      var envelope = new BrowseEnvironment(browseProjectFilter);
      envelope.Title = title;  // the title for the browse dialog
      envelope.IsSaveMode = isSaveMode; // a save dialog
      envelope.InitialLocation = initialLocation;
      envelope.SaveLocation = true;

      // ShowDialog returns a nullable bool. Comparing with true treats both false and null as a
      // cancel.
      if (BrowseDialog.ShowDialog(envelope) == true)
      {
        // The chosen folder is joined with the selected or typed name.
        return Path.Combine(envelope.CurrentRootPath, envelope.SelectedText);
      }

      return string.Empty;
    }

    #endregion


  }
}
