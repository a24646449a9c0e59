using ArcGIS.Desktop.Internal.Analyst3D.PropertyPages;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using Xunit;
using CatalogRes = ArcGIS.Desktop.Internal.Catalog.LocalResources.LASPropertyPagesRes;
using Analyst3DRes = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASPropertyPagesRes;

namespace Tests.Analyst3D
{
  // A constraint row names its surface type from the code the dataset gives; an unknown code or text shows mass points.
  public class StatsConstraintItemTests
  {
    [Fact]
    public void TheSurfaceTypeCodeIsShownByItsName()
    {
      var item = new StatsConstraintItem();
      int column = (int)LasConstraintStatsIndex.SurfaceType;

      item.SetPropsFromIndex(column, ((int)esriTinSurfaceType.esriTinHardLine).ToString());
      Assert.Equal(CatalogRes.HardLine, item.SurfaceType);

      item.SetPropsFromIndex(column, ((int)esriTinSurfaceType.esriTinContour).ToString());
      Assert.Equal(Analyst3DRes.MassPoints, item.SurfaceType);

      item.SetPropsFromIndex(column, "hard line");
      Assert.Equal(Analyst3DRes.MassPoints, item.SurfaceType);
    }
  }
}
