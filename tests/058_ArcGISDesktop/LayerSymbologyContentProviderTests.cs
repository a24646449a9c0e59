/*
 * Tests check how the layer symbology content provider opens display-filter and layer-effects
 * pages, keeps each opened page as a tab item, and shows a page it already holds instead of
 * building a new one. Each test builds a provider around a layer made from a small PropertySet,
 * awaits the Show methods in turn, and reads SymbolizerBase, the tab item list and the selected
 * item between calls. The page shown last is the selected tab, so each page must be captured right
 * after the call that showed it.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LayerSymbologyContentProviderTests
  {
    /// <summary>
    /// The same property set feeds both Initialize arguments, so the engine values and the managed
    /// properties agree on the URI and name.
    /// </summary>
    private static FeatureLayer MakeFeatureLayer()
    {
      var layer = new FeatureLayer();
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=map/parcels.json"), (LayerProperty.Name, "Parcels"));
      layer.Initialize(properties, new ManagedLayerProperties(properties));
      return layer;
    }

    // Job: the symbology pane opens a layer's display filters and layer effects as tabs; opening one
    // again shows the page it already holds, with its tab selected.
    [Fact]
    public async Task OpeningAPageAgainShowsThePageTheProviderHolds()
    {
      var provider = new LayerSymbologyContentProvider(MakeFeatureLayer());

      await provider.ShowSymbologyDisplayFilters();
      // Captured at once, because the next Show call replaces SymbolizerBase.
      var displayFilters = provider.SymbolizerBase;
      await provider.ShowLayerEffects();
      var layerEffects = provider.SymbolizerBase;

      Assert.IsType<SymbolizerDisplayFilterViewModel>(displayFilters);
      Assert.IsType<LayerFeatureEffectsViewModel>(layerEffects);
      // The second Show adds a tab rather than replacing one, and tabs keep their opening order.
      Assert.Equal(new[] { displayFilters, layerEffects }, provider.SharkFinTabNavigationItems.ToArray());
      Assert.Same(layerEffects, provider.SelectedSharkFinItem);

      // Reopening an open page must neither add a third tab nor make a new instance, as the next
      // three assertions check.
      await provider.ShowSymbologyDisplayFilters();
      Assert.Same(displayFilters, provider.SymbolizerBase);
      Assert.Same(displayFilters, provider.SelectedSharkFinItem);
      Assert.Equal(2, provider.SharkFinTabNavigationItems.Count);
      Assert.True(displayFilters.ViewModelInitialized);
      Assert.False(provider.Loading);
    }

    // Selecting another tab shows its page.
    [Fact]
    public async Task SelectingATabShowsItsPage()
    {
      var provider = new LayerSymbologyContentProvider(MakeFeatureLayer());
      await provider.ShowSymbologyDisplayFilters();
      var displayFilters = provider.SymbolizerBase;
      await provider.ShowLayerEffects();

      // Only the selection changes here, with no Show call, yet the shown page follows it.
      provider.SelectedSharkFinItem = displayFilters;

      Assert.Same(displayFilters, provider.SymbolizerBase);
    }

    // Display filters belong to feature layers: a raster layer's pane opens none.
    [Fact]
    public async Task DisplayFiltersOpenOnlyForFeatureLayers()
    {
      // Built like MakeFeatureLayer except for the layer type, so only the type decides the
      // outcome.
      var layer = new RasterLayer();
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=map/dem.json"), (LayerProperty.Name, "DEM"));
      layer.Initialize(properties, new ManagedLayerProperties(properties));
      var provider = new LayerSymbologyContentProvider(layer);

      await provider.ShowSymbologyDisplayFilters();

      // The call completes without throwing, shows nothing and adds no tab.
      Assert.Null(provider.SymbolizerBase);
      Assert.Empty(provider.SharkFinTabNavigationItems);
    }
  }
}
