using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LayerSymbologyPreviousPageTests
  {
    // Job: a page opened from another (the surface unlisted values page's OK and cancel) goes back to the page it
    // was opened from; on the first page there is nowhere to go back to.
    [Fact]
    public async Task ShowPreviousPage_GoesBackToThePageShownBefore()
    {
      var layer = new FeatureLayer();
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=map/parcels.json"), (LayerProperty.Name, "Parcels"));
      layer.Initialize(properties, new ManagedLayerProperties(properties));
      var provider = new LayerSymbologyContentProvider(layer);
      await provider.ShowSymbologyDisplayFilters();
      var displayFilters = provider.SymbolizerBase;
      await provider.ShowLayerEffects();

      await provider.ShowPreviousPage();

      Assert.Same(displayFilters, provider.SymbolizerBase);
      Assert.Null(provider.GetPreviousPageViewModel());
      await provider.ShowPreviousPage();
      Assert.Same(displayFilters, provider.SymbolizerBase);
    }
  }
}
