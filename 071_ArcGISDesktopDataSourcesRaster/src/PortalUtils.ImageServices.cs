using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal static partial class PortalUtils
  {
    /// <summary>Whether the active portal still has no image service of this name.</summary>
    public static Task<bool> IsImageServiceNameAvailableAsync(string serviceName) =>
      DataSourcesRasterModule.IsImageServiceNameAvailableAsync(DataSourcesRasterModule.ActivePortal?.PortalURL, serviceName);
  }
}
