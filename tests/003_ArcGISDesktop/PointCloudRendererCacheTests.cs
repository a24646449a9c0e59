/*
 * Fills a PointCloudRendererCacheManager with two stretch renderers keyed by their display fields,
 * then switches to elevation. It checks that the cached renderer comes back, becomes the active
 * one for its type, and is recognised as a stretch renderer.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Rendering.Symbolizers;
using Xunit;

namespace Tests.Analyst3D
{
  // The point cloud symbology pane's renderer cache: picking an attribute again brings back the renderer it last had.
  public class PointCloudRendererCacheTests
  {
    [Fact]
    public void PickingAnAttributeAgainRestoresItsRenderer()
    {
      var cache = new PointCloudRendererCacheManager();
      var elevation = new CIMPointCloudStretchRenderer { Field = "ELEVATION" };
      var intensity = new CIMPointCloudStretchRenderer { Field = "INTENSITY" };
      // The key is the display field derived from the renderer's field and its transform type.
      cache.AddRendererCache(PointCloudRendererType.StretchRenderer, PointCloudLayerUtils.PointCloudRendererFields.FieldTranformToDisplayField(elevation.Field, elevation.FieldTransformType), elevation);
      cache.AddRendererCache(PointCloudRendererType.StretchRenderer, PointCloudLayerUtils.PointCloudRendererFields.FieldTranformToDisplayField(intensity.Field, intensity.FieldTransformType), intensity);

      cache.AdjustActiveRendererCache(PointCloudRendererType.StretchRenderer, PointCloudLayerUtils.PointCloudRendererDisplayFields.Elevation, out var restored);

      Assert.Same(elevation, restored?.Renderer);
      Assert.True(cache.TryGetActiveRendererCache(PointCloudRendererType.StretchRenderer, out var active));
      Assert.Same(elevation, active.Renderer);
      // Nothing was cached for the RGB type, so it has no active entry.
      Assert.False(cache.ContainActiveRendererCache(PointCloudRendererType.RGBRenderer));
      Assert.Equal(PointCloudRendererType.StretchRenderer, PointCloudLayerUtils.GetRendererType(restored.Renderer));
    }
  }
}
