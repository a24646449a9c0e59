using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  /// <summary>The surface layer's ways to its symbology pane content and to its renderers.</summary>
  internal static class SurfaceLayerRendererUtils
  {
    // The descriptions of the point renderers the point cloud symbology gallery offers.
    public static string DescriptionElevationPoints => LocalResources.SurfaceLayerRendererRes.ElevationPointsSymbolizerDescription;
    public static string DescriptionClassificationPoints => LocalResources.SurfaceLayerRendererRes.ClassificationPointsSymbolizerDescription;
    public static string DescriptionReturnPoints => LocalResources.SurfaceLayerRendererRes.ReturnPointsSymbolizerDescription;
    public static string DescriptionIntensityPoints => LocalResources.SurfaceLayerRendererRes.IntensityPointsSymbolizerDescription;
    public static string DescriptionRGBPoints => ArcGIS.Desktop.Internal.Mapping.LocalResources.PointCloudLayerRendererRes.RGBSymbolizerDescription;

    /// <summary>
    /// The layer's symbology content, only when the symbology pane exists, is enabled and shows
    /// this layer; otherwise null (the change then goes to the layer without an undo step).
    /// </summary>
    public static LayerSymbologyContentProvider GetLayerSymbologyContentProvider(this Layer layer)
    {
      var symbologyDockPaneVM = FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane") as SymbologyDockPaneContentProvider;
      if (symbologyDockPaneVM == null || symbologyDockPaneVM.Enabled == false)
        return null;

      var contentProvider = symbologyDockPaneVM.ContentsProvider as LayerSymbologyContentProvider;
      if (contentProvider == null || contentProvider.SelectedLayer != layer)
        return null;

      return contentProvider;
    }

    /// <summary>The layer's TIN renderers: those it holds, else those of its CIM definition (null when it has none).</summary>
    public static Task<List<CIMTinRenderer>> GetRenderersAsync(this SurfaceLayer surfaceLayer)
    {
      if (surfaceLayer is IInternalSurfaceLayer internalSurfaceLayer && internalSurfaceLayer.Renderers != null)
        return Task.FromResult(internalSurfaceLayer.Renderers.ToList());

      return QueuedTask.Run(() =>
      {
        var renderers = surfaceLayer.GetDefinition() switch
        {
          CIMTinLayer tinLayer => tinLayer.Renderers,
          CIMTerrainLayer terrainLayer => terrainLayer.Renderers,
          CIMLASDatasetLayer lasLayer => lasLayer.Renderers,
          _ => null,
        };
        return renderers?.ToList();
      });
    }

    /// <summary>The renderer as the engine takes it: a binary CIM payload.</summary>
    public static Task<ICIMPayload> ToBinaryAsync(this CIMTinRenderer renderer)
    {
      return QueuedTask.Run(() => ((IInternalCoreModule)CoreModule.Current).CIMPayloadUtil.Serialize(renderer, CIMPayloadFormat.Binary));
    }
  }
}
