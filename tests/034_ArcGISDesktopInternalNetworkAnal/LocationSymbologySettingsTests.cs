using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Settings = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Properties.Settings;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  // The backstage options' location symbology, which the location explore tool draws with.
  public class LocationSymbologySettingsTests
  {
    // Markers without geometry: writing a marker's shape goes through the native engine.
    private static CIMVectorMarker Marker(CIMColor color, double size) => new CIMVectorMarker
    {
      Size = size,
      MarkerGraphics = new[] { new CIMMarkerGraphic { Symbol = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { new CIMSolidFill { Color = color } } } } },
    };

    // Job: a changed location symbol is committed to the user settings and read back by the next options page;
    // resetting gives the default symbol back.
    [Fact]
    public async Task ChangedSymbolIsCommittedAndResetGivesTheDefaultBack()
    {
      Settings.Default.LocationSymbols = null;
      var vm = await SymbologySettingsViewModel.CreateSymbologySettingsVM();
      Assert.True(vm.IsDefault);
      Assert.Equal(BackStageEventArgFlags.None, await vm.CommitAsync());

      var purple = new CIMPointSymbol { SymbolLayers = new CIMSymbolLayer[] { Marker(ColorFactory.Instance.CreateRGBColor(128, 0, 128), 12) } }.MakeSymbolReference();
      vm.LocationPointSymbolSet.SetSymbolRef(PointGraphicType.NotLocated, purple);
      Assert.True(vm.IsModified);
      Assert.Equal(BackStageEventArgFlags.LoxploreSymbologyChanged, await vm.CommitAsync());
      Assert.False(vm.IsModified);

      var next = await SymbologySettingsViewModel.CreateSymbologySettingsVM();
      var read = next.LocationPointSymbolSet.QuerySymbolRefs()[PointGraphicType.NotLocated];
      Assert.Equal(12, ((CIMPointSymbol)read.Symbol).SymbolLayers.OfType<CIMVectorMarker>().First().Size);
      Assert.False(next.IsDefault);

      await next.ResetAsync();
      Assert.True(next.IsDefault);
      Assert.True(next.IsModified);
      Assert.Equal(DefaultGraphicPointSymbolQuery.DefaultMarkerSize,
        ((CIMPointSymbol)next.LocationPointSymbolSet.QuerySymbolRefs()[PointGraphicType.NotLocated].Symbol).SymbolLayers.OfType<CIMVectorMarker>().First().Size);
      Settings.Default.LocationSymbols = null;
    }

    // Job: a highlighted location point draws a larger copy in the highlight colour under the marker, which stays as it was.
    [Fact]
    public void HighlightDrawsALargerHighlightColouredCopyUnderTheMarker()
    {
      var marker = Marker(ColorFactory.Instance.CreateRGBColor(0, 168, 0), 8);
      var yellow = ColorFactory.Instance.CreateRGBColor(255, 255, 0);

      var markers = DefaultGraphicPointSymbolQuery.CreateHighlightVectorMarkers(marker, yellow);

      Assert.Equal(2, markers.Length);
      Assert.True(markers[0].Size > marker.Size);
      var haloFill = ((CIMMultiLayerSymbol)markers[0].MarkerGraphics[0].Symbol).SymbolLayers.OfType<CIMSolidFill>().First();
      Assert.Equal(yellow.Values, haloFill.Color.Values);
      Assert.Equal(marker.Size, markers[1].Size);
      Assert.NotEqual(yellow.Values, ((CIMMultiLayerSymbol)marker.MarkerGraphics[0].Symbol).SymbolLayers.OfType<CIMSolidFill>().First().Color.Values);
      Assert.Empty(DefaultGraphicPointSymbolQuery.CreateHighlightVectorMarkers(null, yellow));
    }
  }
}
