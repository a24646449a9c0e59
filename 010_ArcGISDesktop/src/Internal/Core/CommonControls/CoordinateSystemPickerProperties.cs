using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>Whether the picker's choice can be taken, and why not.</summary>
  public class CoordinateSystemPickerValidationResult
  {
    public CoordinateSystemPickerValidationResult(bool isValid, string message = null)
    {
      IsValid = isValid;
      Message = message;
    }

    public bool IsValid { get; }
    public string Message { get; }
  }

  /// <summary>
  /// What a coordinate system picker shows (projected and vertical coordinate systems beside the
  /// geographic ones) and the spatial reference chosen in it; a choice is valid once one is made.
  /// </summary>
  public partial class CoordinateSystemPickerProperties : PropertyChangedBase
  {
    private bool _showPcs = true;
    private bool _showVcs;
    private SpatialReference _spatialReference;

    public bool ShowPcs
    {
      get => _showPcs;
      set => SetProperty(ref _showPcs, value);
    }

    public bool ShowVcs
    {
      get => _showVcs;
      set => SetProperty(ref _showVcs, value);
    }

    public SpatialReference SpatialReference => _spatialReference;

    private int _selectedFactoryCode;

    /// <summary>The factory code (WKID) of the coordinate system chosen, or the one the picker starts at.</summary>
    public int SelectedFactoryCode
    {
      get => _selectedFactoryCode;
      set => SetProperty(ref _selectedFactoryCode, value);
    }

    private string _selectedWkt;

    /// <summary>The well-known text of the coordinate system chosen (for one without a factory code).</summary>
    public string SelectedWkt
    {
      get => _selectedWkt;
      set => SetProperty(ref _selectedWkt, value);
    }

    private bool _isVcsEnabled;

    /// <summary>Whether a vertical coordinate system can be chosen beside the horizontal one.</summary>
    public bool IsVcsEnabled
    {
      get => _isVcsEnabled;
      set => SetProperty(ref _isVcsEnabled, value);
    }

    private int _selectedVcsFactoryCode;

    /// <summary>The factory code (WKID) of the vertical coordinate system chosen.</summary>
    public int SelectedVcsFactoryCode
    {
      get => _selectedVcsFactoryCode;
      set => SetProperty(ref _selectedVcsFactoryCode, value);
    }

    private string _selectedVcsWkt;

    /// <summary>The well-known text of the vertical coordinate system chosen.</summary>
    public string SelectedVcsWkt
    {
      get => _selectedVcsWkt;
      set => SetProperty(ref _selectedVcsWkt, value);
    }

    /// <summary>Whether the picker is laid out for a dock pane (narrow) rather than a dialog.</summary>
    public bool IsDockPaneLayout { get; set; }

    /// <summary>The viewing mode of the map whose layers' coordinate systems the picker lists.</summary>
    public ArcGIS.Core.CIM.MapViewingMode MapViewingMode { get; set; }

    /// <summary>Whether every vertical coordinate system is listed, whatever the map's viewing mode (a global scene lists them all too).</summary>
    public bool ShowAllVCSForGlobalScene { get; set; }

    /// <summary>Lists the coordinate systems of the layers of the map the picker serves, beside the factory's.</summary>
    public ICoordinateSystemsProvider UserDefinedCoordinateSystemsProvider { get; set; }

    /// <summary>Makes a projection fitted to the map the picker serves when a custom projection item is chosen.</summary>
    public ICustomProjectionProvider CustomProjectionCoordinateSystemProvider { get; set; }

    /// <summary>Sets the filters (extent of the map the picker serves) that narrow what the picker lists.</summary>
    public ICoordinateSystemFilterProvider UserFilterProvider { get; set; }

    public CoordinateSystemPickerValidationResult CoordinateSystemPickerPropertiesValidationResult =>
      new CoordinateSystemPickerValidationResult(_spatialReference != null);

    public Task SetSpatialReference(SpatialReference spatialReference)
    {
      _spatialReference = spatialReference;
      if (spatialReference != null)
      {
        SelectedFactoryCode = spatialReference.Wkid;
        SelectedWkt = spatialReference.Wkt;
      }
      NotifyPropertyChanged(nameof(SpatialReference));
      NotifyPropertyChanged(nameof(CoordinateSystemPickerPropertiesValidationResult));
      return Task.CompletedTask;
    }

    /// <summary>Sets the spatial reference that the XML describes; empty XML clears it.</summary>
    public Task SetSpatialReference(string spatialReferenceXml) =>
      SetSpatialReference(string.IsNullOrEmpty(spatialReferenceXml) ? null : SpatialReferenceBuilder.FromXml(spatialReferenceXml));

    public Task<SpatialReference> GetSpatialReference() => Task.FromResult(_spatialReference);
  }
}
