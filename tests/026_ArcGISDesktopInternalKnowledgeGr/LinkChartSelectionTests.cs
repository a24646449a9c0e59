/*
 * Checks that a selection of IDs per type becomes a counted ID list, and that an empty type turns
 * on add-by-type.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class LinkChartSelectionTests
  {
    [Fact]
    public void ASelectionGoesToANewLinkChartAsCountedIDsByTypeAndByTypeOnceATypeHasNone()
    {
      var selection = new Dictionary<string, List<long>> { ["Person"] = new() { 5, 7 }, ["Vehicle"] = new() };

      KnowledgeGraphModule.ConvertSelectionToLinkChartSelection(selection, out bool addByType, out List<string> typeNames, out List<long> oids);

      Assert.True(addByType);
      Assert.Equal(new[] { "Person", "Vehicle" }, typeNames);
      // Person gives its count then IDs, 2, 5, 7; the empty Vehicle gives only its count, 0.
      Assert.Equal(new long[] { 2, 5, 7, 0 }, oids);
    }
  }
}
