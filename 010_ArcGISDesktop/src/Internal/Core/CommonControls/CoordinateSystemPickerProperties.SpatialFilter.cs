namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public partial class CoordinateSystemPickerProperties
  {
    /// <summary>Lets the user pick the extent (on the map the picker serves) that limits the coordinate systems listed.</summary>
    public ICoordinateSystemSpatialFilterProvider UserSpatialFilterProvider { get; set; }
  }
}
