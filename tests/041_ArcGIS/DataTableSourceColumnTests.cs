/*
 * Checks that CopyStatistics carries over the static chart maximum as it is, while the chart
 * maximum takes the forecast maximum.
 */
using ArcGIS.Desktop.TerritoryDesign.Controls;
using Xunit;

namespace Tests.TerritoryDesign
{
    public class DataTableSourceColumnTests
    {
        [Fact]
        public void CopyStatisticsKeepsTheStaticChartMaximumApartFromTheForecast()
        {
            var src = new DataTableSourceColumn { MaxChartValueStatic = 50, MaxForecastValue = 80 };
            var dest = new DataTableSourceColumn();
            dest.CopyStatistics(src);
            Assert.Equal(50, dest.MaxChartValueStatic);
            // The source's MaxChartValue is never set, and the copy's is expected to be 80, its
            // forecast value.
            Assert.Equal(80, dest.MaxChartValue);
        }
    }
}
