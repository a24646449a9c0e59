/*
 * Loads the intersection property page from an intersection class with one intersecting feature
 * class and a network measured in meters, and reads back names, formatted tolerances, fields and
 * the intersecting class lists. The second test repeats the setup with a period as the name
 * separator.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The intersection property page: names, tolerances in the network's units, the intersection's fields and its
  // intersecting feature classes; a layer that is no intersection class fails the load.
  public class IntersectionPageTests
  {
    [Fact]
    public void PageShowsTheIntersectionItsTolerancesAndIntersectingClasses()
    {
      var intersection = new IntersectionClass { Name = "owner.Intersections", RouteIdFieldName = "owner.ROUTEID" };
      intersection.IntersectingFeatureClassNames.Add(new IntersectingFeatureClassProperties { FeatureClassName = "owner.Roads", IdFieldName = "owner.RID", DescriptionFieldName = "NAME", NameSeparator = "&" });
      var info = new LrsLayerInfo { IntersectionClass = intersection, Network = new Network { Name = "Routes", UnitsOfMeasure = esriUnits.esriMeters } };
      var page = new LRSIntersectionPropertyPageViewModelCommon();

      // Six tolerance and resolution values, with NaN marking unset ones, followed by two unit
      // names.
      page.LoadLRSIntersectionProperties(info, 0.001, 0.5, double.NaN, 0.0001, double.NaN, double.NaN, "Meter", "");

      // The intersection name keeps its "owner." qualifier.
      Assert.Equal("owner.Intersections", page.IntersectionNameValue);
      Assert.Equal("Routes", page.ParentNetworkNameValue);
      // Each NaN gives an empty string. The expected strings pair 0.001 and 0.0001 with "Meter"
      // and 0.5 with "Meters".
      Assert.Equal(new[] { "0.001 Meter", "0.5 Meters", "", "0.0001 Meter", "", "" }, page.ToleranceAndResolutionProperties.Select(p => p.PropertyValue));
      // The fourth field is the route id, whose qualifier is dropped.
      Assert.Equal("ROUTEID", page.LrsFields[3].PropertyValue);
      Assert.Equal(new[] { "Roads" }, page.IntersectingLayerFCNames);
      Assert.Equal(new[] { "RID" }, page.IntersectingIDFields);
      Assert.Equal(new[] { "&" }, page.NameSeparators);
      // Layer info with a network but no intersection class fails the shorter overload's load.
      Assert.Throws<Exception>(() => page.LoadLRSIntersectionProperties(new LrsLayerInfo { Network = info.Network }, null));
    }

    [Fact]
    public void PageShowsANameSeparatorWithAPeriodAsStored()
    {
      var intersection = new IntersectionClass { Name = "owner.Intersections", RouteIdFieldName = "owner.ROUTEID" };
      intersection.IntersectingFeatureClassNames.Add(new IntersectingFeatureClassProperties { FeatureClassName = "owner.Roads", IdFieldName = "owner.RID", DescriptionFieldName = "NAME", NameSeparator = "." });
      var info = new LrsLayerInfo { IntersectionClass = intersection, Network = new Network { Name = "Routes", UnitsOfMeasure = esriUnits.esriMeters } };
      var page = new LRSIntersectionPropertyPageViewModelCommon();

      page.LoadLRSIntersectionProperties(info, 0.001, 0.5, double.NaN, 0.0001, double.NaN, double.NaN, "Meter", "");

      // Unlike the "owner." prefixes, a "." separator is listed unchanged.
      Assert.Equal(new[] { "." }, page.NameSeparators);
    }
  }
}
