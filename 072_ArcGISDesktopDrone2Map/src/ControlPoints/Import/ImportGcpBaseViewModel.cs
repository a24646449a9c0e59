using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Import
{
  /// <summary>
  /// Base of the ground control point importers: the control photo (swatch) folder and extension,
  /// the accuracies entered by hand, and the coordinate system the points are read in. A project
  /// change clears the inputs.
  /// </summary>
  internal abstract class ImportGcpBaseViewModel : PropertyChangedBase
  {
    private SubscriptionToken _projectChangedSubscriptionToken;
    private string _gcpSwatchesInputFolderPath = string.Empty;
    private bool _isExtensionInLabel = true;
    private string _swatchExtension = string.Empty;
    private bool _isManuallyEnterAccuracyMode;
    private double? _manualHorizontalAccuracy;
    private double? _manualVerticalAccuracy;

    public Action ValidateFunction;

    public CoordinateSystemParameters GcpCoordinateSystemInfo { get; } = new CoordinateSystemParameters();

    public string GcpSwatchesInputFolderPath
    {
      get => _gcpSwatchesInputFolderPath;
      set
      {
        SetProperty(ref _gcpSwatchesInputFolderPath, value);
        ValidateFunction?.Invoke();
      }
    }

    public bool IsExtensionInLabel
    {
      get => _isExtensionInLabel;
      set => SetProperty(ref _isExtensionInLabel, value);
    }

    /// <summary>
    /// A blank extension falls back to "jpg", as in the control photos import.
    /// </summary>
    public string SwatchExtension
    {
      get
      {
        if (string.IsNullOrWhiteSpace(_swatchExtension))
          _swatchExtension = "jpg";
        return _swatchExtension;
      }
      set => SetProperty(ref _swatchExtension, value);
    }

    public bool IsManuallyEnterAccuracyMode
    {
      get => _isManuallyEnterAccuracyMode;
      set
      {
        if (SetProperty(ref _isManuallyEnterAccuracyMode, value))
          OnManualEnterAccuracyToggled();
      }
    }

    public double? ManualHorizontalAccuracy
    {
      get => _manualHorizontalAccuracy;
      set
      {
        if (SetProperty(ref _manualHorizontalAccuracy, value))
          OnManualHorizontalAccuracyChanged();
      }
    }

    public double? ManualVerticalAccuracy
    {
      get => _manualVerticalAccuracy;
      set
      {
        if (SetProperty(ref _manualVerticalAccuracy, value))
          OnManualVerticalAccuracyChanged();
      }
    }

    protected virtual void OnManualEnterAccuracyToggled() { }

    protected virtual void OnManualHorizontalAccuracyChanged() { }

    protected virtual void OnManualVerticalAccuracyChanged() { }

    /// <summary>
    /// The swatches are optional: no folder is valid; a folder given must exist.
    /// </summary>
    public virtual bool SwatchInputsValid()
    {
      return string.IsNullOrWhiteSpace(GcpSwatchesInputFolderPath) || Directory.Exists(GcpSwatchesInputFolderPath);
    }

    /// <summary>
    /// Tells the coordinate system selector that the system may have changed.
    /// </summary>
    protected virtual Task RefreshSpatialReferenceSelectorAsync()
    {
      NotifyPropertyChanged(nameof(GcpCoordinateSystemInfo));
      return Task.CompletedTask;
    }

    public virtual void ClearInputs()
    {
      IsManuallyEnterAccuracyMode = false;
      ManualHorizontalAccuracy = null;
      ManualVerticalAccuracy = null;
      ValidateFunction?.Invoke();
    }

    protected void InitListeners()
    {
      // A project change clears the inputs, as the import from an export resets its view.
      _projectChangedSubscriptionToken ??= D2MProjectChangedEvent.Subscribe(args => ClearInputs());
    }
  }
}
