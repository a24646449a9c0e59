/*
 * Carries a sub-raster's name, its list of geometric transforms (each with transform XML and
 * sensor properties) and its geometric function arguments.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class GeometricTransform
  {
    public string XformXML { get; set; }
    public Dictionary<string, object> SensorProperties { get; set; }
  }

  class SubRaster
  {
    public string Name { get; set; }
    public List<GeometricTransform> GeometricInfo { get; set; }
    public Dictionary<string, object> GeometricFunctionArguments { get; set; }
  }
}
