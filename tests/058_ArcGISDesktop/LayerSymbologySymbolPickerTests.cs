using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class LayerSymbologySymbolPickerTests
  {
    // Job: the symbology pane shows the symbol picker as a page for the page it shows (the style item picker dialog
    // finds it there), and the picker goes back to that page.
    [Fact]
    public async Task ThePickerIsShownForThePageAndGoesBackToIt()
    {
      var layer = new FeatureLayer();
      var properties = new PropertySet((LayerProperty.URI, "CIMPATH=map/parcels.json"), (LayerProperty.Name, "Parcels"));
      layer.Initialize(properties, new ManagedLayerProperties(properties));
      var provider = new LayerSymbologyContentProvider(layer);
      await provider.ShowSymbologyDisplayFilters();
      var page = provider.SymbolizerBase;
      Assert.True(provider.CanShowSymbolPicker);

      await provider.ShowSymbolPicker(layer, null);

      var picker = Assert.IsType<SymbolPickerViewModel>(provider.SymbolizerBase);
      Assert.Same(picker, provider.GetSymbolPickerPageViewModel());
      Assert.NotNull(picker.SymbolSearch);
      await provider.ShowSymbolPickerParentContent();
      Assert.Same(page, provider.SymbolizerBase);
      Assert.Null(provider.GetSymbolPickerPageViewModel());
    }
  }
}
