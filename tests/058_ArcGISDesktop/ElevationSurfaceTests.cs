using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ElevationSurfaceTests
  {
    // Job: a map's elevation surfaces and their sources read from its CIM definition (written and read
    // back as XML); read again, a surface that stays is the same object with the definition's new values.
    [Fact]
    public void MapElevationSurfacesFollowTheDefinition()
    {
      var cim = new CIMMap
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
      };
      var definition = XmlUtil.DeserializeCIMObject(cim.ToXml()) as CIMMap;
      var map = new Map();

      map.SyncElevationSurfaces(definition);
      var surface = Assert.Single(map.ElevationSurfaces);
      Assert.Equal("Ground", surface.Name);
      Assert.Equal("e1", Assert.Single(surface.BaseSources).ElevationSourceID);

      definition.ElevationSurfaces[0].Name = "Surface";
      definition.ElevationSurfaces[0].BaseSources = new CIMElevationSource[0];
      map.SyncElevationSurfaces(definition);
      Assert.Same(surface, Assert.Single(map.ElevationSurfaces));
      Assert.Equal("Surface", surface.Name);
      Assert.Empty(surface.BaseSources);
    }
  }
}
