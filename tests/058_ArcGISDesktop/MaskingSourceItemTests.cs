using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MaskingSourceItemTests
  {
    // Job: checking a symbol layer name in the advanced masking dialog makes it a checked symbol layer of the masking sources
    // of the layers named, and of no other.
    [Fact]
    public void CheckingASymbolLayerNameChecksItInTheNamedLayersSources()
    {
      var roads = new FeatureLayer { Name = "Roads", URI = "CIMPATH=map/roads.json" };
      var rivers = new FeatureLayer { Name = "Rivers", URI = "CIMPATH=map/rivers.json" };
      var halo = new SymbolLayerNameWithLayerURI { SymbolLayerName = "Halo", LayerURIs = { roads.URI, rivers.URI } };
      var names = new List<SymbolLayerNameWithLayerURI> { halo };
      var roadsSource = new MaskingSourceItemViewModel(roads, true, null, names);
      var riversSource = new MaskingSourceItemViewModel(rivers, true, null, names);
      var dialog = new SymbolLayerMaskingAdvancedViewModel(new FeatureLayer(), new[] { roadsSource, riversSource }, names);

      dialog.UpdateSymbolLayerCheckedState("Halo", new List<string> { roads.URI }, true);

      Assert.Equal("Halo", roadsSource.GetAllCheckedSymbolLayers(roads.URI).Single().SymbolLayerName);
      Assert.Null(riversSource.GetAllCheckedSymbolLayers(rivers.URI));
      Assert.False(riversSource.QueryCheckedStatusOfSymbolLayers());
    }
  }
}
