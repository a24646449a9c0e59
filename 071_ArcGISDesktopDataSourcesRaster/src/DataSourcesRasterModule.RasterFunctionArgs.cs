using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The process commands' function arguments (clip, difference, composite and mosaic over the
  /// selected raster layers), the raster functions pane and the function properties editor.
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    internal const string c_RasterFunctionsDockPaneID = "esri_datasourcesraster_rasterFunctionsDockPane";

    /// <summary>The raster functions pane (null until the framework has it).</summary>
    internal static DockPane RasterFunctionsPane => FrameworkApplication.DockPaneManager.Find(c_RasterFunctionsDockPaneID);

    private static List<Layer> SelectedRasterLayers() =>
      MappingInternal?.ActiveTOC?.SelectedLayers?.Where(l => l is BasicRasterLayer).ToList() ?? new List<Layer>();

    // The selected layer is the clip's raster; outside keeps what is outside the clipping geometry (1), else inside (2).
    private static void UpdateClipFxArgs(ref RFxContainerProxy container, ref RFxEditorProxy editor, bool clipOutside, out string outputLayerName)
    {
      var layer = SelectedRasterLayers().FirstOrDefault();
      outputLayerName = layer == null ? string.Empty : $"Clip_{layer.Name}";
      var input = layer == null ? null : editor.OpenLayerAsRasterInput(layer);
      if (input == null)
        return;
      editor.SetInputRaster(container.GetID(), "Raster", input.ID);
      container.SetArgumentValue("ClippingType", clipOutside ? 1 : 2);
    }

    // The two selected layers are the difference's first and second raster.
    private static void UpdateDifferenceFxArgs(ref RFxContainerProxy container, ref RFxEditorProxy editor, out string outputLayerName)
    {
      var layers = SelectedRasterLayers();
      outputLayerName = layers.Count < 2 ? string.Empty : $"Difference_{layers[0].Name}_{layers[1].Name}";
      if (layers.Count < 2)
        return;
      var first = editor.OpenLayerAsRasterInput(layers[0]);
      var second = editor.OpenLayerAsRasterInput(layers[1]);
      if (first == null || second == null)
        return;
      editor.SetInputRaster(container.GetID(), "Raster", first.ID);
      editor.SetInputRaster(container.GetID(), "Raster2", second.ID);
    }

    // Composite and mosaic take all the selected layers as their raster array, in the contents' order.
    private static void UpdateRasterArrayInputs(ref RFxContainerProxy container, ref RFxEditorProxy editor)
    {
      var proxy = editor;
      var ids = SelectedRasterLayers().Select(l => proxy.OpenLayerAsRasterInput(l)).Where(i => i != null).Select(i => i.ID).ToArray();
      if (ids.Length > 0)
        editor.SetInputRasters(container.GetID(), "Rasters", ids);
    }

    /// <summary>A raster function's properties are shown in the raster function editor.</summary>
    internal static Task ShowRFxPropertiesEditor(RasterFunctionItem item)
    {
      if (item != null && RFxEditorManager.Instance.CanOpenInEditor(item))
        RFxEditorManager.Instance.OpenInEditor(item);
      return Task.CompletedTask;
    }
  }
}
