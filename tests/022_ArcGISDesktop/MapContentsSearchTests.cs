/*
 * Drives MapContentsSearch.Find with strings in place of map members. A lookup delegate returns
 * the items found for each wanted name, and a schema delegate accepts or rejects an item for the
 * wanted fields. The test checks the grade of each name and the overall issue flag.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Indoors.Assistant;
using Xunit;
using static ArcGIS.Desktop.Internal.Indoors.Assistant.MapContentsSearch;

namespace Tests.ArcGISDesktop.Indoors
{
  public class MapContentsSearchTests
  {
    // Each wanted name is found once with its fields, found with the wrong fields, found twice, or missing.
    [Fact]
    public void Find_GradesEachNameAndReportsIssues()
    {
      // Sites maps to two items, and Details has no entry, so the lookup returns an empty array
      // for it.
      var map = new Dictionary<string, string[]> { ["Units"] = new[] { "Units" }, ["Levels"] = new[] { "Levels" }, ["Sites"] = new[] { "Sites", "Sites" } };
      var criteria = new Dictionary<string, HashSet<string>> { ["Units"] = new() { "NAME" }, ["Levels"] = new() { "LEVEL_ID" }, ["Sites"] = new(), ["Details"] = new() };

      // The schema delegate fails only for the Levels item, so Levels is graded IncorrectSchema
      // even though it is found exactly once.
      var results = Find(out bool issues, null, criteria,
        (_, name) => map.TryGetValue(name, out var found) ? found : new string[0],
        (item, fields) => item != "Levels");

      Assert.True(issues);
      Assert.Equal(SearchStatus.Found, results.Single(r => r.Name == "Units").Status);
      Assert.Equal(SearchStatus.IncorrectSchema, results.Single(r => r.Name == "Levels").Status);
      // The two matches for Sites come back as two results, and each one is graded
      // MultipleResults.
      Assert.Equal(new[] { SearchStatus.MultipleResults, SearchStatus.MultipleResults }, results.Where(r => r.Name == "Sites").Select(r => r.Status));
      Assert.Equal(SearchStatus.NotFound, results.Single(r => r.Name == "Details").Status);
    }
  }
}
