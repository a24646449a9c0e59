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
  }
}
