using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>
    /// Shows a workspace's workflow map: the open pane that shows it is activated, else a new pane
    /// opens on it. Null where the project has no such map.
    /// </summary>
    internal static async Task<IMapPane> OpenMapViewAsync(string mapPath, bool rm)
    {
      if (string.IsNullOrEmpty(mapPath))
        return null;
      var open = FrameworkApplication.Panes.OfType<IMapPane>().FirstOrDefault(p => p.MapView?.Map?.URI == mapPath);
      if (open != null)
      {
        (open as ArcGIS.Desktop.Framework.Contracts.Pane)?.Activate();
        return open;
      }
      var map = DataSourcesRasterModule.MappingInternal.FindMap(mapPath) ?? await DataSourcesRasterModule.MappingInternal.GetMapAsync(mapPath);
      return map == null ? null : await FrameworkApplication.Panes.CreateMapPaneAsync(map);
    }
  }
}
