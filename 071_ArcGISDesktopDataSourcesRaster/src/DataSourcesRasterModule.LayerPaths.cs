using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>
    /// A tool parameter may name a map layer (its CIM path) instead of data: the layer's source path is
    /// taken then; any other value comes back as it is.
    /// </summary>
    internal static Task<string> GetSourcePathIfCIMLayerPathAsync(string path)
    {
      if (string.IsNullOrEmpty(path) || !path.StartsWith("CIMPATH=", System.StringComparison.OrdinalIgnoreCase))
        return Task.FromResult(path);
      return QueuedTask.Run(() => MappingInternal.GetLayer(path)?.GetPath()?.LocalPath ?? path);
    }
  }
}
