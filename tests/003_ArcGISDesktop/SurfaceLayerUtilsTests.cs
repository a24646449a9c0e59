using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D;
using Xunit;

namespace Tests.Analyst3D
{
  // A LAS layer symbolized by a stretch: its renderer picks the stretch editor by the attribute it stretches, and the
  // intensity modulation and stretch statistics are read for that attribute (GPS time and scan angle under the names
  // the surface layer code gives them).
  public class SurfaceLayerUtilsTests
  {
    private static CIMLASStretchRenderer StretchOn(LASStretchAttribute attribute) =>
      new CIMLASStretchRenderer { StretchSourceInput = new CIMLASStretchInput { StretchAttribute = attribute } };

    [Fact]
    public void AStretchOnGpsTimeOrScanAngleIsEditedAsAStretchAndReadsThatAttributesStatistics()
    {
      var key = SurfaceLayerUtils.GetRendererTypeStringFromRenderer(StretchOn(LASStretchAttribute.GPSTime));
      Assert.Equal("CIMLASStretchRenderer_GpsTime ", key);
      Assert.True(SurfaceLayerUtils.IsLASRenderer(StretchOn(LASStretchAttribute.GPSTime)));

      Assert.Equal(LasAttributeTypeInternal.LasAttributeGpsTime, SurfaceLayerUtils.LasStretchAttributeToLasAttribute(LASStretchAttribute.GPSTime));
      Assert.Equal(LasAttributeTypeInternal.LasAttributeScanAngleRank, SurfaceLayerUtils.LasStretchAttributeToLasAttribute(LASStretchAttribute.ScanAngle));
      Assert.Equal(LasAttributeTypeInternal.LasAttributeNone, SurfaceLayerUtils.LasStretchAttributeToLasAttribute(LASStretchAttribute.NearInfrared));
    }
  }
}
