/*
 * Holds the layer and chart that a bar chart's pages edit, and builds those pages with a bar chart
 * data page and all basic guide directions.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The bar chart's properties: the pages of BarChartDockPanePage.</summary>
  internal class BarChartViewModel : ChartViewModelBase
  {
    public BarChartViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    /// <summary>
    /// The data page factory reads SelectedMapMember and SelectedChart only when called, so the
    /// constructor must set them first.
    /// </summary>
    public override Task InitializeAsync() => InitializePagesAsync(() => new BarChartDataViewModel(SelectedMapMember, SelectedChart), true, GuideDirectionType.enumGuideDirectionType_BasicAll);
  }
}
