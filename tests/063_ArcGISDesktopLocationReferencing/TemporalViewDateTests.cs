using System;
using ArcGIS.Core.Data;
using DBMSType = ArcGIS.Desktop.Internal.Indoors.DBMSType;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // The time view the route edits query with: the rows in force on a date, added to the filter's
  // own clause, and the rows starting after or ending before a date.
  public class TemporalViewDateTests
  {
    [Fact]
    public void TheFilterKeepsItsClauseAndAddsTheRowsInForceOnTheDate()
    {
      var view = new TemporalViewDateImplementation("FromDate", "ToDate", new DateTime(2024, 3, 5, 14, 7, 9), DBMSType.FileGDB);
      var filter = new QueryFilter { WhereClause = "RouteId='A'" };

      view.AddTemporalFilter(filter, false);

      Assert.Equal("(RouteId='A') AND (FromDate IS NULL OR FromDate <= date '2024-03-05 00:00:00') AND (ToDate IS NULL OR ToDate > date '2024-03-05 00:00:00')", filter.WhereClause);
    }

    [Fact]
    public void WithoutAViewDateTheFilterIsLeftAsItIs()
    {
      var view = new TemporalViewDateImplementation("FromDate", "ToDate", null, DBMSType.FileGDB);
      var filter = new QueryFilter { WhereClause = "RouteId='A'" };

      view.AddTemporalFilter(filter);

      Assert.Equal("RouteId='A'", filter.WhereClause);
    }

    [Fact]
    public void BetweenDatesLimitsOnlyTheSidesGiven()
    {
      var view = new TemporalViewDateImplementation("FromDate", "ToDate", null, DBMSType.SDE_Oracle);
      var date = new DateTime(2024, 3, 5);

      Assert.Equal("FromDate >= TO_DATE('2024-03-05 00:00:00','YYYY-MM-DD HH24:MI:SS')", view.GetTemporalWhereClauseBetweenDates(date, null));
      Assert.Equal("ToDate <= TO_DATE('2024-03-05 00:00:00','YYYY-MM-DD HH24:MI:SS')", view.GetTemporalWhereClauseBetweenDates(null, date));
    }
  }
}
