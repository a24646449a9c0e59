using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ServiceContracts;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class QueryBuilderExpressionTests
  {
    private static readonly QueryBuilderSqlSyntax Syntax = new QueryBuilderSqlSyntax("Parcels");
    private static readonly QueryBuilderField Name = new QueryBuilderField(Syntax, "NAME", "Owner name", esriFieldType.esriFieldTypeString);
    private static readonly QueryBuilderField Population = new QueryBuilderField(Syntax, "POP", null, esriFieldType.esriFieldTypeInteger);
    private static readonly QueryBuilderField ZoneCode = new QueryBuilderField(Syntax, "ZONE CODE", null, esriFieldType.esriFieldTypeString);

    // Job: a where clause built from clauses reads back as SQL text: each clause as its field's
    // SQL name and its predicate's statement, joined by the clause's AND or OR.
    [Fact]
    public void ClausesReadBackAsSqlText()
    {
      var expression = new QueryBuilderExpression();
      expression.InitializeAsync(new object[] { "Parcels" }, string.Empty, Progressor.None).Wait();

      expression.Clauses.Add(new QueryBuilderExpressionClause(Name, QueryBuilderPredicates.esriSQL_LIKE_BEGINS, "O'Br"));
      expression.Clauses.Add(new QueryBuilderExpressionClause(Population, QueryBuilderPredicates.esriSQL_GT, "1000", QueryClauseBooleanOperator.Or));
      expression.Clauses.Add(new QueryBuilderExpressionClause(ZoneCode, QueryBuilderPredicates.esriSQL_IN, "'A', 'B'"));
      expression.Clauses.Add(new QueryBuilderExpressionClause(Name, QueryBuilderPredicates.esriSQL_IS_NULL, null));

      Assert.Equal("NAME LIKE 'O''Br%' OR POP > 1000 AND \"ZONE CODE\" IN ('A', 'B') AND NAME IS NULL", expression.Text);
      Assert.True(expression.IsModified);

      // An edited clause is written again at once.
      expression.Clauses[1].Value = "500";
      Assert.Equal("NAME LIKE 'O''Br%' OR POP > 500 AND \"ZONE CODE\" IN ('A', 'B') AND NAME IS NULL", expression.Text);

      // Text written directly replaces the clauses.
      expression.Text = "POP < 10";
      Assert.Empty(expression.Clauses);
      Assert.Equal("POP < 10", expression.Text);
    }

    // A wildcard in a LIKE value is escaped, so it matches itself, and the statement names its
    // escape character.
    [Fact]
    public void WildcardsInALikeValueAreEscaped()
    {
      var clause = new QueryBuilderExpressionClause(Name, QueryBuilderPredicates.esriSQL_LIKE, "50%");
      Assert.Equal(@"NAME LIKE '%50\%%' ESCAPE '\'", clause.SqlText);
    }

    // An IN list whose value names a field compares with that field, not with a quoted text.
    [Fact]
    public void AnInListOfAFieldNameComparesWithTheField()
    {
      var clause = new QueryBuilderExpressionClause(ZoneCode, QueryBuilderPredicates.esriSQL_IN, "OLD_ZONE") { ValueIsField = true };
      Assert.Equal("\"ZONE CODE\" IN (OLD_ZONE)", clause.SqlText);
    }

    // Checking: without a source, or with a clause that lacks the value its predicate needs, the
    // expression is not valid; the incomplete clause is left out of the text.
    [Fact]
    public void AnExpressionWithoutSourceOrWithAnIncompleteClauseIsNotValid()
    {
      var expression = new QueryBuilderExpression();
      expression.InitializeAsync(new object[] { "Parcels" }, "POP > 1", Progressor.None).Wait();
      Assert.Equal("POP > 1", expression.InitialText);
      Assert.False(expression.IsModified);
      Assert.True(expression.ValidateExpressionAsync(VerifyAction.eVerifyActionSyntax, Progressor.None).Result);
      Assert.True(expression.IsValid);

      expression.Clauses.Add(new QueryBuilderExpressionClause(Population, QueryBuilderPredicates.esriSQL_GT, "1"));
      expression.Clauses.Add(new QueryBuilderExpressionClause(Population, QueryBuilderPredicates.esriSQL_LT, ""));
      Assert.Equal("POP > 1", expression.Text);
      Assert.False(expression.ValidateExpressionAsync(VerifyAction.eVerifyActionAll, Progressor.None).Result);
      Assert.Equal(QueryBuilderState.ErrorValidating, expression.State);
      Assert.False(expression.IsValid);

      var noSource = new QueryBuilderExpression();
      noSource.InitializeAsync(new object[] { }, "POP > 1", Progressor.None).Wait();
      Assert.True(noSource.IsInvalidSource);
      Assert.False(noSource.ValidateExpressionAsync(VerifyAction.eVerifyActionSyntax, Progressor.None).Result);
      Assert.Single(noSource.Errors.Where(message => message.MessageType == QueryBuilderMessageType.Error));
    }
  }
}
