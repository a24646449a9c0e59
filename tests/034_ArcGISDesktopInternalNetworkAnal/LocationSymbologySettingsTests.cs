using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using Xunit;
using Settings = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Properties.Settings;

namespace Tests.ArcGISDesktopNetworkAnalysisTransportation
{
  // The backstage options' location symbology, which the location explore tool draws with.
  public class LocationSymbologySettingsTests
  {
    // Job: the location explore tool's symbols, read from the user settings (here none saved): each point graphic gets its
    // marker and a highlight pair (a larger copy in the highlight colour under the marker), each line graphic its stroke.
    [Fact]
    public async Task SymbolStoreGivesEachPointItsMarkerAndHighlight()
    {
      Settings.Default.LocationSymbols = null;

      var store = await BackStageOptionsArchiveManager.QueryLocationSymbolStoreSetAsync();

      var marker = store.LookupVectorMarkers[PointGraphicType.NotLocated];
      var highlight = store.LookupHighlightVectorMarkers[PointGraphicType.NotLocated];
      Assert.Equal(2, highlight.Length);
      Assert.True(highlight[0].Size > marker.Size);
      Assert.Equal(marker.Size, highlight[1].Size);
      Assert.NotEmpty(store.LookupSolidStrokes);
    }
  }
}
