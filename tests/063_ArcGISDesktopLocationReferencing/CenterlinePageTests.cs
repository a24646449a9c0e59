/*
 * Loads the centerline property page from hand-built layer info and reads back its name and field
 * lists. One test covers a centerline with an address class and the other a centerline with a
 * utility network class.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The centerline property page: the centerline's name as stored, its roadway id field unqualified, and the
  // utility network and address groups shown only for a centerline that has them.
  public class CenterlinePageTests
  {
    [Fact]
    public void PageShowsTheCenterlineAndTheGroupsItHas()
    {
      var lrs = new LrsModel { CenterlineFCName = "owner.Centerline" };
      lrs.FieldNames.Centerline.RoadwayId = "owner.ROADWAYID";
      var info = new LrsLayerInfo { Lrs = lrs, AddressClass = new AddressClass { LeftFromFieldName = "owner.L_F_ADD", RoadNameFieldName = "ROAD" } };
      var page = new LRSCenterlinePropertyPageViewModelCommon();

      page.LoadLrsCenterlineProperties(info);

      Assert.Equal("owner.Centerline", page.CenterlineNameValue);
      // The roadway id field "owner.ROADWAYID" loses its qualifier.
      Assert.Equal(new[] { "ROADWAYID" }, page.LrsFields.Select(f => f.PropertyValue));
      Assert.False(page.ShowUtilityNetworkFields);
      Assert.True(page.ShowAddressFields);
      // Five address entries: left-from, three unset names that stay null rather than empty, then
      // the road name, which is unqualified already and unchanged.
      Assert.Equal(new[] { "L_F_ADD", null, null, null, "ROAD" }, page.AddressFields.Select(f => f.PropertyValue));
      // Layer info without an LRS fails; Assert.Throws requires exactly Exception, not a subtype.
      Assert.Throws<Exception>(() => page.LoadLrsCenterlineProperties(new LrsLayerInfo()));
    }

    [Fact]
    public void UtilityNetworkCenterlineShowsItsRouteAndMeasureFields()
    {
      // Only a utility network class is set, with no address class.
      var lrs = new LrsModel { CenterlineUtilityNetworkClass = new UtilityNetworkClass { RouteIdFieldName = "o.RID", FromMeasureFieldName = "o.FM", ToMeasureFieldName = "o.TM" } };
      var page = new LRSCenterlinePropertyPageViewModelCommon();

      page.LoadLrsCenterlineProperties(new LrsLayerInfo { Lrs = lrs });

      Assert.True(page.ShowUtilityNetworkFields);
      Assert.False(page.ShowAddressFields);
      // Route id, from measure and to measure, in that order, each with "o." dropped.
      Assert.Equal(new[] { "RID", "FM", "TM" }, page.UtilityNetworkFields.Select(f => f.PropertyValue));
    }
  }
}
