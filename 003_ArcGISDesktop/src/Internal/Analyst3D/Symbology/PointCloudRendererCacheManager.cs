using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  /// <summary>A renderer the symbology pane showed for a point cloud layer, by its type and display field.</summary>
  internal class PointCloudRendererCache
  {
    public PointCloudRendererType RendererType { get; set; }
    public string DisplayField { get; set; }
    public CIMPointCloudRenderer Renderer { get; set; }
  }
}

namespace ArcGIS.Desktop.Mapping.Rendering.Symbolizers
{
  /// <summary>
  /// The renderers the symbology pane showed for its point cloud layer, the last one of each renderer type active, so
  /// that going back to a type restores it; and the point size algorithm new renderers take.
  /// </summary>
  internal class PointCloudRendererCacheManager
  {
    private readonly Dictionary<(PointCloudRendererType, string), PointCloudRendererCache> _caches = new Dictionary<(PointCloudRendererType, string), PointCloudRendererCache>();
    private readonly Dictionary<PointCloudRendererType, PointCloudRendererCache> _activeCaches = new Dictionary<PointCloudRendererType, PointCloudRendererCache>();

    public ArcGIS.Core.CIM.CIMPointCloudAlgorithm SymbolSizeAlgorithm { get; set; }

    public bool ContainActiveRendererCache(PointCloudRendererType rendererType) => _activeCaches.ContainsKey(rendererType);

    /// <summary>Keeps the renderer as the one of its type and display field, and makes it the active one of its type.</summary>
    public void AddRendererCache(PointCloudRendererType rendererType, string displayField, CIMPointCloudRenderer renderer)
    {
      _activeCaches[rendererType] = _caches[(rendererType, displayField)] =
        new PointCloudRendererCache { RendererType = rendererType, DisplayField = displayField, Renderer = renderer };
    }

    public bool TryGetActiveRendererCache(PointCloudRendererType rendererType, out PointCloudRendererCache rendererCache) =>
      _activeCaches.TryGetValue(rendererType, out rendererCache);

    /// <summary>Makes the kept renderer of the type and display field the active one of its type; null when none is kept.</summary>
    public void AdjustActiveRendererCache(PointCloudRendererType rendererType, string displayField, out PointCloudRendererCache rendererCache)
    {
      if (_caches.TryGetValue((rendererType, displayField), out rendererCache))
        _activeCaches[rendererType] = rendererCache;
    }

    /// <summary>Puts the active renderer of the type back on the layer and shows it in the pane.</summary>
    public async Task UpdateLayerRenderer(PointCloudLayer layer, PointCloudRendererType rendererType, PointCloudLayerSymbologyContentProvider contentProvider)
    {
      if (layer == null || !_activeCaches.TryGetValue(rendererType, out var cache))
        return;
      var oldRenderer = await layer.QueryRenderer();
      await PointCloudLayerUtils.UpdateLayerRenderer(contentProvider, layer, oldRenderer, cache.Renderer);
      contentProvider.SetSelectedRendererItemUI(rendererType);
      await contentProvider.ShowPointCloudRenderer(layer);
    }
  }
}
