using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The line chart's properties: the pages of LineChartDockPanePage (no data page is written yet).</summary>
  internal class LineChartViewModel : ChartViewModelBase
  {
    public LineChartViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, true, GuideDirectionType.enumGuideDirectionType_BasicAll);
  }
}
