/*
 * Finds the point cloud symbology content provider that the symbology dock pane is currently
 * showing for a given layer. The result is null if the pane is missing or disabled, holds another
 * provider type, or belongs to another layer. OnClick treats null as a signal to create a new
 * provider.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  internal static class PointCloudLayerRendererUtils
  {
    public static PointCloudLayerSymbologyContentProvider GetLayerSymbologyContentProvider(Layer layer)
    {
      var pane = FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane");
      if (pane == null)
        return null;

      var symbologyDockPaneVM = pane as SymbologyDockPaneContentProvider;
      if (symbologyDockPaneVM == null || symbologyDockPaneVM.Enabled == false)
        return null;

      // find the point cloud layer content provider
      var pointCloudLayerContentProvider = symbologyDockPaneVM.ContentsProvider as PointCloudLayerSymbologyContentProvider;
      if (pointCloudLayerContentProvider == null)
        return null;

      // find if layer is exist in symbology dock pane
      if (!pointCloudLayerContentProvider.CheckOwner(layer))
        return null;

      return pointCloudLayerContentProvider;
    }
  }
}
