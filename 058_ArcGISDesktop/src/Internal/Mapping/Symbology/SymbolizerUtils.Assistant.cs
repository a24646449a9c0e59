using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>
    /// Whether the layer can change from its current renderer to one of the type for the target: the symbology pane has
    /// pages for both, dot density draws polygons only and heat maps points only.
    /// </summary>
    internal static bool IsRendererTypeSupported(FeatureLayer layer, RendererTarget target, FeatureRendererType rendererType, FeatureRendererType currentRendererType)
    {
      if (layer == null || !layer.IsRendererSupported(rendererType, target) || !layer.IsRendererSupported(currentRendererType, target))
        return false;
      var shapeType = layer.GetShapeType(target);
      return rendererType switch
      {
        FeatureRendererType.DotDensityRenderer => shapeType == mitaDorType.mitaDorPolygon,
        FeatureRendererType.HeatMapRenderer => shapeType is mitaDorType.mitaDorPoint or mitaDorType.mitaDorMultipoint,
        _ => true,
      };
    }

    /// <summary>
    /// The visual variables the layer's renderer can take: the renderers that hold visual variables take color and
    /// transparency, size where the renderer does not size its symbols itself, rotation for point layers.
    /// </summary>
    internal static List<VisualVariableTypes> GetSupportedVisualVariables(FeatureLayer layer)
    {
      var supported = new List<VisualVariableTypes>();
      var rendererType = layer?.RendererType ?? FeatureRendererType.UnknownRenderer;
      if (rendererType is not (FeatureRendererType.SimpleRenderer or FeatureRendererType.UniqueValueRenderer or FeatureRendererType.GraduatedColorsRenderer
        or FeatureRendererType.GraduatedSymbolsRenderer or FeatureRendererType.UnclassedChoroplethRenderer or FeatureRendererType.ProportionalRenderer
        or FeatureRendererType.DotDensityRenderer))
        return supported;
      if (rendererType is not (FeatureRendererType.GraduatedSymbolsRenderer or FeatureRendererType.ProportionalRenderer))
        supported.Add(VisualVariableTypes.Size);
      supported.Add(VisualVariableTypes.Color);
      if (layer.GetShapeType(RendererTarget.Default) is mitaDorType.mitaDorPoint or mitaDorType.mitaDorMultipoint)
        supported.Add(VisualVariableTypes.Rotation);
      supported.Add(VisualVariableTypes.Transparency);
      return supported;
    }

    /// <summary>The visual variables of the layer's renderer; null when it holds none.</summary>
    internal static Task<CIMVisualVariable[]> QueryVisualVariables(FeatureLayer layer) => QueuedTask.Run(() => layer.GetRenderer() switch
    {
      CIMSimpleRenderer simple => simple.VisualVariables,
      CIMClassBreaksRenderer classBreaks => classBreaks.VisualVariables,
      CIMUniqueValueRenderer uniqueValue => uniqueValue.VisualVariables,
      CIMDotDensityRenderer dotDensity => dotDensity.VisualVariables,
      CIMProportionalRenderer proportional => proportional.VisualVariables,
      _ => null,
    });

    /// <summary>The largest pixel intensity of the layer's heat map as the active view draws it (-1 for no view).</summary>
    internal static double QueryHeatMapPixelIntensity(FeatureLayer layer) =>
      MappingModule.Current.RendererService.QueryHeatmapMaxPixelIntensity(layer.ProjectID, layer.Map.URI, layer.URI, MappingModule.ActiveMapViewInternal?.ViewerID ?? -1);
  }

  internal partial class SymbolizerAttributeDrivenViewModel
  {
    /// <summary>The number of features the layer's renderer samples for its statistics; 10000 for a renderer that keeps none.</summary>
    internal static int GetSampleSize(FeatureLayer layer) => layer?.GetRenderer() switch
    {
      CIMClassBreaksRenderer classBreaks => classBreaks.SampleSize,
      CIMUniqueValueRenderer uniqueValue => uniqueValue.SampleSize,
      CIMDotDensityRenderer dotDensity => dotDensity.SampleSize,
      CIMProportionalRenderer proportional => proportional.SampleSize,
      _ => 10000,
    };
  }
}
