/*
 * Opens an elevation source property page on a map that holds one surface with one base source,
 * and checks that the page then edits that source. A nested subclass sets the page's manager and
 * only then runs its initialization, so the manager is in place when initialization starts.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ElevationSourcePropertyPageTests
  {
    private class SourcePage : ElevationSourcePropertyPage
    {
      public Task OpenAsync(ElevationPropertyManager manager)
      {
        ElevationPropertyManager = manager;
        return InitializeAsync();
      }
    }

    // Job: an elevation source page opened on a surface with one base source edits that source.
    [Fact]
    public async Task PageOfASurfaceWithOneSourceEditsThatSource()
    {
      var map = new Map();
      // The map's surfaces are read from this CIM definition, and the assertions look for the
      // source ID "e1" given here.
      map.SyncElevationSurfaces(new CIMMap
      {
        URI = "CIMPATH=map/map.xml",
        ElevationSurfaces = new[]
        {
          new CIMMapElevationSurface
          {
            MapElevationID = "s1", Name = "Ground",
            BaseSources = new[] { new CIMElevationSource { ElevationSourceID = "e1", Name = "Terrain", Visibility = true } },
          },
        },
      });
      var page = new SourcePage();

      // The manager wraps the map's surfaces, so with one surface holding one source the page
      // reports a single source.
      await page.OpenAsync(new ElevationPropertyManager(map.ElevationSurfaces));

      Assert.True(page.IsSingleElevationSource);
      Assert.Equal("e1", page.ElevationSource.ElevationSourceID);
    }
  }
}
