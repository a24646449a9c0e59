/*
 * Builds one temporal profile series and checks its settings after two round trips: inside a
 * CIMChart written to XML and read back through XmlUtil, and alone written to JSON and read back
 * through FromJson. Both tests take their input from Series() and check it with
 * AssertSameSettings, so a setting added to one must be added to the other to be covered on both
 * paths.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using Xunit;

namespace Tests.Charts
{
  // The temporal profile page's chart definition: its series written into the chart and read back, as the chart pane stores it.
  public class TemporalProfileChartDefinitionTests
  {
    /// <summary>
    /// A new instance on each call, so neither test can see changes made by the other.
    /// </summary>
    private static CIMChartTemporalProfileSeries Series() => new CIMChartTemporalProfileSeries
    {
      Name = "Temporal Profile",
      PlotType = ChartTemporalProfilePlotType.Bands,
      Variables = new[] { new CIMChartTemporalProfileVariable { Name = "NDVI", Label = "Vegetation" } },
      TimeIntervalSize = 2,
      TimeIntervalUnits = esriTimeUnits.esriTimeUnitsYears,
      TimeAggregationType = ChartTimeAggregationType.Interval,
      CCDCArguments = new CIMChartTemporalProfileCCDCArguments { ChiSquaredThreshold = 0.95, MinimumAnomaly = 4, UpdatingFrequency = 1 },
      Locations = new[] { new CIMChartLocationDefinition { Label = "Location 1", Enabled = true } }
    };

    private static void AssertSameSettings(CIMChartTemporalProfileSeries read)
    {
      Assert.Equal(ChartTemporalProfilePlotType.Bands, read.PlotType);
      Assert.Equal("NDVI", Assert.Single(read.Variables).Name);
      Assert.Equal(2.0, read.TimeIntervalSize);
      Assert.Equal(esriTimeUnits.esriTimeUnitsYears, read.TimeIntervalUnits);
      Assert.Equal(ChartTimeAggregationType.Interval, read.TimeAggregationType);
      Assert.Equal(0.95, read.CCDCArguments.ChiSquaredThreshold);
      Assert.Equal(4, read.CCDCArguments.MinimumAnomaly);
      Assert.Equal("Location 1", Assert.Single(read.Locations).Label);
      // Series() sets only CCDCArguments, so the read series must not carry LandTrendR arguments
      // either.
      Assert.Null(read.LandTrendRArguments);
    }

    [Fact]
    public void AChartWithATemporalProfileSeriesIsReadBackFromItsXmlWithTheSeriesSettings()
    {
      var chart = new CIMChart { Name = "Profile", Series = new CIMChartSeries[] { Series() } };

      // DeserializeCIMObject chooses the type from the XML, and the IsType check below proves the
      // series kept its concrete type inside the chart's base-typed Series array.
      var read = (CIMChart)XmlUtil.DeserializeCIMObject(chart.ToXml());

      AssertSameSettings(Assert.IsType<CIMChartTemporalProfileSeries>(Assert.Single(read.Series)));
    }

    [Fact]
    public void ATemporalProfileSeriesIsReadBackFromItsJson()
    {
      // No chart wraps the series here, so this checks the series' own JSON form.
      AssertSameSettings(CIMChartTemporalProfileSeries.FromJson(Series().ToJson()));
    }
  }
}
