using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.Catalog
{
  public class CatalogSectionsAndTopologyTests
  {
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) => Add(key, value);
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    // Job: a page's spatial reference section shows the set's rows and keeps the WKT out of them, for the
    // pages that build a spatial reference from it; no set shows no section.
    [Fact]
    public async System.Threading.Tasks.Task SpatialReferenceSectionKeepsWktOutOfItsRows()
    {
      var section = new SpatialReferenceViewModel();
      await section.Initialize(new PropertySet().Add("SPATIAL_REFERENCE_NAME", "WGS 1984").Add("WKT", "GEOGCS[...]").Add("VERTICAL_WKT", "VERTCS[...]"));

      Assert.True(section.HasSpatialReferenceProperties);
      Assert.Equal(new[] { "SPATIAL_REFERENCE_NAME" }, section.DisplayProperties.Select(r => r.PropertyName));
      Assert.Equal(("GEOGCS[...]", "VERTCS[...]"), (section.Wkt, section.VerticalWkt));

      await section.Initialize(null);
      Assert.False(section.HasSpatialReferenceProperties);
      Assert.Equal(string.Empty, section.Wkt);
    }

    // Job: a parcel dataset's extent section reads the separate minimum and maximum values; Z rows show only
    // when asked for, and with their values unread they show zeros.
    [Fact]
    public async System.Threading.Tasks.Task ExtentSectionReadsSeparateMinimumsAndMaximums()
    {
      var extent = new ArcGIS.Desktop.Internal.Mapping.ExtentViewModel(true, false);
      await extent.Initialize(new PropertySet().Add("MINIMUM_X", 1.5).Add("MINIMUM_Y", 2.0).Add("MAXIMUM_X", double.NaN).Add("MAXIMUM_Y", 4.0)
        .Add("MINIMUM_Z", 7.0).Add("XY_UNIT_ABBREVIATION", "m"), false, false);

      Assert.Equal((1.5, 2.0, 0.0, 4.0), (extent.ExtentLeft, extent.ExtentBottom, extent.ExtentRight, extent.ExtentTop));
      Assert.Equal(6, extent.ExtentRowsCollection.Count);
      Assert.Equal(0.0, extent.ExtentMinZ);
      Assert.Equal("m", extent.UnitAbbreviation);
    }

    // Job: a page that reads its data source again (as the geostatistics source page does) shows the new
    // extent's rows in place of the old ones.
    [Fact]
    public async System.Threading.Tasks.Task ExtentSectionReadAgainShowsOnlyTheNewRows()
    {
      var extent = new ArcGIS.Desktop.Internal.Mapping.ExtentViewModel();
      var envelope = new ArcGIS.Core.Internal.CIM.EnvelopeN { XMin = 1, YMin = 2, XMax = 3, YMax = 4, SpatialReference = new ArcGIS.Core.Internal.CIM.UnknownCoordinateSystem() };
      await extent.Initialize(new PropertySet().Add("EXTENT", ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(envelope)));
      envelope.YMax = 40;
      await extent.Initialize(new PropertySet().Add("EXTENT", ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(envelope)));

      Assert.Equal(4, extent.ExtentRowsCollection.Count);
      Assert.Equal(40.0, extent.ExtentTop);
    }

    // The create topology wizard's commit names each rule as the add rule tool does: the words of the rule and
    // its shapes, hyphenated where the tool's names are.
    [Theory]
    [InlineData("Area_MustNotHaveGaps", "Must Not Have Gaps (Area)")]
    [InlineData("AreaLine_BoundaryMustBeCoveredBy", "Boundary Must Be Covered By (Area-Line)")]
    [InlineData("Line_MustNotSelfOverlap", "Must Not Self-Overlap (Line)")]
    [InlineData("Line_MustNotHavePseudoNodes", "Must Not Have Pseudo-Nodes (Line)")]
    [InlineData("FeatureLargerThanClusterTolerance", "Must Be Larger Than Cluster Tolerance")]
    public void TopologyRuleKeywordIsTheToolsName(string ruleType, string keyword)
    {
      Assert.Equal(keyword, TopologyModel.ToRuleKeyword(System.Enum.Parse<TopologyRuleType>(ruleType)));
    }

    // The relationship class rules page adds a rule through the add rule tool, named as its remove rule sibling is.
    [Fact]
    public void AddRelationshipRuleOperationNamesTheTool()
    {
      var doc = new System.Xml.XmlDocument();
      var operation = new ArcGIS.Desktop.Internal.Catalog.Geodatabase.RelationshipRules.AddRuleToRelationshipClassOperation("1", "0", "1", "2", "0", "1");
      Assert.Equal("AddRuleToRelationshipClass", operation.GetXmlElement(ref doc).Name);
    }
  }
}
