using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal partial class MdimSummaryStatsToolsGallery
  {
    /// <summary>The module hands the selected raster layer through its internal interface; the layer is a BasicRasterLayer.</summary>
    private Task<IEnumerable<string>> GetAggregateParamsAsync(IInternalBasicRasterLayer rasterLayer, string aggregationMethod) =>
      GetAggregateParamsAsync(rasterLayer as BasicRasterLayer, aggregationMethod);
  }
}
