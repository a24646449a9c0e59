namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// The filters a coordinate system filter provider hands to the coordinate system picker
  /// (see ICoordinateSystemFilterProvider.GetCoordinateSystemFilters).
  /// </summary>
  public class CoordinateSystemFilterProperties
  {
  }
}
