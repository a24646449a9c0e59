using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  /// <summary>Which legend group of a surface layer each of its renderers draws.</summary>
  internal static class SurfaceLayerInternalUtils
  {
    internal class LegendGroupContext
    {
      public int RendererIndex { get; set; }

      public int LegendGroupIndex { get; set; }
    }

    internal class LegendGroupMapping
    {
      public List<LegendGroupContext> LegendGroupContexts { get; } = new List<LegendGroupContext>();
    }

    /// <summary>Each renderer of the layer draws one legend group, in the renderers' order.</summary>
    internal static async Task<LegendGroupMapping> CreateLegendGroupMapping(SurfaceLayer surfaceLayer)
    {
      var mapping = new LegendGroupMapping();
      var renderers = await surfaceLayer.GetRenderersAsync();
      for (int i = 0; i < (renderers?.Count ?? 0); i++)
        mapping.LegendGroupContexts.Add(new LegendGroupContext { RendererIndex = i, LegendGroupIndex = i });
      return mapping;
    }
  }
}
