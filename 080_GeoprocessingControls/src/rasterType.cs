using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// The value control of a raster type parameter: its value is the raster type's name, which the raster input
  /// control (rasterInput) that depends on it reads. No file gives its own view, so it is the text control.
  /// </summary>
  internal class rasterType : gpString
  {
  }
}
