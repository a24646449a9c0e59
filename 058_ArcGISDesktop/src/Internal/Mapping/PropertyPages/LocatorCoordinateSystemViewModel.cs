using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// The coordinate system dialog of a locator's spatial reference: the picker's properties the dialog edits,
  /// the locator's properties and the spatial reference it started from, and how the dialog was closed.
  /// </summary>
  internal class LocatorCoordinateSystemViewModel : ViewModelBase
  {
    private readonly SpatialReference _initialSpatialReference;
    private bool? _dialogResult;

    public LocatorCoordinateSystemViewModel(CoordinateSystemPickerProperties props, LocProps locatorProperties, SpatialReference spatialReference)
    {
      CoordinatePickerProps = props ?? new CoordinateSystemPickerProperties();
      LocatorProperties = locatorProperties;
      _initialSpatialReference = spatialReference;
    }

    public CoordinateSystemPickerProperties CoordinatePickerProps { get; }

    public LocProps LocatorProperties { get; }

    /// <summary>Null while the dialog is open; true is OK.</summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    /// <summary>Sets the picker to the spatial reference the dialog started from.</summary>
    public void Init()
    {
      CoordinatePickerProps.SetSpatialReference(_initialSpatialReference);
    }
  }
}
