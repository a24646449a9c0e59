/*
 * Groups the sensor details, location properties, sensor model name and transform XML shown for a
 * raster's georeferencing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class GeoreferencingDisplayInfo
  {
    public List<object> SensorDetailProperties { get; set; }
    public ReadOnlyCollection<object> LocationProperties { get; set; }
    public string SensorModel { get; set; }
    public string XformXML { get; set; }
  }
}
