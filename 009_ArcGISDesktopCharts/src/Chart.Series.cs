using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Charts
{
  public partial class Chart
  {
    /// <summary>
    /// Has the charts service replace the chart's series by new ones, given as
    /// "series type;count;x" (the data pages' form), as the other chart settings are handed to it.
    /// </summary>
    public Task addSeries(string seriesSpec) => SetPropAsync("AddSeries", seriesSpec);

    /// <summary>Has the charts service remove the series at the index (-1: all of them).</summary>
    public Task removeSeries(int index) => SetPropAsync("RemoveSeries", index.ToString());

    /// <summary>
    /// The least-squares fit of fieldY on fieldX (over the selection only when bSelection):
    /// the coefficients, followed by R² when bR2.
    /// </summary>
    public Task<double[]> getLeastSquaresFittingRegressionAsync(Progressor progressor, string fieldX, string fieldY, bool bSelection, bool bR2,
                                                               ChartTrendLineFitType fitType, int order) =>
      QueuedTask.Run(() => Service.QueryLeastSquaresFittingRegression(fieldX, fieldY, bSelection, bR2, fitType, order), progressor);
  }
}
