using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>A raster type's properties with no data connection, as the hosted imagery wizard asks for them.</summary>
    internal static Task<INativePropertySet> QueryRasterTypeProperties(string rasterTypeName) =>
      QueryRasterTypeProperties(rasterTypeName, null, null);
  }
}
