/*
 * View model for a pane that edits the terminal connections between one selected line feature and
 * the one or two device features attached to it. A tool calls SetSelectedLineFeature, which resets
 * the pane and stores the line; SetConnectedDeviceFeatures then builds a ConnectedDeviceViewModel
 * per device and loads its existing connection against that stored line, so the two calls must
 * come in that order. HasEdits collects the per-device edit flags, and CanApply combines them with
 * the editing context and map type to gate the Apply command. ApplyEdits walks the device list and
 * calls the module's remove or modify operations, then updates each item. Active map view changes
 * refresh the map type and warning flags that every gate reads.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class ModifyTerminalConnectionsViewModel : ModifyPane
  {
    /// <summary>
    /// Tool that picks the line feature; it is activated by OnActivate, by the SelectLineToolActive
    /// setter and by ApplyEdits when the workspace requirements fail.
    /// </summary>
    internal const string SelectUNLineFeatureToolID = "esri_networkanalysis_utility_associations_SelectConnectionLineFeatureTool";

    /// <summary>
    /// Subscribes to active map view changes so that _mapType and _activeMapURI follow the current
    /// view.
    /// </summary>
    private ModifyTerminalConnectionsViewModel() :
      base()
    {
      _completionMessage = GenericRes.CompletedMessage;
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
    }

    internal void SetSelectedLineFeature(LineMapFeature lineMapFeature)
    {
      // Reset runs first: it empties the device list and clears all messages, so picking a new
      // line discards any unapplied device edits.
      Reset();
      _dataSelectedLineMapFeature = lineMapFeature;
      SelectedLineFeatureLayerName = lineMapFeature.layerName;
      SelectedLineFeatureDisplayName = lineMapFeature.displayName;
      IsLineFeatureSelected = true;
    }

    internal void SetConnectedDeviceFeatures(IEnumerable<DeviceMapFeature> connectedDevices, IEnumerable<FeatureLayer> deviceLayers)
    {
      // Only one or two devices are accepted; an empty sequence or three or more devices are
      // ignored and leave the list empty.
      if (connectedDevices.Count() < 1 || connectedDevices.Count() > 2)
        return;
      _connectedDevicesListBindingHelper.EnableCollectionSynchronization(_connectedDevicesList, _connecedDevicesLock);
      for (int i = 0; i < connectedDevices.Count(); i++)
      {
        // Devices and layers are paired by position, so deviceLayers must have at least as many
        // elements as connectedDevices, or ElementAt throws.
        ConnectedDeviceViewModel item = new ConnectedDeviceViewModel(this, connectedDevices.ElementAt(i), deviceLayers.ElementAt(i));
        // Reads _dataSelectedLineMapFeature, which is valid only after SetSelectedLineFeature has
        // run.
        item.LoadExistingConnection(_dataSelectedLineMapFeature);
        _connectedDevicesList.Add(item);
      }
      NotifyPropertyChanged(() => ConnectedDevicesList);
      NotifyPropertyChanged(() => CanApply);
    }

    internal LineMapFeature GetSelectedLineFeature()
    {
      return _dataSelectedLineMapFeature;
    }

    protected override Task UninitializeAsync()
    {
      IsVisible = false;
      return base.UninitializeAsync();
    }

    public override OperationManager OperationManager
    {
      get
      {
        // Operations go to the active map's operation manager; with no active view, or a view
        // without a map, null is returned.
        MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
        if (activeMapView != null)
        {
          return activeMapView.Map == null ? (OperationManager) null : activeMapView.Map.OperationManager;
        }
        return null;
      }
    }

    protected override void OnHidden()
    {
      base.OnHidden();
      // Switches back to the explore tool so the line-selection tool does not stay active after
      // the pane is hidden.
      FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
    }

    protected override void OnActivate(bool isActive)
    {
      base.OnActivate(isActive);
      // Turns the line-selection tool back on only when the pane becomes active and the toggle is
      // still on.
      if (!SelectLineToolActive || !isActive)
        return;
      FrameworkApplication.SetCurrentToolAsync(ModifyTerminalConnectionsViewModel.SelectUNLineFeatureToolID);
    }

    /// <summary>
    /// Builds the distinct layer IDs: the line's layer first, then each device layer not yet
    /// listed. For example, a line on layer 3 with devices on layers 5 and 5 gives [3, 5]. Any
    /// exception is swallowed and the IDs collected so far are returned.
    /// </summary>
    internal override int[] GetLayerIDs(bool justParentLayer)
    {
      List<int> intList = new List<int>();
      try
      {
        if (IsLineFeatureSelected)
          intList.Add(_dataSelectedLineMapFeature.layerID);
        if (!justParentLayer)
        {
          foreach (ConnectedDeviceViewModel connectedDevices in ConnectedDevicesList)
          {
            DeviceMapFeature deviceFeature = connectedDevices.GetDeviceFeature();
            if (!intList.Any(layerID => layerID == deviceFeature.layerID))
              intList.Add(deviceFeature.layerID);
          }
        }
      }
      catch
      {
      }
      return intList.ToArray();
    }

    /// <summary>
    /// Groups object IDs by layer ID. For example, a line (layer 3, OID 10) with devices (5, 20)
    /// and (5, 21) gives {3: [10], 5: [20, 21]}. A device on the line's own layer is appended to
    /// the line's list.
    /// </summary>
    internal override Dictionary<int, List<long>> GetFeatureIDs(bool justParentLayer)
    {
      Dictionary<int, List<long>> dictionary = new Dictionary<int, List<long>>();
      if (IsLineFeatureSelected)
        dictionary.Add(_dataSelectedLineMapFeature.layerID, new List<long>()
        {
          _dataSelectedLineMapFeature.OID
        });
      if (!justParentLayer)
      {
        foreach (ConnectedDeviceViewModel connectedDevices in ConnectedDevicesList)
        {
          DeviceMapFeature deviceFeature = connectedDevices.GetDeviceFeature();
          if (!dictionary.ContainsKey(deviceFeature.layerID))
            dictionary[deviceFeature.layerID] = new List<long>()
            {
              deviceFeature.OID
            };
          else
            dictionary[deviceFeature.layerID].Add(deviceFeature.OID);
        }
      }
      return dictionary;
    }

    internal override void ResetPane()
    {
      base.ResetPane();
      Reset();
    }

    public bool EnablePane
    {
      get
      {
        // Scene maps disable the pane; every other map type enables it.
        return _mapType != MapType.Scene;
      }
    }

    public bool SelectLineToolActive
    {
      get
      {
        return _selectLineToolActive;
      }
      set
      {
        // The tool is switched on every assignment, even when the value does not change.
        SetProperty(ref _selectLineToolActive, value, () => SelectLineToolActive);
        if (value)
          FrameworkApplication.SetCurrentToolAsync(ModifyTerminalConnectionsViewModel.SelectUNLineFeatureToolID);
        else
          FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
      }
    }

    public bool HasEdits
    {
      get
      {
        // While any warning is shown, the pane reports no edits, whatever the devices hold.
        if (_hasWarning)
          return false;
        foreach (ConnectedDeviceViewModel connectedDevice in _connectedDevicesList)
        {
          if (connectedDevice.HasEdits)
            return true;
        }
        return false;
      }
    }

    public MessageType ErrorMessageType
    {
      get
      {
        return _errorMessageType;
      }
      set
      {
        SetProperty(ref _errorMessageType, value, () => ErrorMessageType);
      }
    }

    public string ModifyErrorMessage
    {
      get
      {
        return _modifyErrorMessage;
      }
      private set
      {
        SetProperty(ref _modifyErrorMessage, value, () => ModifyErrorMessage);
      }
    }

    public string ModifyMessage
    {
      get
      {
        return _modifyMessage;
      }
      private set
      {
        SetProperty(ref _modifyMessage, value, () => ModifyMessage);
      }
    }

    public string CompletionMessage
    {
      get
      {
        return _completionMessage;
      }
    }

    public bool HasWarning
    {
      get
      {
        return _hasWarning;
      }
      set
      {
        SetProperty(ref _hasWarning, value, () => HasWarning);
      }
    }

    public bool HasInfo
    {
      get
      {
        return _hasInfo;
      }
      set
      {
        SetProperty(ref _hasInfo, value, () => HasInfo);
      }
    }

    public bool HasCompleted
    {
      get
      {
        return _hasCompleted;
      }
      set
      {
        SetProperty(ref _hasCompleted, value, () => HasCompleted);
      }
    }

    public override bool CanApply
    {
      get
      {
        // Raises a change for EditingContextOK on every read, so bindings re-evaluate it along
        // with CanApply.
        NotifyPropertyChanged(() => EditingContextOK);
        // Reads as (EditingContextOK || !EnablePane) ? (_canApply || HasEdits) : false. For
        // example, in a 2D map without a valid editing context the result is false; with a valid
        // context and one edited device it is true.
        return EditingContextOK || !EnablePane ? _canApply || HasEdits : false;
      }
      set
      {
        SetProperty(ref _canApply, value, () => CanApply);
      }
    }

    public bool IsLineFeatureSelected
    {
      get
      {
        return _isLineFeatureSelected;
      }
      private set
      {
        SetProperty(ref _isLineFeatureSelected, value, () => IsLineFeatureSelected);
      }
    }

    public string SelectedLineFeatureDisplayName
    {
      get
      {
        return _selectedLineFeatureName;
      }
      set
      {
        SetProperty(ref _selectedLineFeatureName, value, () => SelectedLineFeatureDisplayName);
      }
    }

    public string SelectedLineFeatureLayerName
    {
      get
      {
        return _selectedLineFeatureLayerName;
      }
      set
      {
        SetProperty(ref _selectedLineFeatureLayerName, value, () => SelectedLineFeatureLayerName);
      }
    }

    public ObservableCollection<ConnectedDeviceViewModel> ConnectedDevicesList
    {
      get
      {
        return _connectedDevicesList;
      }
      private set
      {
        SetProperty(ref _connectedDevicesList, value, () => ConnectedDevicesList);
      }
    }

    public ICommand ApplyCommand
    {
      get
      {
        // Created lazily; the command starts ApplyEdits, which checks CanApply again before doing
        // anything.
        return _applyCommand ?? (_applyCommand = new RelayCommand(() => ApplyEdits(), true));
      }
    }

    public ICommand CancelCommand
    {
      get
      {
        // Cancel discards all pending work through ResetPane, which ends in Reset.
        return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => ResetPane(), true));
      }
    }

    public ICommand FlashSelectedItemCommand
    {
      get
      {
        return _flashSelectedItem ?? (_flashSelectedItem = new RelayCommand(param => FlashSelectedItem(param), () => true, true, true));
      }
    }

    public ICommand ZoomToSelectedItemCommand
    {
      get
      {
        return _zoomToSelectedItem ?? (_zoomToSelectedItem = new RelayCommand(param => PanToSelectedItem(param, true), () => true, true, true));
      }
    }

    public ICommand PanToSelectedItemCommand
    {
      get
      {
        return _panToSelectedItem ?? (_panToSelectedItem = new RelayCommand(param => PanToSelectedItem(param, false), () => true, true, true));
      }
    }

    public ICommand PopUpSelectedItemsCommand
    {
      get
      {
        return _popUpSelectedItems ?? (_popUpSelectedItems = new RelayCommand(param => PopUpSelectedItems(param), () => true, true, true));
      }
    }

    public ICommand MapSelectSelectedItemsCommand
    {
      get
      {
        return _mapSelectSelectedItems ?? (_mapSelectSelectedItems = new RelayCommand(param => MapSelectSelectedItems(param, true), () => true, true, true));
      }
    }

    public ICommand MapUnselectSelectedItemsCommand
    {
      get
      {
        return _mapUnselectSelectedItems ?? (_mapUnselectSelectedItems = new RelayCommand(param => MapSelectSelectedItems(param, false), () => true, true, true));
      }
    }

    public ICommand RemoveSelectedItemsCommand
    {
      get
      {
        return _removedSelectedItems ?? (_removedSelectedItems = new RelayCommand(param => RemoveSelectedItems(param), () => true, true, true));
      }
    }

    internal void FlashSelectedItem(object parameter)
    {
      // Flashes every device row that is selected in the list.
      IEnumerable<ConnectedDeviceViewModel> source = _connectedDevicesList.Where(item => item.IsSelected);
      if (source == null)
        return;
      foreach (ConnectedDeviceViewModel connectedDeviceViewModel in source)
        FlashFeature(connectedDeviceViewModel.GetDeviceFeature());
    }

    internal void PanToSelectedItem(object parameter, bool zoom)
    {
      // Only the first selected row is used; if it has no layer, nothing happens.
      ConnectedDeviceViewModel selectedItem = _connectedDevicesList.Where(item => item.IsSelected).FirstOrDefault();
      if (selectedItem == null || selectedItem.Layer == null)
        return;
      List<long> oidSet = new List<long>();
      oidSet.Add(selectedItem.OID);
      MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      if (activeMapView == null)
        return;
      if (zoom)
        activeMapView.ZoomToFeature((Layer) selectedItem.Layer, oidSet.ToArray());
      else
        activeMapView.PanToFeature((Layer) selectedItem.Layer, oidSet.ToArray());
    }

    internal void PopUpSelectedItems(object parameter)
    {
      // Groups the selected devices' OIDs by their layer so that one popup can show them all; rows
      // without a layer are skipped.
      Dictionary<MapMember, List<long>> selection = new Dictionary<MapMember, List<long>>();
      IEnumerable<ConnectedDeviceViewModel> source = _connectedDevicesList.Where(item => item.IsSelected);
      if (source == null)
        return;
      foreach (ConnectedDeviceViewModel connectedDeviceViewModel in source)
      {
        if (connectedDeviceViewModel.Layer != null)
        {
          if (!selection.ContainsKey((MapMember) connectedDeviceViewModel.Layer))
            selection[(MapMember) connectedDeviceViewModel.Layer] = new List<long>();
          selection[(MapMember) connectedDeviceViewModel.Layer].Add(connectedDeviceViewModel.OID);
        }
      }
      // Shows the popup through the UI-thread helper, and reads the active view there.
      NAFacilityUtil.ExecuteUIThread((System.Action) (() =>
      {
        MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
        if (activeMapView == null)
          return;
        activeMapView.ShowPopup((IReadOnlyDictionary<MapMember, List<long>>) selection, (PopupDefinition) null);
      }));
    }

    /// <summary>
    /// Turns the line-selection tool off first, which switches to the explore tool. With select
    /// true the map selection is replaced by the selected devices; with false those devices are
    /// subtracted from it. SetSelection runs inside QueuedTask.Run.
    /// </summary>
    internal async void MapSelectSelectedItems(object parameter, bool select)
    {
      SelectLineToolActive = false;
      SelectionSetBuilder selection = new SelectionSetBuilder();
      IEnumerable<ConnectedDeviceViewModel> source = _connectedDevicesList.Where(item => item.IsSelected);
      if (source == null)
        return;
      
      foreach (ConnectedDeviceViewModel connectedDeviceViewModel in source.Where(i => i.Layer != null))
        selection.Add((MapMember) connectedDeviceViewModel.Layer, connectedDeviceViewModel.OID);
      MapViewInternal mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      if (mapView != null)
        await QueuedTask.Run(() => mapView.Map.SetSelection(selection.ToPublicSelectionSet(), select ? SelectionCombinationMethod.New : SelectionCombinationMethod.Subtract));
    }

    internal void FlashFeature(DeviceMapFeature feature)
    {
      MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      // Features with an empty global ID are not flashed.
      if (activeMapView == null || !(feature.globalID != Guid.Empty))
        return;
      activeMapView.FlashFeature(feature.layerID, feature.OID, new bool?(), true);
    }

    internal void RemoveSelectedItems(object parameter)
    {
      // Runs backwards so that RemoveAt does not shift items that are still to be visited.
      for (int index = _connectedDevicesList.Count - 1; index >= 0; --index)
      {
        ConnectedDeviceViewModel connectedDevice = _connectedDevicesList[index];
        if (connectedDevice.IsSelected)
        {
          // Rows with a prior connection stay in the list, marked for deletion, so that ApplyEdits
          // can remove the connection; rows without one are removed at once by
          // RemoveDeviceByIndex.
          connectedDevice.IsMarkedForDelete = true;
          RemoveDeviceByIndex(connectedDevice, index);
        }
      }
      FlagHasEdits();
    }

    public void FlagHasInfo(string message)
    {
      ModifyMessage = message;
      // Sets the backing field directly and then raises HasInfo once below.
      if (!string.IsNullOrEmpty(message))
        _hasInfo = true;
      else
        _hasInfo = false;
      NotifyPropertyChanged(() => HasInfo);
    }

    public void FlagHasEdits()
    {
      NotifyPropertyChanged(() => HasEdits);
    }

    public void FlagHasError(Exception e, bool isDefaultMessage = true)
    {
      // Reset runs first, so an error also clears the line, the device list and any pending edits.
      Reset();
      // The exception text is shown only when isDefaultMessage is false; otherwise the
      // line-selection error resource is shown.
      if (!isDefaultMessage)
        ModifyErrorMessage = e.Message;
      else
        ModifyErrorMessage = ModifyTerminalConnectionsRes.SelectionLineError;
      ErrorMessageType = MessageType.Error;
      HasWarning = true;
      NotifyPropertyChanged(() => CanApply);
    }

    public void FlagWarningForMapType()
    {
      // Scene maps disable the pane, so at most one of the two checks below can set a warning.
      // When neither applies, the warning clears but ModifyErrorMessage keeps its old text.
      _hasWarning = false;
      if (_mapType == MapType.Scene)
      {
        ModifyErrorMessage = GenericRes.MapTypeNotSupported;
        ErrorMessageType = MessageType.None;
        _hasWarning = true;
      }
      if (!EditingContextOK && EnablePane)
      {
        ModifyErrorMessage = GenericRes.ContextChangeWarning;
        ErrorMessageType = MessageType.None;
        _hasWarning = true;
      }
      NotifyPropertyChanged(() => HasWarning);
      NotifyPropertyChanged(() => EnablePane);
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
    {
      // Events with no incoming map leave the previous map type and URI in place.
      if (obj == null || obj.IncomingView == null || obj.IncomingView.Map == null)
        return;
      _mapType = obj.IncomingView.Map.MapType;
      _activeMapURI = obj.IncomingView.Map.URI;
      FlagWarningForMapType();
      NotifyPropertyChanged(() => EditingContextOK);
      NotifyPropertyChanged(() => CanApply);
      // Completion and info banners are cleared when the view changes.
      HasCompleted = false;
      HasInfo = false;
    }

    internal void Reset()
    {
      // Records the current map URI as the map being edited.
      _editingMapURI = _activeMapURI;
      // Replaced by an empty instance rather than null, so readers such as GetLayerIDs and
      // GetFeatureIDs do not hit a null reference.
      _dataSelectedLineMapFeature = new LineMapFeature();
      IsLineFeatureSelected = false;
      SelectedLineFeatureDisplayName = string.Empty;
      SelectedLineFeatureLayerName = string.Empty;
      _connectedDevicesList.Clear();
      ErrorMessageType = MessageType.None;
      ModifyErrorMessage = string.Empty;
      ModifyMessage = string.Empty;
      HasWarning = false;
      HasInfo = false;
      HasCompleted = false;
      CanApply = false;
    }

    private async Task ApplyEdits()
    {
      // Rechecks the gate, because the command itself is always enabled.
      if (!CanApply)
        return;

      try
      {
        // A versioned, non-feature-service dataset puts up a warning and switches back to the
        // line-selection tool without applying anything.
        if (!CheckModifyTerminalConnectionsRequirements())
        {
          await NetworkAnalysisFacilityModule.Singleton.SetCurrentToolAsync(ModifyTerminalConnectionsViewModel.SelectUNLineFeatureToolID);
          return;
        }
      }
      catch (TerminalConnectionsErrorException ex)
      {
        // If the check throws, FlagHasError resets the pane, which empties the list, so the loop
        // below has nothing to process.
        FlagHasError(ex, true);
      }
      catch (Exception ex)
      {
        FlagHasError(ex, true);
      }
      try
      {
        // Runs backwards so that RemoveAt on invalid devices keeps the remaining indexes correct.
        for (int index = _connectedDevicesList.Count - 1; index >= 0; index--)
        {
          ConnectedDeviceViewModel deviceViewModel = _connectedDevicesList[index];
          DeviceMapFeature deviceFeature = deviceViewModel.GetDeviceFeature();
          if (deviceViewModel.HasEdits)
          {
            if (deviceViewModel.IsMarkedForDelete)
            {
              // The module returns the updated line, which replaces the stored one so that later
              // devices in this loop work from its current state.
              _dataSelectedLineMapFeature = await NetworkAnalysisFacilityModule.Singleton.RemoveTerminalConnectionsAsync(_dataSelectedLineMapFeature, deviceFeature);
              // A device that is still valid is kept and updated as deleted; otherwise its row is
              // dropped from the list.
              if (deviceFeature.isValid)
                deviceViewModel.UpdateAfterApply(ConnectedDeviceUpdateType.Deletion);
              else
              {
                _connectedDevicesList.RemoveAt(index);
                NotifyPropertyChanged(() => ConnectedDevicesList);
              }
            }
            else
            {
              // The device's terminal ID goes to the line's from end or to end, depending on which
              // endpoint the device touches, before the modify call is made.
              if (deviceFeature.isConnectedToFromPoint)
                _dataSelectedLineMapFeature.fromTerminalID = deviceViewModel.TerminalID;
              else
                _dataSelectedLineMapFeature.toTerminalID = deviceViewModel.TerminalID;
              await NetworkAnalysisFacilityModule.Singleton.ModifyTerminalConnectionsAsync(_dataSelectedLineMapFeature, deviceFeature);
              deviceViewModel.UpdateAfterApply(ConnectedDeviceUpdateType.Addition);
            }
            // Set after each edited device, so a failure on a later device leaves the completion
            // flag from earlier ones until FlagHasError resets it.
            HasCompleted = true;
            CanApply = false;
          }
        }
      }
      catch (TerminalConnectionsErrorException ex)
      {
        // Terminal-connection errors show the default message, while other exceptions show their
        // own text.
        FlagHasError(ex, true);
      }
      catch (Exception ex)
      {
        FlagHasError(ex, false);
      }
    }

    public void RemoveDevice(ConnectedDeviceViewModel connectedDevice)
    {
      // Only a row that is marked for deletion and has no prior connection leaves the list;
      // CanApply is refreshed in every case.
      if (!connectedDevice.PriorConnectionExists && connectedDevice.IsMarkedForDelete)
        ConnectedDevicesList.Remove(connectedDevice);
      NotifyPropertyChanged(() => CanApply);
    }

    public void RemoveDeviceByIndex(ConnectedDeviceViewModel connectedDevice, int index)
    {
      // Same rule as RemoveDevice, but removes by position for callers that loop by index.
      if (!connectedDevice.PriorConnectionExists && connectedDevice.IsMarkedForDelete)
        ConnectedDevicesList.RemoveAt(index);
      NotifyPropertyChanged(() => CanApply);
    }

    private bool CheckModifyTerminalConnectionsRequirements()
    {
      // Rejects datasets that are versioned and not from a feature service; the warning it sets
      // also makes HasEdits false, which disables Apply.
      if (!NetworkAnalysisFacilityModule.Singleton.CheckWorkspaceType(WorkspaceFactory.FeatureService) && NetworkAnalysisFacilityModule.Singleton.CheckIsDatasetVersioned())
      {
        ModifyErrorMessage = ModifyTerminalConnectionsRes.InputDatasetMustNotBeVersioned;
        ErrorMessageType = MessageType.Error;
        HasWarning = true;
        return false;
      }
      return true;
    }

    /// <summary>
    /// The line being edited; Reset replaces it with an empty instance, and ApplyEdits replaces it
    /// with the results of removal calls.
    /// </summary>
    private LineMapFeature _dataSelectedLineMapFeature;
    private string _modifyErrorMessage;
    private string _modifyMessage;
    private string _completionMessage;
    private bool _hasWarning;
    private bool _hasInfo;
    private bool _hasCompleted;
    private bool _canApply;
    private bool _isLineFeatureSelected;
    private string _selectedLineFeatureName;
    private string _selectedLineFeatureLayerName;
    private RelayCommand _applyCommand;
    private RelayCommand _cancelCommand;
    private RelayCommand _flashSelectedItem;
    private RelayCommand _zoomToSelectedItem;
    private RelayCommand _panToSelectedItem;
    private RelayCommand _popUpSelectedItems;
    private RelayCommand _mapSelectSelectedItems;
    private RelayCommand _mapUnselectSelectedItems;
    private RelayCommand _removedSelectedItems;
    /// <summary>
    /// Starts as true, so the line-selection tool is chosen when the pane first activates.
    /// </summary>
    private bool _selectLineToolActive = true;
    private MessageType _errorMessageType = MessageType.None;
    /// <summary>
    /// Lock object that is passed, with the device list, to the binding helper.
    /// </summary>
    private object _connecedDevicesLock = new object();
    private CollectionBindingHelper _connectedDevicesListBindingHelper = new CollectionBindingHelper();
    private ObservableCollection<ConnectedDeviceViewModel> _connectedDevicesList = new ObservableCollection<ConnectedDeviceViewModel>();
  }
}
