using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.Controls.DefinitionQueryBuilder;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DefinitionQueryBuilderTests
  {
    // Job: the definition query builder control, configured with a layer's queries and its active one, gives them
    // back (the active one among them, added when it is not in the list); removing all of them leaves none.
    [Fact]
    public void ConfiguredQueriesComeBackWithTheActiveOneAndRemoveAllClearsThem()
    {
      // The control hands its configuration's queries to its view model as definition filters.
      var queries = new[] { new DefinitionQuery("Big", "POP > 1000").ToCIMDefinitionFilter() };
      var active = new DefinitionQuery("Small", "POP < 10").ToCIMDefinitionFilter();
      var builder = new MultipleDefinitionQueryViewModel();

      builder.InitializeAsync(null, active.Name, active.DefinitionExpression, queries, false).Wait();

      Assert.Equal("POP < 10", DefinitionQuery.FromCIMDefinitionFilter(builder.GetActiveDefinitionFilter()).WhereClause);
      Assert.Equal(new[] { "Big", "Small" }, builder.GetDefinitionFilters().Select(f => f.Name));
      Assert.False(builder.IsModified);

      builder.RemoveAllQueries();
      Assert.Null(builder.GetActiveDefinitionFilter());
      Assert.Empty(builder.GetDefinitionFilters());
    }
  }
}
