using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class NetworkDatasetLayerTests
  {
    // Job: the renderers the engine reports after a symbology change (one XML a target) become the
    // layer's renderers, each of its own CIM type; a target the engine sends empty has none.
    [Fact]
    public void ReportedRenderersAreReadByTarget()
    {
      IInternalNetworkDatasetLayer layer = new NetworkDatasetLayer();
      var edges = new CIMNetworkDatasetSimpleRenderer { Label = "Edges", Visible = true };
      var turns = new CIMRestrictionStatusRenderer { Label = "Turns", RendererTarget = NDSRendererTarget.Turns };

      layer.RenderersChanged(new[] { edges.ToXml(), "", "", turns.ToXml() });

      Assert.True(layer.AreRenderersInitialized);
      Assert.Equal(4, layer.Renderers.Length);
      var readEdges = Assert.IsType<CIMNetworkDatasetSimpleRenderer>(layer.Renderers[0]);
      Assert.Equal("Edges", readEdges.Label);
      Assert.Null(layer.Renderers[1]);
      var readTurns = Assert.IsType<CIMRestrictionStatusRenderer>(layer.Renderers[3]);
      Assert.Equal(NDSRendererTarget.Turns, readTurns.RendererTarget);

      layer.UninitializeRenderers();
      Assert.False(layer.AreRenderersInitialized);
    }
  }
}
