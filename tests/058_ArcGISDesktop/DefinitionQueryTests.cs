using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace Tests.ArcGISDesktopMapping
{
  public class DefinitionQueryTests
  {
    private static CIMDefinitionFilter Filter(string name, string where) => new CIMDefinitionFilter { Name = name, DefinitionExpression = where };

    // Job: a layer takes its definition queries (the filters and the active one) as the engine reports them.
    [Fact]
    public void MosaicLayerReadsItsQueriesFromTheEngine()
    {
      var layer = new MosaicLayer();
      layer.SyncProperty(LayerProperty.DefinitionFilterChoices, XmlUtil.SerializeCartoXObject(new[] { Filter("Recent", "YEAR > 2020"), Filter("Old", "YEAR < 1990") }));
      layer.SyncProperty(LayerProperty.DefinitionFilter, XmlUtil.SerializeCartoXObject(Filter("recent", "ignored")));

      Assert.Equal(new[] { "Recent", "Old" }, layer.DefinitionQueries.Select(q => q.Name));
      // The active filter is the listed one with its name (any case), not the one reported.
      Assert.Equal("Recent", layer.ActiveDefinitionQuery.Name);
      Assert.Equal("YEAR > 2020", layer.DefinitionQuery);

      layer.SyncProperty(LayerProperty.DefinitionFilter, " ");
      Assert.Null(layer.ActiveDefinitionQuery);
      Assert.Equal(string.Empty, layer.DefinitionQuery);
    }

    [Fact]
    public void SettingAWhereClauseChangesTheActiveFilterOrAddsOne()
    {
      var recent = Filter("Recent", "YEAR > 2020");
      var choices = new[] { Filter("Query 1", "A = 1"), recent };

      var (changed, active) = MappingHelpers.WithWhereClause(choices, recent, "YEAR > 2022");
      Assert.Equal("YEAR > 2022", active.DefinitionExpression);
      Assert.Equal("YEAR > 2022", changed[1].DefinitionExpression);
      Assert.Equal("YEAR > 2020", recent.DefinitionExpression);  // the layer's filters are not changed in place

      // Without an active filter a new one is put first, under a name no filter has yet.
      (changed, active) = MappingHelpers.WithWhereClause(choices, null, "B = 2");
      Assert.Equal(new[] { "Query 2", "Query 1", "Recent" }, changed.Select(f => f.Name));
      Assert.Same(changed[0], active);

      // An empty clause removes the active query.
      (changed, active) = MappingHelpers.WithWhereClause(choices, recent, "");
      Assert.Equal(new[] { "Query 1" }, changed.Select(f => f.Name));
      Assert.Null(active);
    }

    [Fact]
    public void RemovingTheActiveQueryByPositionOrNameLeavesNoneActive()
    {
      var recent = Filter("Recent", "YEAR > 2020");
      var choices = new[] { Filter("Old", "YEAR < 1990"), recent };

      Assert.Null(MappingHelpers.WithoutIndex(choices, recent, 1).Active);
      Assert.Same(recent, MappingHelpers.WithoutIndex(choices, recent, 0).Active);
      Assert.Same(choices, MappingHelpers.WithoutIndex(choices, recent, 5).Choices);
      Assert.Null(MappingHelpers.WithoutNames(choices, recent, new[] { "RECENT" }).Active);

      var (inserted, active) = MappingHelpers.WithInserted(choices, null, new[] { new DefinitionQuery("New", "C = 3") }, makeFirstActive: true);
      Assert.Equal(new[] { "New", "Old", "Recent" }, inserted.Select(f => f.Name));
      Assert.Equal("C = 3", active.DefinitionExpression);
    }

    // Job: a mosaic's footprint layer drops its definition query when the engine reports it cleared.
    [Fact]
    public void MosaicFootprintLayerClearsItsQueryWhenTheEngineReportsNone()
    {
      var footprint = new FeatureMosaicSubLayer();
      footprint.SyncProperty(LayerProperty.DefinitionQuery, "YEAR > 2020");
      Assert.Equal("YEAR > 2020", footprint.DefinitionQuery);

      footprint.SyncProperty(LayerProperty.DefinitionQuery, null);
      Assert.Equal(string.Empty, footprint.DefinitionQuery);
    }
  }
}
