using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The terminal connection pane: a line is chosen first, then the device at one of its ends,
  /// whose terminals the line can be connected to. The device selection tool reads the chosen
  /// line from here and hands back the device and its terminals.
  /// </summary>
  internal class ModifyTerminalConnectionViewModel : ModifyPane
  {
    internal const string SelectDeviceFeatureToolID = "esri_networkanalysis_utility_associations_SelectConnectionDeviceFeatureTool";

    private LineMapFeature _selectedLineFeature = new LineMapFeature();
    private DeviceMapFeature _selectedDeviceFeature = new DeviceMapFeature();
    private ObservableCollection<TerminalViewModel> _deviceTerminals = new ObservableCollection<TerminalViewModel>();
    private bool _isSelectDeviceToolActive;
    private bool _isLineFeatureSelected;
    private bool _isDeviceFeatureSelected;
    private string _modifyErrorMessage = string.Empty;
    private bool _hasError;

    protected ModifyTerminalConnectionViewModel()
    {
    }

    public bool IsSelectDeviceToolActive
    {
      get { return _isSelectDeviceToolActive; }
      set
      {
        SetProperty(ref _isSelectDeviceToolActive, value, () => IsSelectDeviceToolActive);
        // The current tool follows this flag, as in the terminal connections pane.
        FrameworkApplication.SetCurrentToolAsync(value ? SelectDeviceFeatureToolID : "esri_mapping_exploreTool");
      }
    }

    public bool IsLineFeatureSelected
    {
      get { return _isLineFeatureSelected; }
      private set { SetProperty(ref _isLineFeatureSelected, value, () => IsLineFeatureSelected); }
    }

    public bool IsDeviceFeatureSelected
    {
      get { return _isDeviceFeatureSelected; }
      private set { SetProperty(ref _isDeviceFeatureSelected, value, () => IsDeviceFeatureSelected); }
    }

    public string SelectedLineFeatureDisplayName => _selectedLineFeature.displayName;

    public string SelectedDeviceFeatureDisplayName => _selectedDeviceFeature.displayName;

    public ObservableCollection<TerminalViewModel> DeviceTerminals => _deviceTerminals;

    public string ModifyErrorMessage
    {
      get { return _modifyErrorMessage; }
      private set { SetProperty(ref _modifyErrorMessage, value, () => ModifyErrorMessage); }
    }

    public bool HasError
    {
      get { return _hasError; }
      private set { SetProperty(ref _hasError, value, () => HasError); }
    }

    internal void SetSelectedLineFeature(LineMapFeature lineMapFeature)
    {
      Reset(true, true);
      _selectedLineFeature = lineMapFeature;
      IsLineFeatureSelected = true;
      NotifyPropertyChanged(() => SelectedLineFeatureDisplayName);
    }

    internal LineMapFeature GetSelectedLineFeature()
    {
      return _selectedLineFeature;
    }

    internal void SetSelectedDeviceFeature(DeviceMapFeature device, IEnumerable<TerminalViewModel> deviceTerminals)
    {
      Reset(false, true);
      _selectedDeviceFeature = device;
      foreach (TerminalViewModel terminal in deviceTerminals ?? Enumerable.Empty<TerminalViewModel>())
        _deviceTerminals.Add(terminal);
      IsDeviceFeatureSelected = true;
      NotifyPropertyChanged(() => SelectedDeviceFeatureDisplayName);
    }

    /// <summary>
    /// Clears the chosen line and/or the chosen device with its terminals, and any error shown.
    /// </summary>
    internal void Reset(bool resetLine, bool resetDevice)
    {
      _editingMapURI = _activeMapURI;
      if (resetLine)
      {
        _selectedLineFeature = new LineMapFeature();
        IsLineFeatureSelected = false;
        NotifyPropertyChanged(() => SelectedLineFeatureDisplayName);
      }
      if (resetDevice)
      {
        _selectedDeviceFeature = new DeviceMapFeature();
        _deviceTerminals.Clear();
        IsDeviceFeatureSelected = false;
        NotifyPropertyChanged(() => SelectedDeviceFeatureDisplayName);
      }
      ModifyErrorMessage = string.Empty;
      HasError = false;
    }

    internal override void ResetPane()
    {
      base.ResetPane();
      Reset(true, true);
    }

    /// <summary>
    /// Clears the device and shows the error: the pane's own device selection message, or the
    /// exception's message when isDefaultMessage is false.
    /// </summary>
    public void FlagHasError(Exception e, bool isDefaultMessage = true)
    {
      Reset(false, true);
      ModifyErrorMessage = isDefaultMessage ? ModifyTerminalConnectionRes.SelectionDeviceError : e.Message;
      HasError = true;
    }
  }
}
