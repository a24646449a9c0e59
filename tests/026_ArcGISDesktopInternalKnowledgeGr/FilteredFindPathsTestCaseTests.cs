/*
 * Parses filtered find paths test cases from JSON and turns their partial configuration into a CIM
 * filtered find paths configuration. Origin and destination selectors become entities, include and
 * exclude lists become path filters, and relationship traversal becomes a default direction plus
 * per-type directions.
 */
using System.Linq;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FFP;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class FilteredFindPathsTestCaseTests
  {
    /// <summary>
    /// An item set with all three selector lists empty, reused for parts that select nothing.
    /// </summary>
    private const string Empty = "{\"instances\":[],\"types\":[],\"types_with_property_filters\":[]}";

    [Fact]
    public void TestCaseFromJsonBecomesAConfigurationWithIncludesFirstAndIdsNormalized()
    {
      // The origin has one instance and one type, and the includes name entity Person and
      // relationship Knows. The excludes carry one property filter on Place, and traversal
      // defaults to Backward with Knows forward.
      var json = "{\"ffp_partial_config\":{" +
        "\"origin\":{\"instances\":[{\"type\":\"Person\",\"id\":\"ab-12\"}],\"types\":[\"Place\"],\"types_with_property_filters\":[]}," +
        "\"destination\":" + Empty + "," +
        "\"include\":{\"entities\":{\"instances\":[],\"types\":[\"Person\"],\"types_with_property_filters\":[]},\"relationships\":{\"instances\":[],\"types\":[\"Knows\"],\"types_with_property_filters\":[]}}," +
        "\"exclude\":{\"entities\":{\"instances\":[],\"types\":[],\"types_with_property_filters\":[{\"type\":\"Place\",\"property_filter\":\"x > 1\"}]},\"relationships\":" + Empty + "}," +
        "\"relationship_traversal\":{\"default_traversal\":\"Backward\",\"traversal_by_type\":{\"Knows\":\"Forward\"}}}}";

      var config = FFPTestCase.FromJSON(json).ffp_partial_config.ToPartialCIMFilteredFindPathsConfiguration();

      // Instance id ab-12 is upper-cased and wrapped in braces; the type-only origin has no id.
      Assert.Equal(new[] { "{AB-12}", null }, config.OriginEntities.Select(e => e.ID));
      // Includes come before the exclude, and here the relationship Knows precedes the entity
      // Person.
      Assert.Equal(new[] { "Knows", "Person", "Place" }, config.PathFilters.Select(f => f.ItemTypeName));
      Assert.Equal(new[] { "IncludeOnly", "IncludeOnly", "Exclude" }, config.PathFilters.Select(f => f.FilterType.ToString()));
      // The exclude filter keeps its predicate text.
      Assert.Equal("x > 1", config.PathFilters[2].PropertyFilterPredicate);
      Assert.Equal("Backward", config.DefaultTraversalDirectionType.ToString());
      Assert.Equal("Forward", config.TraversalDirections.Single(d => d.RelationshipTypeName == "Knows").TraversalDirectionType.ToString());
    }

    [Fact]
    public void ItemSetsThatOmitSelectorListsStillBecomeAConfiguration()
    {
      // Selector lists left out of the JSON must read as empty rather than fail.
      var json = "{\"ffp_partial_config\":{" +
        "\"origin\":{\"types\":[\"Place\"]}," +
        "\"destination\":{\"instances\":[{\"type\":\"Person\",\"id\":\"ab-12\"}]}," +
        "\"include\":{\"entities\":{\"types\":[\"Person\"]},\"relationships\":{}}," +
        "\"exclude\":{\"entities\":{},\"relationships\":{\"types_with_property_filters\":[{\"type\":\"Knows\",\"property_filter\":\"x > 1\"}]}}," +
        "\"relationship_traversal\":{\"default_traversal\":\"Any\",\"traversal_by_type\":{}}}}";

      var config = FFPTestCase.FromJSON(json).ffp_partial_config.ToPartialCIMFilteredFindPathsConfiguration();

      Assert.Equal(new[] { "Place" }, config.OriginEntities.Select(e => e.EntityTypeName));
      Assert.Equal(new[] { "{AB-12}" }, config.DestinationEntities.Select(e => e.ID));
      // Include Person comes first, then exclude Knows.
      Assert.Equal(new[] { "Person", "Knows" }, config.PathFilters.Select(f => f.ItemTypeName));
    }

    [Fact]
    public void TestCaseWithOnlyTheDefaultTraversalAppliesThatDirection()
    {
      // traversal_by_type is absent altogether.
      var json = "{\"ffp_partial_config\":{" +
        "\"origin\":" + Empty + ",\"destination\":" + Empty + "," +
        "\"include\":{\"entities\":" + Empty + ",\"relationships\":" + Empty + "}," +
        "\"exclude\":{\"entities\":" + Empty + ",\"relationships\":" + Empty + "}," +
        "\"relationship_traversal\":{\"default_traversal\":\"Forward\"}}}";

      var config = FFPTestCase.FromJSON(json).ffp_partial_config.ToPartialCIMFilteredFindPathsConfiguration();

      Assert.Equal("Forward", config.DefaultTraversalDirectionType.ToString());
      // The missing map gives no per-type directions.
      Assert.Empty(config.TraversalDirections);
    }
  }
}
