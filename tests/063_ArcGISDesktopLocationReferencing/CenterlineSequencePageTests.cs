using System;
using System.Linq;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The centerline sequence property page: it shows the LRS's table and field names without their qualifiers,
  // and a layer without an LRS fails the load.
  public class CenterlineSequencePageTests
  {
    [Fact]
    public void PageShowsTheSequenceTableAndItsFieldsUnqualified()
    {
      var info = new LrsLayerInfo { Lrs = new LrsModel { CenterlineSequenceTableName = "gdb.owner.CenterlineSequence" } };
      info.Lrs.FieldNames.CenterlineSequence.RouteId = "owner.ROUTEID";
      var page = new LRSCenterlineSequencePropertyPageViewModelCommon();

      page.LoadLrsCenterlineSequenceProperties(info);

      Assert.Equal("CenterlineSequence", page.CenterlineSequenceNameValue);
      Assert.Equal(new[] { "RoadwayId", "ROUTEID", "FromDate", "ToDate", "NetworkId" }, page.LrsFields.Select(f => f.PropertyValue));
      Assert.Throws<Exception>(() => page.LoadLrsCenterlineSequenceProperties(new LrsLayerInfo()));
    }
  }
}
