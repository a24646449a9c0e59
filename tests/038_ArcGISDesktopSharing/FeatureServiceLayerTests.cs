using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing;
using Xunit;

namespace Tests.ArcGISDesktopSharing
{
  public class FeatureServiceLayerTests
  {
    private static T Typed<T>(T layer, string type) where T : Layer
    {
      layer.SyncProperty(LayerProperty.Type, type);
      return layer;
    }

    // Job: sharing a web feature layer takes the map's feature layers, their type read through the layer's internal
    // interface; one inside a network analysis layer, or a layer of another type, is not taken.
    [Fact]
    public void FeatureServiceTakesFeatureLayers_NotANetworkAnalysisOnesOrOtherTypes()
    {
      var roads = Typed(new FeatureLayer(), "CIMFeatureLayer");
      var stops = Typed(new FeatureLayer(), "CIMFeatureLayer");
      var routes = new NetworkAnalystLayer();
      routes.InternalLayers.Add(stops);
      stops.Parent = routes;

      Assert.True(SharingUtilities.IsFeatureServiceSupportedLayer(0, "", roads));
      Assert.False(SharingUtilities.IsFeatureServiceSupportedLayer(0, "", stops));
      Assert.False(SharingUtilities.IsFeatureServiceSupportedLayer(0, "", Typed(new RasterLayer(), "CIMRasterLayer")));
    }

    // Job: the standalone tables that sharing takes from a group layer: a table in a group nested two deep is taken once.
    [Fact]
    public void GroupLayerTables_AreTakenOnceFromNestedGroups()
    {
      var top = new GroupLayer();
      var middle = new GroupLayer();
      var inner = new GroupLayer();
      var stops = new StandaloneTable();
      inner.InternalStandaloneTables.Add(stops);
      middle.InternalLayers.Add(inner);
      top.InternalLayers.Add(middle);

      var tables = new List<StandaloneTable>();
      SharingUtilities.CheckTablesFromGroupLayer(top, ref tables);

      Assert.Equal(new[] { stops }, tables);
    }
  }
}
