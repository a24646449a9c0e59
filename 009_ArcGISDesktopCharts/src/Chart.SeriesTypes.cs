using System.Threading.Tasks;

namespace ArcGIS.Desktop.Charts
{
  public partial class Chart
  {
    /// <summary>The series type names of the chart's series, as ChartUtils.GetSeriesTypes gives them.</summary>
    public async Task<string[]> getSeriesTypesAsync() => ChartUtils.GetSeriesTypes(await getCIMChartAsync());
  }
}
