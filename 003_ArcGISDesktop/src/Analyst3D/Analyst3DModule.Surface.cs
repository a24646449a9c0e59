using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  public partial class Analyst3DModule
  {
    /// <summary>Writes a layer's changed definition back through the mapping module, redrawing it when asked.</summary>
    internal static Task UpdateLayerDefinitions(Layer layer, CIMBaseLayer layerDefinition, bool redraw)
    {
      return MappingInternal.UpdateLayerDefinitionsAsync(Project.Current.GetID(), new[] { layer.Map?.URI }, new[] { layer.URI },
        new[] { layerDefinition }, new[] { redraw }, Progressor.None);
    }

    /// <summary>Hands the surface layer's whole renderer list (binary payloads) to the engine, which redraws the map.</summary>
    internal static Task UpdateSurfaceLayerRenderersAsync(SurfaceLayer surfaceLayer, IEnumerable<ICIMPayload> renderers)
    {
      var projectID = Project.Current.GetID();
      var payloads = renderers.ToArray();
      return QueuedTask.Run(() => SurfaceLayerService.UpdateSurfaceLayerRenderersAndCheckElevationSurfaceAndNotify(projectID,
        surfaceLayer.Map?.URI, surfaceLayer.URI, payloads, true, eLayerUpdateHint.LayerUpdateHintOther));
    }

    /// <summary>The resolution at which the view draws the surface layer under the given layer definition (1 or more: full resolution).</summary>
    internal static Task<double> InternalQuerySurfaceLayerResolutionWithLayerDefinition(int projectID, string layerPath, int viewerID, string layerDefXml)
    {
      return QueuedTask.Run(() => SurfaceLayerService.QuerySurfaceLayerResolutionWithLayerDefinition(projectID, layerPath, viewerID, layerDefXml));
    }
  }
}

namespace ArcGIS.Desktop.Analyst3D
{
  public partial class Analyst3DModule
  {
    /// <summary>Puts a symbol (CIM symbol reference XML) on one legend class of the surface layer.</summary>
    internal static Task InternalUpdateSurfaceLayerSymbol(int projectID, string mapPath, string layerPath, int groupIndex, int classIndex, string symbolXml, Progressor progressor)
    {
      return QueuedTask.Run(() => SurfaceLayerService.UpdateSurfaceLayerSymbol(projectID, mapPath, layerPath, groupIndex, classIndex, symbolXml), progressor);
    }

    /// <summary>The values of the layer's data that the unique value renderer (by its index and type name) lists in no class, as the engine finds them.</summary>
    internal static Task<IUniqueValueClassInterop[]> InternalQuerySurfaceLayerUnlistedUniqueValues(int projectID, string layerPath, int rendererIndex, string rendererType, Progressor progressor)
    {
      return QueuedTask.Run(() => SurfaceLayerService.QuerySurfaceLayerUnlistedUniqueValues(projectID, layerPath, rendererIndex, rendererType), progressor);
    }
  }
}
