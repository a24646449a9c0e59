using ArcGIS.Desktop.Framework.Contracts;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// A property page of a raster type; the properties manager comes with the data the page was
  /// opened with.
  /// </summary>
  internal abstract partial class RasterTypePropertyPageBase : Page
  {
    public RasterTypePropertiesManager RasterTypePropertiesManager => Data?.OfType<RasterTypePropertiesManager>().FirstOrDefault();
  }
}
