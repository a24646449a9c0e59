using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using Xunit;

namespace Tests.Charts
{
  // A chart's time binning as the time binning control keeps it: every change is copied through
  // the definition's XML, and the aggregation chosen (snap, round, or to a reference time) and
  // the reference time must come back from the copy.
  public class ChartTimeBinningTests
  {
    [Fact]
    public void BinningToAReferenceTimeSurvivesTheCopyThroughXml()
    {
      var binning = new CIMChartTimeBinningProperties
      {
        TimeAggregationType = ChartTimeAggregationType.ReferenceTime,
        ReferenceTime = new TimeInstant { Time = new DateTime(2024, 3, 1, 12, 0, 0) },
        TimeIntervalUnits = esriTimeUnits.esriTimeUnitsDays,
        TimeIntervalSize = 7,
        TrimIncompleteTimeInterval = true,
      };

      var copy = XmlUtil.DeserializeXMLEx<CIMChartTimeBinningProperties>(XmlUtil.SerializeCartoXObject(binning), false);

      Assert.Equal(ChartTimeAggregationType.ReferenceTime, copy.TimeAggregationType);
      Assert.Equal(new DateTime(2024, 3, 1, 12, 0, 0), copy.ReferenceTime.Time);
      Assert.Equal(7, copy.TimeIntervalSize);
      Assert.True(copy.TrimIncompleteTimeInterval);
    }
  }
}
