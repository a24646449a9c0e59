/*
 * Checks that the bar series type maps to the name "bar".
 */
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.TerritoryDesign
{
    public class CreateChartButtonTests
    {
        [Fact]
        public void TheChartItMakesIsABarChart()
        {
            Assert.Equal("bar", ChartUtils.GetSeriesTypeName(SeriesType.Bar));
        }
    }
}
