using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ReviewerUtilsTests
  {
    // Rule: a reviewer rule's filter may not use a field of the newer types (here a big integer) unless the
    // workspace takes them; the check names the first such field.
    [Fact]
    public void AFilterOnABigIntegerFieldIsRefusedUnlessTheWorkspaceTakesIt()
    {
      var syntax = new QueryBuilderSqlSyntax("Parcels");
      var pop = new QueryBuilderField(syntax, "POP", null, esriFieldType.esriFieldTypeInteger);
      var big = new QueryBuilderField(syntax, "BIGID", "Big id", esriFieldType.esriFieldTypeBigInteger);
      var expression = new QueryBuilderExpression();
      expression.InitializeAsync(new object[] { "Parcels" }, string.Empty, Progressor.None).Wait();
      expression.Clauses.Add(new QueryBuilderExpressionClause(pop, QueryBuilderPredicates.esriSQL_GT, "1"));
      Assert.False(ReviewerUtils.InputFilterHasInvalidFieldType(expression));

      expression.Clauses.Add(new QueryBuilderExpressionClause(big, QueryBuilderPredicates.esriSQL_GT, "1"));
      Assert.True(ReviewerUtils.InputFilterHasInvalidFieldType(expression));
      Assert.False(ReviewerUtils.InputFilterHasInvalidFieldType(expression, true));
      Assert.True(ReviewerUtils.InputFilterHasInvalidFieldType(expression, out string field));
      Assert.Equal(big.DisplayName, field);
    }
  }
}
