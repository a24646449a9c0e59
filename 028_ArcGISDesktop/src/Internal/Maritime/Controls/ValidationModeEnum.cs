namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// CurrentExtent is 0, so an unset mode validates only the map extent.
  /// </summary>
  public enum ValidationModeEnum
  {
    /// <summary>
    /// We validate the map extent
    /// </summary>
    CurrentExtent = 0,
    /// <summary>
    /// We validate a product by loading the extent of the catalogue coverage for the specified product 
    /// </summary>
    FullProductExtent = 1
  }
}
