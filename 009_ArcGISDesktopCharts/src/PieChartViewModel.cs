using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>The pie chart's properties: the pages of PieChartDockPanePage (no data page is written yet).</summary>
  internal class PieChartViewModel : ChartViewModelBase
  {
    public PieChartViewModel(MapMember activeLayer, Chart activeChart)
    {
      SelectedMapMember = activeLayer;
      SelectedChart = activeChart;
    }

    public override Task InitializeAsync() => InitializePagesAsync(null, false, null);
  }
}
