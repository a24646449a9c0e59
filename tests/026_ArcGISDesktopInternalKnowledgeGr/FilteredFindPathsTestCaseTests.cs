using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FFP;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class FilteredFindPathsTestCaseTests
  {
    [Fact]
    public void TestCaseReadsFromJsonWithEnumNamesAndIdsNormalize()
    {
      var json = "{\"knowledge_graph\":{\"url\":\"u\",\"datamodel\":{\"entity_types\":[\"Person\"],\"properties\":{\"Person\":[{\"name\":\"age\",\"type\":\"esriFieldTypeInteger\"}]}}}," +
                 "\"ffp_partial_config\":{\"origin\":{\"instances\":[{\"type\":\"Person\",\"id\":\"ab-12\"}]},\"relationship_traversal\":{\"default_traversal\":\"Backward\",\"traversal_by_type\":{\"Knows\":\"Forward\"}}}}";
      var tc = FFPTestCase.FromJSON(json);

      Assert.Equal("age", tc.knowledge_graph.datamodel.properties["Person"][0].name);
      Assert.Equal(TraversalDirectionType.Backward, tc.ffp_partial_config.relationship_traversal.default_traversal);
      Assert.Equal(TraversalDirectionType.Forward, tc.ffp_partial_config.relationship_traversal.traversal_by_type["Knows"]);
      Assert.Equal("{AB-12}", FFPPartialConfig.FormatID(tc.ffp_partial_config.origin.instances[0].id));
      Assert.Equal("{AB-12}", FFPPartialConfig.FormatID("{ab-12}"));
    }
  }
}
