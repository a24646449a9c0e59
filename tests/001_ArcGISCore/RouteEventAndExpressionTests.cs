using System;
using System.Collections.Generic;
using ArcGIS.Core.Data.LinearReferencing;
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
      Assert.Throws<ArgumentException>(() => new LineEventTableConfiguration("Events", "RouteID", "FromM", ""));
      Assert.Throws<ArgumentException>(() => new PointEventTableConfiguration("", "RouteID", "M"));
    }

    [Fact]
    public void ExpressionVariablesCrossToTheEngineAndBackAsDictionariesAndArrays()
    {
      var variables = new Dictionary<string, object> { ["name"] = "Main St", ["lanes"] = new List<object> { 2, 3 } };

      var forEngine = ArcadeConverter.ConvertProfileVariable("$feature", variables);
      var back = (Dictionary<string, object>)ArcadeConverter.ConvertEvaluationResult(forEngine);

      Assert.Equal("Main St", back["name"]);
      Assert.Equal(new object[] { 2, 3 }, back["lanes"]);
      Assert.Equal(7, ArcadeConverter.ConvertProfileVariable("$value", 7));
    }
  }
}
