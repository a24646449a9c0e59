using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// Raster indices: a raster function of the source layer, with the index's arguments, opened as a
  /// new layer of the source's map (in the container given, else at the map's top).
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    // The raster argument of the functions that compute an index.
    private const string c_rasterArgumentName = "Raster";

    /// <summary>
    /// Computes the index of the layer of that URI; the new layer's URI, or null when the layer or
    /// the function can't be opened.
    /// </summary>
    public Task<string> ComputeRasterIndexAsync(string sourceLayer, string fxURI, IReadOnlyDictionary<string, object> fxArgs, string parentLayerUri, string layerName) =>
      QueuedTask.Run(() => CreateRasterIndexLayer(MappingInternal?.GetLayer(sourceLayer), fxURI, fxArgs, parentLayerUri, layerName, null));

    /// <summary>
    /// Runs on the engine's thread. The function takes the layer's raster and the arguments given;
    /// layerProps, when given, are set on the new layer.
    /// </summary>
    internal static string CreateRasterIndexLayer(Layer sourceLayer, string fxURI, IReadOnlyDictionary<string, object> fxArgs,
                                                  string parentLayerUri, string layerName, INativePropertySet layerProps)
    {
      if (sourceLayer?.Map == null)
        return null;

      RFxEditorUtils.CreateRasterFunctionContainer(fxURI, out RFxEditorProxy editor, out RFxContainerProxy container);
      if (editor == null)
        return null;
      try
      {
        var input = editor.OpenLayerAsRasterInput(sourceLayer);
        if (input == null)
          return null;
        editor.SetInputRaster(container.GetID(), c_rasterArgumentName, input.ID);
        if (fxArgs != null)
        {
          foreach (var arg in fxArgs)
            container.SetArgumentValue(arg.Key, arg.Value);
        }
        string rftXml = container.ToXMLWithRFxNameAndDesc();
        if (string.IsNullOrEmpty(rftXml))
          return null;
        return RasterFunctionEditorService.OpenReadyMadeRFTInContainer(Project.Current.GetID(), sourceLayer.Map.URI, parentLayerUri,
                                                                      rftXml, layerName, false, null, layerProps);
      }
      finally
      {
        editor.Close();
      }
    }
  }
}
