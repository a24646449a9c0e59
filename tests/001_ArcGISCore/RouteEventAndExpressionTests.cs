/*
 * Checks that linear referencing event table configurations refuse empty names and that trace
 * conditions are expanded into ORs of ANDs. It also checks that Arcade variables converted for the
 * engine convert back to equal dictionaries and arrays.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Data.LinearReferencing;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.Arcade;
using Xunit;

namespace Tests.ArcGISCore
{
  public class RouteEventAndExpressionTests
  {
    [Fact]
    public void EventTableConfigurationsNeedEveryFieldName()
    {
      var line = new LineEventTableConfiguration("Events", "RouteID", "FromM", "ToM");
      Assert.Equal(EventType.Line, line.EventType);
      Assert.Equal(EventType.Point, new PointEventTableConfiguration("Events", "RouteID", "M").EventType);
      // An empty to-measure field name is refused, just as an empty table name is below.
      Assert.Throws<ArgumentException>(() => new LineEventTableConfiguration("Events", "RouteID", "FromM", ""));
      Assert.Throws<ArgumentException>(() => new PointEventTableConfiguration("", "RouteID", "M"));
    }

    // Job: trace barriers are sent in disjunctive normal form; every condition of a nested Or-under-And
    // must survive the rewrite.
    [Fact]
    public void TraceConditionsRewrittenToOrsOfAndsKeepEveryCondition()
    {
      CategoryComparison Is(string category) => new CategoryComparison(CategoryOperator.IsEqual, category);

      // A OR (B AND (C OR D)) distributes into A, C AND B, and D AND B.
      var nested = new Or(Is("A"), new And(Is("B"), new Or(Is("C"), Is("D"))));
      // (A OR B) AND (C OR D) gives all four pairings, in the order C AND A, D AND A, C AND B, D
      // AND B.
      var product = new And(new Or(Is("A"), Is("B")), new Or(Is("C"), Is("D")));

      Assert.Equal("'Category' = A OR 'Category' = C AND 'Category' = B OR 'Category' = D AND 'Category' = B",
                   new DisjunctiveNormalFormTransformation(nested).Transform().ToString());
      Assert.Equal("'Category' = C AND 'Category' = A OR 'Category' = D AND 'Category' = A OR 'Category' = C AND 'Category' = B OR 'Category' = D AND 'Category' = B",
                   new DisjunctiveNormalFormTransformation(product).Transform().ToString());
    }

    [Fact]
    public void ExpressionVariablesCrossToTheEngineAndBackAsDictionariesAndArrays()
    {
      var variables = new Dictionary<string, object> { ["name"] = "Main St", ["lanes"] = new List<object> { 2, 3 } };

      var forEngine = ArcadeConverter.ConvertProfileVariable("$feature", variables);
      var back = (Dictionary<string, object>)ArcadeConverter.ConvertEvaluationResult(forEngine);

      Assert.Equal("Main St", back["name"]);
      // The list goes to the engine and comes back as an object array holding the same items.
      Assert.Equal(new object[] { 2, 3 }, back["lanes"]);
      // A plain number passes through unchanged.
      Assert.Equal(7, ArcadeConverter.ConvertProfileVariable("$value", 7));
    }
  }
}
